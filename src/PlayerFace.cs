/*
 * Animates facial expressions and blinks through PlayerAnimator, and only at quality levels above
 * 1. One loop cycles between a neutral face and short tired or angry spells. A second loop raises
 * the blink flag at random intervals, which PlayerAnimator.Step clears once the blink plays.
 * BeAngry interrupts both loops, shows face 1, then restarts them.
 */
using UnityEngine;
using System.Collections;

public class PlayerFace : MonoBehaviour
{
    public Player player;

    void Start()
    {
        if (QualitySettings.GetQualityLevel() <= 1)
        {
            return;
        }
        player.playerAnimator.SetFace(0);
        StartCoroutine(IdleHelper());
        StartCoroutine(BlinkHelper());
    }

    IEnumerator IdleHelper()
    {
        yield return new WaitForSeconds(1.0f);
        player.playerAnimator.SetFace(4);
        yield return new WaitForSeconds(2.0f);
        while (true)
        {
            // Random.Range with ints excludes 100, so values 0 to 79 (80 of 100) choose tired, and
            // the rest choose angry.
            int random = Random.Range(0, 100);
            if (random < 80)
            {
                yield return StartCoroutine(TiredHelper());
            }
            else
            {
                yield return StartCoroutine(AngryHelper());
            }
            yield return new WaitForSeconds(Random.Range(1.0f, 4.0f));
        }
    }

    IEnumerator BlinkHelper()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(2.0f, 10.0f));
            player.playerAnimator.animator.SetBool("Is Blinking", true);
        }
    }

    IEnumerator TiredHelper()
    {
        player.playerAnimator.SetFace(5);
        yield return new WaitForSeconds(Random.Range(1.0f, 2.0f));
        player.playerAnimator.SetFace(4);
    }
    
    IEnumerator AngryHelper()
    {
        player.playerAnimator.SetFace(1);
        yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
        player.playerAnimator.SetFace(4);
    }

    public void BeAngry()
    {
        // StopAllCoroutines ends both loops, so BeAngryHelper restarts them after the angry face.
        StopAllCoroutines();
        StartCoroutine(BeAngryHelper());
    }

    IEnumerator BeAngryHelper()
    {
        player.playerAnimator.SetFace(1);
        yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
        player.playerAnimator.SetFace(0);
        StartCoroutine(IdleHelper());
        StartCoroutine(BlinkHelper());
    }
}
