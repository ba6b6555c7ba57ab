// this class is responsible for managing flying text when the player scores

using UnityEngine;

public class FlyingTextManager : SingletonScript<FlyingTextManager>
{
    public SpawnPool spawnPool;
    public FlyingText flyingTextPrefab;
    public FlyingText flyingTextMissPrefab;
    public FlyingText flyingTextCoinPrefab;
    public FlyingText flyingTextDunkPrefab;
    public AudioClip showRegularClip;
    public AudioClip doublePointClip;
    public AudioClip collectCoinClip;
    public AudioClip showScoreClip;

    /// <summary>
    /// Loaded from the MissHints key in Awake, defaulting to on; only SetMissHints changes and
    /// saves it.
    /// </summary>
    private bool showMissHints;

    public bool ShowMissHints
    {
        get { return showMissHints; }
    }

    void OnEnable()
    {
        // The subscriptions are paired with OnDisable, so a disabled manager spawns no text.
        CourtManager.scoreEvent += scoreEvent;
        CourtManager.missEvent += missEvent;
    }

    void OnDisable()
    {
        CourtManager.scoreEvent -= scoreEvent;
        CourtManager.missEvent -= missEvent;
    }

    void Awake()
    {
        showMissHints = PlayerPrefs.GetInt( "MissHints", 1 ) == 1;
    }

    public void SetMissHints( bool v )
    {
        showMissHints = v;
        PlayerPrefs.SetInt( "MissHints", v ? 1 : 0 );
    }

    /// <summary>
    /// Spawns score text at the target basket's score collider. With 1 point it shows "1 POINT",
    /// with 3 it shows "3 POINTS". Zero or fewer points show the controller's last shot saying,
    /// which does not fly.
    /// </summary>
    private FlyingText CreateText( Player player, int points, int teamNum )
    {
        Basket basket = player.TargetBasket;
        Transform t = spawnPool.Spawn( flyingTextPrefab.transform, basket.scoreCollider.transform.position, Quaternion.identity );
        FlyingText ret = t != null ? t.GetComponent<FlyingText>() : null;
        if ( ret == null )
        {
            Debug.Log( "Could not create text" );
            return null;
        }

        ret.showClip = showScoreClip;

        if ( points > 0 )
        {
            ret.text.Text = points + ( points > 1 ? " POINTS" : " POINT" );
            ret.isPowerup = false;
        }
        else
        {
            ret.text.Text = SingletonScript<Controller>.i.LastShotSaying;
            ret.shouldFly = false;
            ret.isPowerup = false;
        }
        ret.teamNum = teamNum;
        ret.points = points;

        // The streak line appears only from 6 shots in a row; otherwise it is blanked, because
        // pooled instances are reused.
        if ( player.ShotsInARow > 5 )
        {
            ret.text2.Text = player.ShotsInARow + " in a Row!";
        }
        else
        {
            ret.text2.Text = string.Empty;
        }

        // Parenting to the score collider keeps the text with the basket while it animates.
        ret.transform.parent = basket.scoreCollider.transform;
        ret.Animate();

        return ret;
    }

    private FlyingText CreateMissText( Player player, string missText )
    {
        Basket basket = player.TargetBasket;
        // Miss text has no sound, does not fly and does not pop out; the second line is cleared.
        Transform t = spawnPool.Spawn( flyingTextMissPrefab.transform, basket.scoreCollider.transform.position, Quaternion.identity );
        FlyingText ret = t != null ? t.GetComponent<FlyingText>() : null;
        if ( ret == null )
        {
            return null;
        }

        // miss text
        ret.showClip = null;
        ret.text.Text = missText;
        ret.shouldFly = false;
        ret.isPowerup = false;
        ret.berpOut = false;
        ret.text2.Text = string.Empty;

        ret.transform.parent = basket.scoreCollider.transform;
        ret.Animate();
        return ret;
    }

    /// <summary>
    /// Shows the amount at a world position rather than at a basket, e.g. "1 COIN" or "40 COINS".
    /// </summary>
    public FlyingText CreateCoinText( Vector3 pos, int coins )
    {
        Transform t = spawnPool.Spawn( flyingTextCoinPrefab.transform, pos, Quaternion.identity );
        FlyingText ret = t != null ? t.GetComponent<FlyingText>() : null;
        if ( ret == null )
        {
            return null;
        }

        ret.showClip = collectCoinClip;

        ret.text.Text = coins + ( coins > 1 ? " COINS" : " COIN" );
        ret.shouldFly = false;
        ret.isPowerup = false;
        ret.transform.position = pos;
        ret.Animate();

        return ret;
    }

