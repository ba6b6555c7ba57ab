/*
 * Keeps a list of the fingers currently touching the screen, driven from Unity touch input each
 * frame. A Began touch adds a Finger2 record with its start and current position and a zeroed
 * timer. A Moved touch updates the position and adds the frame time to the timer of every record
 * with the same fingerId. An Ended or Canceled touch removes every record with that id. Stationary
 * touches change nothing, so the timer only grows on frames where the finger moves.
 */
using UnityEngine;
using System.Collections;

public class FingerManager : MonoBehaviour
{
    /// <summary>
    /// Holds untyped Finger2 objects; the list order changes whenever a finger is removed.
    /// </summary>
    public ArrayList fingers = new ArrayList();
    void Update()
    {
        foreach (Touch t in Input.touches)
        {
            if ( t.phase == TouchPhase.Began )
            {
                Finger2 f = new Finger2();
                f.fingerId = t.fingerId;
                f.startPos = t.position;
                f.position = t.position;
                f.timer = 0.0f;
                fingers.Add(f);
            }
            else if ( t.phase == TouchPhase.Moved )
            {
                for ( int i = 0 ; i < fingers.Count ; i++ )
                {
                    Finger2 f = (Finger2) fingers[i];
                    if ( f.fingerId == t.fingerId )
                    {
                        f.position = t.position;
                        f.timer += Time.deltaTime;
                    }
                }
            }
            else if ( t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended )
            {
                int i = 0;
                while ( i < fingers.Count )
                {
                    Finger2 f = (Finger2) fingers[i];
                    if ( f.fingerId == t.fingerId )
                    {
                        // Removal copies the last entry into slot i and drops the last slot, which
                        // avoids shifting the list. i is not advanced, so the moved-in entry is
                        // checked too; with ids [3,5,3] and 3 ending, the list becomes [5].
                        fingers[i]=fingers[fingers.Count-1];
                        fingers.RemoveAt(fingers.Count-1);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }
    }
}
