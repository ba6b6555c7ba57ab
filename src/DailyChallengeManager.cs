/*
 * Loads a table of challenges from comma-separated text, tracks progress toward the current
 * challenge during a game, and announces when it is completed. SetDatabase fills the challenges
 * array, while Awake and UpdateUI pick the current challenge and clear the completed flag. NewGame
 * resets progress and sets the CourtManager game clock. LogEvent then adds the score of each
 * matching event, and once the target is reached CompleteChallenge raises completedChallengeEvent
 * a single time.
 */
using System;
using System.Linq;
using System.Collections;
using System.Xml.Serialization;

using UnityEngine;

[Serializable]
public class Challenge
{
    public string id;
    public string description;
    /// <summary>
    /// Only events of this kind count toward progress in LogEvent.
    /// </summary>
    public ChallengeEvent targetEvent;
    public string targetEventMetadata;
    public int targetScore;
    public int timeLimit;
}

public class DailyChallengeManager : SingletonScript<DailyChallengeManager> {

    /// <summary>
    /// Replaced wholesale by SetDatabase and searched in order by ChallengeForID.
    /// </summary>
    public Challenge[] challenges;

    private bool completedChallenge = false;
    public bool CompletedChallenge { get { return completedChallenge; } }

    private Challenge currentChallenge;
    public Challenge CurrentChallenge { get { return currentChallenge; } }

    private bool hasGottenChallenge = false;
    public int debugForceChallengeNum = -1;

    /// <summary>
    /// Running total of scores from matching events, zeroed by NewGame.
    /// </summary>
    private int progress = 0;

    /// <summary>
    /// Raised by CompleteChallenge at most once until the completed flag is cleared again by Awake
    /// or UpdateUI.
    /// </summary>
    public static event Action<Challenge> completedChallengeEvent;

    /// <summary>
    /// Subscription and unsubscription are paired, so the handler is detached whenever the
    /// component is disabled.
    /// </summary>
    void OnEnable () {
        CourtManager.scoreEvent += scoreEvent;
    }

    void OnDisable () {
        CourtManager.scoreEvent -= scoreEvent;
    }

    void Awake () {
        currentChallenge = GetCurrentChallenge();
        completedChallenge = false;
    }

    public void NewGame () {
        progress = 0;
        // No current challenge, or a time limit of zero or less, runs the game with the clock off.
        if (currentChallenge != null && currentChallenge.timeLimit > 0) {
            SingletonScript<CourtManager>.i.GameClockActive = true;
            SingletonScript<CourtManager>.i.GameClock = currentChallenge.timeLimit;
        } else {
            SingletonScript<CourtManager>.i.GameClockActive = false;
        }
    }

    public void EndGame () {
    }

    /// <summary>
    /// Events are dropped when there is no challenge, when it is already completed, or when the
    /// game is not a challenge game. For example, with a target of 5 and scores of 2, 2 and 2,
    /// progress reaches 6 on the third event and the challenge completes.
    /// </summary>
    public void LogEvent (ChallengeEvent challengeEvent, string meta, int score) {
        if (currentChallenge == null || completedChallenge || !SingletonScript<GameManager>.i.ChallengeGame)
            return;
        if (currentChallenge.targetEvent != challengeEvent)
            return;
        progress += score;
        if (progress >= currentChallenge.targetScore) {
            CompleteChallenge();
        }
    }

    /// <summary>
    /// Returns -1 when there is no challenge or the target is 1; otherwise returns the remainder
    /// clamped to 0..1000. For example, a target of 10 with progress 7 gives 3, and progress 12
    /// gives 0.
    /// </summary>
    public int GetPointsLeftForCurrentChallenge () {
        if (currentChallenge == null || currentChallenge.targetScore == 1)
            return -1;
        return Mathf.Clamp(currentChallenge.targetScore - progress, 0, 1000);
    }

    private void CompleteChallenge () {
        // Guards against raising the completion event twice.
        if (completedChallenge) return;
        if (currentChallenge == null) return;
        Debug.Log("Completed Challenge: " + currentChallenge.id);
        completedChallenge = true;
        if (completedChallengeEvent != null) completedChallengeEvent(currentChallenge);
    }

    public void UpdateUI () {
        currentChallenge = GetCurrentChallenge();
        completedChallenge = false;
    }

    private Challenge ChallengeForID (string id) {
        foreach (Challenge c in challenges) {
            // Returns the first match; duplicate ids after it are never reached.
            if (c.id == id) return c;
        }
        Debug.Log("Didn't find Challenge with id: " + id);
        return null;
    }

    private Challenge GetCurrentChallenge () {
        return null;
    }

    public void Save () { }

    public void SetDatabase (string data) {
        char[] rowDelimiter = { '\n', };
        char[] columnDelimiter = { ',', };

        ArrayList returnChallenges = new ArrayList();

        string[] chalRows = data.Split(rowDelimiter);
        string[] fields;
        foreach (string row in chalRows) {
            // A limit of 6 splits the row into at most six fields, so any extra commas stay inside
            // the last field.
            fields = row.Split(columnDelimiter, 6);
            // Skips short rows, rows with an empty first field, the "ID" header row, and rows
            // whose first field contains "Level".
            if (fields.Length > 5 && fields[0] != string.Empty && fields[0] != "ID" && !fields[0].Contains("Level")) {
                Challenge d = new Challenge();
                d.id = fields[0];
                d.description = fields[1];
                // Matching is case-insensitive, and an unknown name makes Enum.Parse throw.
                d.targetEvent = (ChallengeEvent)Enum.Parse(typeof(ChallengeEvent), fields[2], true);
                d.targetEventMetadata = fields[3];
                d.targetScore = Utilityx.ParseInt(fields[4]);
                d.timeLimit = Utilityx.ParseInt(fields[5]);
                returnChallenges.Add(d);
            }
        }
        Debug.Log("Loading " + returnChallenges.Count + " Daily Challenges");
        challenges = returnChallenges.ToArray(typeof(Challenge)) as Challenge[];
    }

    private void scoreEvent (Player player, Ball ball, int points, ShotType shotType) {
    }

    private void missEvent (Player player, Ball ball, int points, ShotType shotType) {
    }
}
