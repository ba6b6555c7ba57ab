/*
 * Animates a word from a start size down to an end size, and a colour value from 1 to 0, over a
 * given time, then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class FlashingWord : MonoBehaviour
{
    public GUISkin mainSkin;
    /// <summary>
    /// Screen size is read once, when the component is created.
    /// </summary>
    private Rect rect = new Rect(0,40,Screen.width,Screen.height*0.8f);
    private string word;
    private float wordScale;
    private float wordColor;

	void Start () {
	
	}

    public void Flash(string tword, float maxSize, float minSize, float length)
    {
        word = tword;
        StartCoroutine(FlashHelper(maxSize, minSize, length));
    }
    /// <summary>
    /// With maxSize 2, minSize 1 and length 1, at timer 0.5 the scale is 1.5 and the colour value
    /// is 0.5. The loop yields once per frame. A length of 0 skips the loop and destroys the object
    /// at once.
    /// </summary>
    IEnumerator FlashHelper(float maxSize, float minSize, float length)
    {
        float timer = 0;
        while ( timer < length )
        {
            wordScale = Mathf.Lerp(maxSize,minSize,timer/length);
            wordColor = Mathf.Lerp(1,0,timer/length);
            timer += Time.deltaTime;
            yield return null;
        }
        Destroy(gameObject);
    }
}
