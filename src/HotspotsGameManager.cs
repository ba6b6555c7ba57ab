/*
 * Runs the Hotspots mini-game as a chain of rounds driven by coroutines and by the shot, stun and
 * clock events that CourtManager raises. StartRound picks obstacle and hotspot positions into the
 * two public lists, refills the ball rack and starts the spawn coroutines and a watcher that ends
 * the round once every hotspot has been removed through RemoveHotspot, or ends the game once
 * ballsLeft runs out. EndRound clears the court and starts the next round. In multiplayer, turns
 * alternate by round parity, the players walk to swapped places, and END_ROUND or GAME_END packets
 * tell the other side. A full dunk meter turns the current round into a one-ball dunk round that a
 * scored dunk ends and a missed dunk loses. The roundActive flag keeps StartRound and EndRound
 * from running twice for one round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HotspotsGameManager : SingletonScript<HotspotsGameManager>
{
    /// <summary>
    /// Hotspots alive in the current round; RoundHelper ends the round when this list is empty,
    /// entries leave it through RemoveHotspot, and ClearCourt destroys the rest.
    /// </summary>
    private List<Hotspot> hotspots = new List<Hotspot>();

    public Hotspot[] hotspotPrefabs;
    public float hotspotsGameTime=30;
    public float hotspotsMPGameTime=30;

    // Obstacles
    public Hotspot powerupHotspot;
    /// <summary>
    /// Spawned obstacles and powerup rings; ClearCourt calls Die only on entries that carry a Cone,
    /// then empties the list either way.
    /// </summary>
    private List<GameObject> hotspotObstacles = new List<GameObject>();
    public GameObject[] obstaclePrefabs;
    public Coin coinPrefab;

    public AudioCrumb newRoundCrumb;
    /// <summary>
    /// Set by StartRound and cleared by EndRoundHelper or dunkPowerFullEvent; while it is set, a
    /// second StartRound is ignored, and while it is clear, EndRound does nothing.
    /// </summary>
    private bool roundActive = false;
    /// <summary>
    /// Increased by every StartRound; NewGameHelper sets it to 0 so the first round is 1, the
    /// difficulty tables read it, and its parity picks the active player in multiplayer.
    /// </summary>
    private int roundNumber = 1;
    public int RoundNumber { get { return roundNumber; } }

    /// <summary>
    /// Lowered once for each score, miss or stun with a ball by the main player; RoundHelper ends
    /// the game when it reaches zero or below.
    /// </summary>
    private int ballsLeft;
    private bool dunkRound = false;
    private bool finishedHotspotsTutorial = false;
    public bool FinishedHotspotsTutorial { get { return finishedHotspotsTutorial; } }

    public List<Vector3> obstaclesList = new List<Vector3>();
    public List<Vector3> hotspotsList = new List<Vector3>();

    private void OnEnable()
    {
        // Subscribed here and unsubscribed in OnDisable, so the static events reach this manager
        // only while it is enabled.
        CourtManager.scoreEvent += scoreEvent;
        CourtManager.missEvent += missEvent;
        CourtManager.stunEvent += stunEvent;
        CourtManager.dunkPowerFullEvent += dunkPowerFullEvent;
        CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
    }

    private void OnDisable()
    {
        CourtManager.scoreEvent -= scoreEvent;
        CourtManager.missEvent -= missEvent;
        CourtManager.stunEvent -= stunEvent;
        CourtManager.dunkPowerFullEvent -= dunkPowerFullEvent;
        CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
    }

    private void Awake() {
        // A stored value of 1 means the tutorial was finished in an earlier session; any other
        // value, including the default 0, replays it.
        finishedHotspotsTutorial = PlayerPrefs.GetInt("FinishedHotspotsTutorial",0)==1;
    }

    public Coroutine RunTutorial() {
        // Returns the Coroutine so a caller can yield on it and wait until the tutorial is over.
        return StartCoroutine(TutorialHelper());
    }

    private IEnumerator TutorialHelper() {
        // When the tutorial is already done, the coroutine ends at once and a caller waiting on it
        // goes on with no delay.
        if (finishedHotspotsTutorial)
            yield break;

        Tutorial.i.SetText("In Hotspots, score by shooting ON or OVER a hotspot.");
        Tutorial.i.ShowWithAutoHide(false);
        while(Tutorial.i.WaitingOnAction)
            yield return null;

        Tutorial.i.SetText("Score each before time or balls run out!");
        Tutorial.i.ShowWithAutoHide(false);
        while(Tutorial.i.WaitingOnAction)
            yield return null;

        Tutorial.i.SetText("Avoid cones, they will make you lose a ball!");
        Tutorial.i.ShowWithAutoHide(false);
        while(Tutorial.i.WaitingOnAction)
            yield return null;

        Tutorial.i.SetText("Dunks are worth a lot, just don't miss them!");
        // Only the last message auto-hides, so this step waits on Visible rather than on
        // WaitingOnAction.
        Tutorial.i.ShowWithAutoHide(true);
        while(Tutorial.i.Visible)
            yield return null;

        yield return new WaitForSeconds(0.5f);

        // The flag is stored only after every step has been shown, so leaving partway replays the
        // whole tutorial next time.
        PlayerPrefs.SetInt("FinishedHotspotsTutorial",1);
        finishedHotspotsTutorial = true;
    }

    public void NewGame(GameType gameType) {
        ClearCourt();
        // The clock is reset for any game type, but rounds start only when a Hotspots game is
        // running.
        SingletonScript<CourtManager>.i.ResetGameClock();
        if (SingletonScript<GameManager>.i.HotspotsGame) {
            StartCoroutine(NewGameHelper());
        }
    }

    private IEnumerator NewGameHelper() {
        while(!SingletonScript<CourtManager>.i.GameOn)
            yield return null;

        // Set to 0 so that the increment in StartRound makes the first round number 1.
        roundNumber = 0;
        roundActive = false;

        // In multiplayer only the server starts the first round; the other side begins from its
        // own round flow.
        if (!SingletonScript<MultiplayerGameManager>.i.multiplayerGame || SingletonScript<MultiplayerManager>.i.isServer) {
            StartRound(false);
        }
    }

    public void StartRound(bool dunking) {
        if (roundActive) {
            Debug.Log("Got a new round event while round is active");
            return;
        }

        dunkRound = dunking;
        roundActive = true;
        // Increased before the positions are generated, so the difficulty tables already see the
        // new round number.
        roundNumber++;

        // A dunk round spawns no hotspots or obstacles; it is won by scoring a dunk with its
        // single ball.
        if (!dunkRound) {
            GenereateObstacles();
            GenerateHotspots();
        }
        SingletonScript<CourtManager>.i.ResetGameClock();

        if (!dunkRound) {
            SingletonScript<BallRacks>.i.hotspotRack.Fill(BallsPerRound());
            ballsLeft = BallsPerRound();
        } else {
            SingletonScript<BallRacks>.i.hotspotRack.Fill(1);
            ballsLeft = 1;
        }

        // The camera follows whoever holds this round's turn, so in multiplayer it switches sides
        // with each round.
        SingletonScript<GameCamera>.i.FollowingPlayer = CurrentActivePlayer();

        if (roundNumber!=1)
            newRoundCrumb.Play();

        if (!dunkRound) {
            StartCoroutine(SpawnObjectsHelper());
            // RoundHelper and DunkRoundHelper are started by name so that StopCoroutine with the
            // same name can stop them in EndRoundHelper and dunkPowerFullEvent.
            StartCoroutine("RoundHelper");
        } else {
            StartCoroutine("DunkRoundHelper");
        }
    }

    private void GenereateObstacles() {
        int numObstacles = ObstaclesPerRound();
        obstaclesList.Clear();
        for (int i=0;i<numObstacles;i++) {
            // The flag passed to SpawnSpotPos is never true up to round 5, true with chance 1/5 in
            // rounds 6 to 10, and true with chance 2/5 after round 10, since 1 - 3/4 × 4/5 = 2/5;
            // by short-circuiting, the first random draw is made only after round 10.
            obstaclesList.Add(SingletonScript<CourtManager>.i.SpawnSpotPos((roundNumber>10 && UnityEngine.Random.Range(0,4)==0) || (roundNumber>5 && UnityEngine.Random.Range(0,5)==0)));
        }
    }

    private void GenerateHotspots() {
        int numHotspots = HotspotsPerRound();

        hotspotsList.Clear();

        // With three hotspots, one round in three uses a chain: the first two entries of
        // SpawnSpotChainPos plus one spot drawn on its own.
        if (numHotspots==3 && UnityEngine.Random.Range(0,3)==0) {
            Vector3[] chain = SingletonScript<CourtManager>.i.SpawnSpotChainPos((roundNumber>10 && UnityEngine.Random.Range(0,4)==0) || (roundNumber>5 && UnityEngine.Random.Range(0,5)==0));
            hotspotsList.Add(chain[0]);
            hotspotsList.Add(chain[1]);
            hotspotsList.Add(SingletonScript<CourtManager>.i.SpawnSpotPos((roundNumber>10 && UnityEngine.Random.Range(0,4)==0) || (roundNumber>5 && UnityEngine.Random.Range(0,5)==0)));
        } else {
            for (int i = 0; i < numHotspots; i++) {
                hotspotsList.Add(SingletonScript<CourtManager>.i.SpawnSpotPos((roundNumber>10 && UnityEngine.Random.Range(0,4)==0) || (roundNumber>5 && UnityEngine.Random.Range(0,5)==0)));
            }
        }
    }

    private IEnumerator SpawnObjectsHelper() {
        // Obstacles and hotspots spawn side by side, one every 0.3 s; this coroutine waits only
        // for the hotspot sequence to finish.
        StartCoroutine(SpawnObstaclesHelper());
        yield return StartCoroutine(SpawnHotspotsHelper());
    }

    private IEnumerator SpawnHotspotsHelper() {
        List<Vector3> positions = hotspotsList;
        for (int i=0;i<positions.Count;i++) {
            Hotspot prefab = hotspotPrefabs[0];

            Vector3 newSpotPos = positions[i];

            // The hotspot keeps the prefab's height and takes only x and z from the chosen
            // position.
            Hotspot currentScoreRing = (Hotspot)Instantiate(prefab,new Vector3(newSpotPos.x,prefab.transform.position.y,newSpotPos.z),Quaternion.identity);
            // The number is the spot's index in hotspotsList, which is the id HotspotForID looks
            // up.
            currentScoreRing.hotspotNum = i;
            currentScoreRing.Show(false);
            hotspots.Add(currentScoreRing);
            yield return new WaitForSeconds(0.3f);
        }
    }

    private IEnumerator SpawnObstaclesHelper() {
        List<Vector3> positions = obstaclesList;

        for (int i=0;i<positions.Count;i++) {
            GameObject prefab = obstaclePrefabs[0];
            // Up to round 10 the first obstacle prefab is always used; after that any prefab can
            // be picked, because the int overload of Random.Range excludes its upper bound.
            if (roundNumber>10) {
                prefab = obstaclePrefabs[UnityEngine.Random.Range(0,obstaclePrefabs.Length)];
            }

            Vector3 newSpotPos = positions[i];

            // Obstacles appear at height 15 with a random turn of 0 to 180 degrees about the
            // vertical axis.
            GameObject obstacle = (GameObject)Instantiate(prefab,new Vector3(newSpotPos.x,15,newSpotPos.z),Quaternion.Euler(0,UnityEngine.Random.Range(0f,180f),0));
            hotspotObstacles.Add(obstacle);
            yield return new WaitForSeconds(0.3f);
        }
        yield return null;
    }

    private IEnumerator SpawnPowerupHelper() {
        // Random.Range(0,100) yields 0 to 99, and 25 of those values are below 25, so a powerup
        // spawns with a 25% chance.
        int numPowerups = (UnityEngine.Random.Range(0,100)<25) ? 1 : 0;
        for (int i=0;i<numPowerups;i++) {
            Vector3 newSpotPos = SingletonScript<CourtManager>.i.SpawnSpotPos((roundNumber>10 && UnityEngine.Random.Range(0,4)==0) || (roundNumber>5 && UnityEngine.Random.Range(0,5)==0));
            GameObject currentScoreRing = (GameObject)Instantiate(powerupHotspot.gameObject,new Vector3(newSpotPos.x,powerupHotspot.transform.position.y,newSpotPos.z),Quaternion.identity);
            currentScoreRing.GetComponent<Hotspot>().Show(true);
            hotspotObstacles.Add(currentScoreRing);
        }
        yield return null;
    }

    private IEnumerator RoundHelper() {
        // The 2 s wait gives the hotspots time to spawn, since they appear 0.3 s apart; without it
        // the empty list would end the round at once.
        yield return new WaitForSeconds(2);
        while(true) {
            // Hotspots are checked before balls, so if the last hotspot and the last ball are used
            // by the same poll, the round ends rather than the game.
            if (hotspots.Count==0) {
                EndRound();
                break;
            } else if (ballsLeft<=0) {
                SingletonScript<GameManager>.i.EndGame(EndGameType.OutOfBalls,CurrentActivePlayer());
                break;
            }
            yield return new WaitForSeconds(.1f);
        }
    }

    private IEnumerator DunkRoundHelper() {
        yield return new WaitForSeconds(1);
        while(dunkRound) {
            // The loop exits when a later StartRound(false) clears dunkRound, and the round's end
            // stops it.
            if (SingletonScript<BallRacks>.i.hotspotRack.VisibleBalls==0 && CurrentActivePlayer().HoldingBall==null) {
                // Check if player is actually in possesion of a ball
                yield return new WaitForSeconds(1);
                // Checked again after the 1 s wait, so a ball picked up in the meantime keeps the
                // game going.
                if (SingletonScript<BallRacks>.i.hotspotRack.VisibleBalls==0 && CurrentActivePlayer().HoldingBall==null) {
                    SingletonScript<GameManager>.i.EndGame(EndGameType.OutOfBalls,CurrentActivePlayer());
                }
            }
            yield return null;
        }
    }

    public void EndRound() {
        if (!roundActive)
            return;
        StartCoroutine(EndRoundHelper());
    }

    private IEnumerator EndRoundHelper() {
        // The flag is cleared before the first yield, so any EndRound call arriving during the
        // waits below returns at once.
        roundActive = false;

        StopCoroutine("RoundHelper");
        StopCoroutine("DunkRoundHelper");

        ClearCourt();

        if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP) {
            if (SingletonScript<Controller>.i.Visible) {
                SingletonScript<Controller>.i.Hide(false);
            }

            // Only the side whose player just had the turn sends END_ROUND, so the alert goes out
            // once per round.
            if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame && CurrentActivePlayer()==SingletonScript<PlayerManager>.i.MainPlayer) {
                // Send the end of round alert
                ByteStream packet = new ByteStream();
                packet.Serialize((int)PacketType.END_ROUND);
                MultiplayerManager.SendPacket(packet.Bytes,true);
            }

            SwapPlayers();
            // roundNumber has not been increased yet, so OtherPlayer here is the player who takes
            // the next turn.
            SingletonScript<GameCamera>.i.FollowingPlayer = OtherPlayer();

            // Both players are locked by SwapPlayers and set back to Free by
            // playerAtPointCallback2 on arrival, so this loop waits until the swap walk is done.
            while(SingletonScript<PlayerManager>.i.Players[0].PlayerAgent.Locked || SingletonScript<PlayerManager>.i.Players[1].PlayerAgent.Locked) {
                yield return null;
            }
        }

        if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame) {
            // The side whose player did not have the turn just ended starts the next round; from
            // round 7 onward that side ends the match instead and sends GAME_END with the end
            // type.
            if (CurrentActivePlayer()!=SingletonScript<PlayerManager>.i.MainPlayer) {
                Debug.Log("auto starting round");

                if (roundNumber >= 7) {
                    //End the game!
                    SingletonScript<GameManager>.i.EndGame(EndGameType.FinishedHotspots,SingletonScript<PlayerManager>.i.MainPlayer);
                    ByteStream packet = new ByteStream();
                    packet.Serialize((int)PacketType.GAME_END);
                    packet.Serialize((int)EndGameType.FinishedHotspots);
                    MultiplayerManager.SendPacket(packet.Bytes,true);
                } else {
                    StartRound(false);
                }
            }
        } else {
            StartRound(false);
        }

        yield return null;
    }

    private void SwapPlayers() {
        // True when the main player had the turn just ended; this picks which of the two spots
        // each player walks to.
        bool server = CurrentActivePlayer()==SingletonScript<PlayerManager>.i.MainPlayer;

        // Animate players to swap
        Vector3 pos1 = Court.current.Location("Title Character Transform").position;
        // The second spot is taken from the free throw location shifted 13 units right and 33
        // units forward.
        Vector3 pos2 = Court.current.Location("Free Throw Transform").position+Vector3.right*13+Vector3.forward*33;
        Vector3 leftTarget = (server) ? pos2 : pos1;

        SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(0);
        // Players are locked and sped up to 1.2 times base speed for the walk;
        // playerAtPointCallback2 restores both on arrival.
        SingletonScript<PlayerManager>.i.Players[0].SetControlState(PlayerAgent.MovementType.Locked);
        SingletonScript<PlayerManager>.i.Players[0].SetTarget(null,leftTarget,playerAtPointCallback2);
        SingletonScript<PlayerManager>.i.Players[0].SetMovementSpeed(SingletonScript<PlayerManager>.i.Players[0].BaseSpeed*1.2f);
        
        Vector3 rightTarget = (server) ? pos1 : pos2;

        SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(0);
        SingletonScript<PlayerManager>.i.Players[1].SetControlState(PlayerAgent.MovementType.Locked);
        SingletonScript<PlayerManager>.i.Players[1].SetTarget(null,rightTarget,playerAtPointCallback2);
        SingletonScript<PlayerManager>.i.Players[1].SetMovementSpeed(SingletonScript<PlayerManager>.i.Players[1].BaseSpeed*1.2f);
    }

    /// <summary>
    /// In single player the main player always has the turn; in multiplayer odd rounds belong to
    /// the server and even rounds, including 0, to the client, so round 3 is the server's and round
    /// 4 the client's.
    /// </summary>
    public Player CurrentActivePlayer() {
        if (SingletonScript<GameManager>.i.SingleplayerGame) {
            return SingletonScript<PlayerManager>.i.MainPlayer;
        } else {
            // -1 is tested on its own because in C# -1 % 2 is -1, not 1.
            if (roundNumber==-1 || roundNumber%2==1) {
                return SingletonScript<MultiplayerManager>.i.serverPlayer;
            } else {
                return SingletonScript<MultiplayerManager>.i.clientPlayer;
            }
        }
    }

    public Player OtherPlayer() {
        // In single player this returns the main player as well, the same as CurrentActivePlayer.
        if (SingletonScript<GameManager>.i.SingleplayerGame) {
            return SingletonScript<PlayerManager>.i.MainPlayer;
        } else {
            if (roundNumber==-1 || roundNumber%2==1) {
                return SingletonScript<MultiplayerManager>.i.clientPlayer;
            } else {
                return SingletonScript<MultiplayerManager>.i.serverPlayer;
            }
        }
    }

    private void UpdateControls() {
        bool mainPlayerTurn = CurrentActivePlayer()==SingletonScript<PlayerManager>.i.MainPlayer;
        if (mainPlayerTurn)
            SingletonScript<Controller>.i.Show(false);
        else
            SingletonScript<Controller>.i.Hide(false);
    }

    private void playerAtPointCallback2(Player player) {
        // Player numbers 1 and 3 get idle pose 2 and all others get pose 0.
        if (player.PlayerNum==1 || player.PlayerNum==3) {
            player.playerAnimator.SetIdle(2);
        } else {
            player.playerAnimator.SetIdle(0);
        }
        player.SetMovementSpeed(player.BaseSpeed);
        // Setting Free control ends the lock wait in EndRoundHelper once both players have
        // arrived.
        player.SetControlState(PlayerAgent.MovementType.Free);
    }

    private void ClearCourt() {
        foreach (Hotspot spot in hotspots) {
            Destroy(spot.gameObject);
        }
        hotspots.Clear();

        foreach (GameObject spot in hotspotObstacles) {
            Cone cone = spot.GetComponent<Cone>();
            if (cone) {
                cone.Die();
            }
        }
        hotspotObstacles.Clear();

        // CourtManager's used-spot record is cleared after the objects are gone, together with the
        // hotspot and obstacle lists.
        SingletonScript<CourtManager>.i.ClearSpotsUsed();
    }

    public void Reset() {
        // Stops every coroutine on this object, including the tutorial, spawn and round watchers,
        // before clearing the court.
        StopAllCoroutines();
        ClearCourt();
    }

    public void RemoveHotspot(Hotspot spot) {
        // Outside a Hotspots game the call is ignored; inside one, removing the last hotspot lets
        // RoundHelper end the round.
        if (!SingletonScript<GameManager>.i.HotspotsGame)
            return;
        hotspots.Remove(spot);
    }

    public void EndGame(EndGameType endType) {
        // A quit skips all score reporting but still resets the manager.
        if (endType != EndGameType.Quit) {
            if (SingletonScript<GameManager>.i.HotspotsGame) {
                SingletonScript<LocalHighScoreManager>.i.ReportScore(SingletonScript<LocalHighScoreManager>.i.defaultName,SingletonScript<CourtManager>.i.LeftScore,string.Empty,"HOTSPOTS_SCORE");
                // The local high score is reported for any Hotspots type, the leaderboard only for
                // the single-player Hotspots type.
                if (SingletonScript<GameManager>.i.GameType == GameType.Hotspots)
                    SingletonScript<LeaderboardManager>.i.ReportScore(SingletonScript<CourtManager>.i.OurScore(),0,"HOTSPOTS_SCORE");

                SingletonScript<MissionManager>.i.Save();
                SingletonScript<DunkRunway>.i.Hide();
            }
        }
        Reset();
    }

    private void scoreEvent(Player player, Ball ball, int points, ShotType shotType)
    {
        // Only the main player's shots count, so in multiplayer the opponent's shots do not use up
        // this side's balls.
        if (player!=SingletonScript<PlayerManager>.i.MainPlayer)
            return;
        if (!SingletonScript<GameManager>.i.HotspotsGame)
            return;

        BallUsed();

        // A scored dunk in a dunk round ends that round, and EndRound then starts a normal round.
        if (dunkRound && shotType==ShotType.Dunk)
            EndRound();
    }

    private void BallUsed() {
        ballsLeft--;
    }

    private void missEvent(Player player, Ball ball, int points, ShotType shotType)
    {
        if (player!=SingletonScript<PlayerManager>.i.MainPlayer)
            return;
        if (!SingletonScript<GameManager>.i.HotspotsGame)
            return;

        BallUsed();

        // Missing the single dunk in a dunk round ends the game as out of balls.
        if (dunkRound && shotType==ShotType.Dunk) {
            SingletonScript<GameManager>.i.EndGame(EndGameType.OutOfBalls,CurrentActivePlayer());
        }
    }

    private void stunEvent(Player player, Ball ball)
    {
        if (player!=SingletonScript<PlayerManager>.i.MainPlayer)
            return;
        if (ball==null)
            return;

        // The ball is counted as used before the game type is checked; only in a Hotspots game is
        // the ball also removed after 0.8 s.
        BallUsed();

        if (SingletonScript<GameManager>.i.HotspotsGame) {
            ball.Die(0.8f);
        }
    }

    private void dunkPowerFullEvent(Player player) {
        if (!SingletonScript<GameManager>.i.HotspotsGame)
            return;
        // roundActive is cleared first so that StartRound(true) passes its guard; the new dunk
        // round still increases roundNumber.
        roundActive = false;
        StopCoroutine("RoundHelper");
        ClearCourt();
        StartRound(true);
        SingletonScript<DunkRunway>.i.Show();
        // StartRound has already filled one ball; this adds another fill only if the rack still
        // shows none.
        if (SingletonScript<BallRacks>.i.hotspotRack.VisibleBalls==0) {
            SingletonScript<BallRacks>.i.hotspotRack.Fill(1);
        }
    }

    /// <summary>
    /// Multiplayer always gets 4 balls; single player gets 6 for rounds 1 to 4, 5 for 5 to 9, 4 for
    /// 10 to 14 and 3 from round 15, so round 12 gets 4.
    /// </summary>
    private int BallsPerRound() {
        if (SingletonScript<GameManager>.i.GameType==GameType.HotspotsMP) {
            return 4;
        }

        int ballsPerRound = 6;
        if (roundNumber>=15)
            ballsPerRound = 3;
        else if (roundNumber>=10)
            ballsPerRound = 4;
        else if (roundNumber>=5)
            ballsPerRound = 5;
        return ballsPerRound;
    }

    /// <summary>
    /// Multiplayer always gets 3 hotspots; single player gets 1 in rounds 1 to 3, 2 in rounds 4 and
    /// 5, and 3 from round 6, so a chain layout is possible in single player only from round 6.
    /// </summary>
    private int HotspotsPerRound() {
        if (SingletonScript<GameManager>.i.GameType==GameType.HotspotsMP) {
            return 3;
        }

        int num = 1;
        if (roundNumber>5)
            num = 3;
        else if (roundNumber>3)
            num = 2;
        return num;
    }

    /// <summary>
    /// Multiplayer always gets 3 obstacles; single player gets 2 in rounds 1 to 5, 3 in rounds 6 to
    /// 10 and 4 from round 11.
    /// </summary>
    private int ObstaclesPerRound() {
        if (SingletonScript<GameManager>.i.GameType==GameType.HotspotsMP) {
            return 3;
        }

        int num = 2;
        if (roundNumber>10)
            num = 4;
        else if (roundNumber>5)
            num = 3;
        return num;
    }

    public Hotspot HotspotForID(int id) {
        // A linear search that returns the first hotspot with the matching number; it logs and
        // returns null when none matches.
        foreach (Hotspot hotspot in hotspots) {
            if (hotspot.hotspotNum==id) {
                return hotspot;
            }
        }
        Debug.Log("Didn't find hotspot with id: "+id);
        return null;
    }

    private void gameClockExpiredEvent()
    {
        // Only the side whose main player has the turn reacts; in multiplayer an expired clock
        // ends the turn, and in single player it ends the game.
        if (CurrentActivePlayer()==SingletonScript<PlayerManager>.i.MainPlayer) {
            if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame) {
                EndRound();
            } else {
                SingletonScript<GameManager>.i.EndGame(EndGameType.GameClockExpired,SingletonScript<PlayerManager>.i.MainPlayer);
            }
        }
    }
}