    private FlyingText CreateDunkText( Basket basket, int points, int teamNum )
    {
        Transform t = spawnPool.Spawn( flyingTextDunkPrefab.transform, basket.scoreCollider.transform.position, Quaternion.identity );
        FlyingText ret = t != null ? t.GetComponent<FlyingText>() : null;
        if ( ret == null )
        {
            return null;
        }

        ret.showClip = showRegularClip;

        // The show sound is kept only in the Hotspots game type and removed in every other one.
        if ( SingletonScript<GameManager>.i.GameType != GameType.Hotspots )
        {
            ret.showClip = null;
        }
        ret.isPowerup = false;
        ret.teamNum = teamNum;
        ret.points = points;

        string[] randomSayings   = new string[]{ "BOOOO YA!!", "SHA BAM!", "BIG DADDY",
                                                    "ALL-STAR MOVE", "SLAMDUNK!", 
                                                    "KILLER MOVE!", "IMPRESSIVE" };

        string dunkMsg = randomSayings[Random.Range(0,randomSayings.Length)];

        // In these three modes the random saying is replaced by the point value; CreateFlyingText
        // passes 50 there.
        if ( SingletonScript<GameManager>.i.HotspotsGame
            || SingletonScript<GameManager>.i.AroundTheWorldGame
            || SingletonScript<GameManager>.i.ShootoutGame
            )
        {
            dunkMsg = points + " POINTS";
        }
        ret.text.Text = dunkMsg;

        ret.transform.parent = basket.scoreCollider.transform;
        ret.Animate();

        return ret;
    }

    /// <summary>
    /// Returns a spawned text to the pool it came from.
    /// </summary>
    public void Despawn( Transform t )
    {
        spawnPool.Despawn( t );
    }

    /// <summary>
    /// Score events without a player produce no text.
    /// </summary>
    private void scoreEvent( Player player, Ball ball, int points, ShotType shotType )
    {
        if ( player == null )
        {
            return;
        }
        CreateFlyingText( player, ball, points, shotType );
    }

    /// <summary>
    /// Arcade, practice and tutorial show dunk or point text. Hotspots, around-the-world and
    /// shootout show point text only for scoring shots. A zero-point shot there gives an "Outside
    /// Hotspot" hint, only to the main player with hints on. Other modes show nothing.
    /// </summary>
    public void CreateFlyingText( Player player, Ball ball, int points, ShotType shotType )
    {
        if ( SingletonScript<GameManager>.i.ArcadeGame
            || SingletonScript<GameManager>.i.PracticeGame
            || SingletonScript<GameManager>.i.TutorialGame
            )
        {
            if ( shotType == ShotType.Dunk )
            {
                CreateDunkText( player.TargetBasket, points, player.TeamNum );
            }
            else
            {
                CreateText( player, points, player.TeamNum );
            }
        }
        else if ( SingletonScript<GameManager>.i.HotspotsGame
            || SingletonScript<GameManager>.i.AroundTheWorldGame
            || SingletonScript<GameManager>.i.ShootoutGame
            )
        {
            if ( shotType != ShotType.Dunk )
            {
                if ( points > 0 )
                {
                    CreateText( player, points, player.TeamNum );
                }
                else
                {
                    // only show outside hotspot message to main palyer
                    if ( showMissHints && player == SingletonScript<PlayerManager>.i.MainPlayer )
                    {
                        CreateMissText( player, "Outside Hotspot" );
                    }
                }
            }
            else
            {
                if ( shotType == ShotType.Dunk )
                {
                    CreateDunkText( player.TargetBasket, 50, player.TeamNum );
                }
            }
        }
    }

    /// <summary>
    /// Misses produce text only for the main player, and only while miss hints are on.
    /// </summary>
    private void missEvent( Player player, Ball ball, int points, ShotType shotType )
    {
        if ( player == null )
        {
            return;
        }

        // dont' show unless this player is the main player and miss hints are on
        if ( !showMissHints || player != SingletonScript<PlayerManager>.i.MainPlayer )
        {
            return;
        }

        // In the three hotspot-style modes, a miss with points above zero shows the last shot
        // saying; one with zero points shows "Outside Hotspot".
        if ( SingletonScript<GameManager>.i.HotspotsGame
            || SingletonScript<GameManager>.i.AroundTheWorldGame
            || SingletonScript<GameManager>.i.ShootoutGame
            )
        {
            if ( shotType != ShotType.Dunk )
            {
                // must not have scored in basket
                if ( points > 0 )
                {
                    CreateMissText( player, SingletonScript<Controller>.i.LastShotSaying );
                }
                else
                {
                    CreateMissText( player, "Outside Hotspot" );
                }
            }
        }
        else
        {
            // In every other mode, a non-dunk miss shows the last shot saying; dunk misses show
            // nothing.
            if ( shotType != ShotType.Dunk )
            {
                CreateMissText( player, SingletonScript<Controller>.i.LastShotSaying );
            }
        }
    }
}
