/*
 * Keeps the inspector-set catalogs of characters, teams, shoes, balls and dunks, and tracks which
 * of them the player has selected and unlocked. Awake must run first. It builds the prefab lookup,
 * the ordered character ID list, the per-character shoe map and the unlocked lists, and seeds each
 * list with its default ID. Lookups scan the arrays by ID. The Visible methods drop rare items
 * that are still locked and sort by display ID. Each Unlock call adds an ID and rewrites that
 * list's whole saved array, and PossibleReward draws one prize from the locked items padded with
 * coin entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Serializable so a Dunk array can be edited in the inspector; the field initializers are the
/// values a new entry starts with.
/// </summary>
[System.Serializable]
public class Dunk
{
    /// <summary>
    /// id is the key used by DunkForID and the unlocked list; displayID only sets the order in
    /// VisibleDunks.
    /// </summary>
    public int id             = 1000;
    public int displayID      = 1;
    public string name        = string.Empty;
    public int cost           = 200;
    public int level;
    /// <summary>
    /// Rare dunks stay out of VisibleDunks until unlocked, but PossibleReward offers every locked
    /// dunk whatever this flag is.
    /// </summary>
    public bool rareItem;
    public Material dunkMat;
    // constructor
    public Dunk()
    {
    }
    public Dunk( int i, int d, string n, int c, int l, bool r, Material m )
    {
        id          = i;
        displayID   = d;
        name        = n;
        cost        = c;
        level       = l;
        rareItem    = r;
        dunkMat     = m;
    }
}

public class CharacterManager : SingletonScript<CharacterManager>
{
    public Player[]      playerPrefabs;
    /// <summary>
    /// Keyed by Player.id and filled in Awake; if two prefabs share an id, the later one in the
    /// array wins.
    /// </summary>
    private Dictionary<int, Player> playerPrefabDict;
    public Team[]   teams;
    public Shoes[]  shoes;
    public BallItem[]   balls;
    public Dunk[]       dunks;
    public Rangef       speedRange = new Rangef( 18f, 28f );
    public Rangef       shootingAccuracyRange = new Rangef( -0.1f, 0.1f );

    public AudioClip dunkJumpClip;
    public AudioCrumb stunCrumb;
    public AudioCrumb slowMoCrumb;

    /// <summary>
    /// Two entries per team in team order, players[0] then players[1]; this order drives
    /// NextCharacterID, PreviousCharacterID and RandomCharacterID.
    /// </summary>
    public List<int>        playerIDs;

    public AnimationCurve dunkPowerIncreaseCurve;
    public AnimationCurve levelingDifficultyCurve;

    /// <summary>
    /// Loaded from the saved UnlockAll key in Awake and set by SetUnlockAll.
    /// </summary>
    [HideInInspector]
    public bool unlockAll;
    public bool debugUnlockAll;

    // unlocked state
    List<int>               unlockedTeams;
    /// <summary>
    /// Unlock methods add an ID only when it is absent, and each then saves its list as a whole.
    /// </summary>
    List<int>               unlockedShoes;
    List<int>               unlockedBalls;
    List<int>               unlockedDunks;

    /// <summary>
    /// Stays -1 until Awake loads the saved value, which defaults to 1000.
    /// </summary>
    private int             selectedCharacterID = -1;

    private int             selectedBallID = -1;

    /// <summary>
    /// Maps a character ID to a shoes ID. A character with no entry wears the shoes whose ID equals
    /// its own, as ShoesOnCharacter shows.
    /// </summary>
    Dictionary<int, int>    shoesDict;

    public int SelectedCharacterID
    {
        get { return selectedCharacterID; }
        // Every assignment is saved at once, so the selection survives a restart.
        set
        {
            PlayerPrefsx.SetInt( "SelectedCharacter", value );
            selectedCharacterID = value;
        }
    }

    public int SelectedBallID
    {
        get
        {
            return selectedBallID;
        }
        set
        {
            PlayerPrefsx.SetInt( "SelectedBall", value );
            selectedBallID = value;
        }
    }

    void Awake()
    {
        selectedCharacterID = PlayerPrefsx.GetInt( "SelectedCharacter", 1000 );
        selectedBallID      = PlayerPrefsx.GetInt( "SelectedBall", 1000 );
        unlockAll           = PlayerPrefsx.GetInt( "UnlockAll", 0 ) == 1;
        playerPrefabDict    = new Dictionary<int, Player>();

        // Builds the lookup once so PlayerPrefab can find a prefab by key instead of scanning the
        // array.
        foreach ( Player player in playerPrefabs )
        {
            playerPrefabDict[player.id] = player;
        }

        // dictionary for shoes on a per character basis
        shoesDict   = new Dictionary<int, int>();
        string shoesString = PlayerPrefs.GetString("ShoesDict");
        // Reads back the string that SetCharacterShoes writes, so each character's chosen shoes
        // persist.
        shoesDict   = DictionaryToString.ParseAsIntInt( shoesString );

        // player ids
        playerIDs   = new List<int>();
        // With teams (1000,1001) and (1002,1003), playerIDs becomes [1000,1001,1002,1003].
        foreach ( Team team in teams )
        {
            // A duplicate is only logged and still added, so the list can hold an ID twice; the
            // Next and Previous lookups match its first place.
            if ( playerIDs.Contains( team.players[0] ) || playerIDs.Contains( team.players[1] ) )
            {
                Debug.Log( "Duplicate player on team: " + team.id );
            }
            playerIDs.Add( team.players[0] );
            playerIDs.Add( team.players[1] );
        }

        // The defaults added below exist only in memory until an Unlock call rewrites that list's
        // saved array.
        unlockedTeams   = new List<int>( PlayerPrefsx.GetIntArray( "UnlockedTeams" ) );
        unlockedShoes   = new List<int>( PlayerPrefsx.GetIntArray( "UnlockedShoes" ) );
        unlockedBalls   = new List<int>( PlayerPrefsx.GetIntArray( "UnlockedBalls" ) );
        unlockedDunks   = new List<int>( PlayerPrefsx.GetIntArray( "UnlockedDunks" ) );

        // make sure default player is unlocked
        if ( !unlockedTeams.Contains( 1000 ) )
        {
            unlockedTeams.Add( 1000 );
        }

        // make sure default shoes are unlocked
        if ( !unlockedShoes.Contains( 1000 ) )
        {
            unlockedShoes.Add( 1000 );
        }
        if ( !unlockedShoes.Contains( 1001 ) )
        {
            unlockedShoes.Add( 1001 );
        }

        // and default ball
        if ( !unlockedBalls.Contains( 1000 ) )
        {
            unlockedBalls.Add( 1000 );
        }

        // and default dunk
        if ( !unlockedDunks.Contains( 1000 ) )
        {
            unlockedDunks.Add( 1000 );
        }
    }

    // create instance of player
    public Player InstantiatePlayer()
    {
        // Builds the character last stored through SelectedCharacterID.
        return InstantiatePlayer( SingletonScript<CharacterManager>.i.SelectedCharacterID );
    }

    /// <summary>
    /// An unknown ID logs and falls back to prefab 1000; if 1000 is missing as well, the dictionary
    /// indexer throws.
    /// </summary>
    private Player PlayerPrefab( int id )
    {
        if ( playerPrefabDict.ContainsKey(id) )
        {
            return playerPrefabDict[id];
        }

        Debug.Log( "Player Prefab List doesn't include: Player " + id );
        return playerPrefabDict[1000]; // if, for some reason, we don't have this character, just return the default character
    }

    /// <summary>
    /// The prefab is cloned first, then the shoes from the saved per-character map are applied to
    /// the clone's renderer.
    /// </summary>
    public Player InstantiatePlayer( int id )
    {
        Player playerPrefab = PlayerPrefab( id );
        Player player       = (Player) Instantiate( playerPrefab );

        // shoes on character
        Shoes shoes         = ShoesOnCharacter( player.id );
        GetShoesTexture( player, player.mainRenderer.material.mainTexture as Texture2D, shoes.id );

        return player;
    }

    /// <summary>
    /// Takes the shoes ID directly and skips the saved per-character map.
    /// </summary>
    public Player InstantiatePlayer(int id, int shoes)
    {
        Player playerPrefab = PlayerPrefab( id );
        Player player = (Player)Instantiate( playerPrefab );

        // shoes on character
        GetShoesTexture( player, player.mainRenderer.material.mainTexture as Texture2D, shoes );

        return player;
    }

    public void GetShoesTexture( Player player, Texture2D baseTex, int shoesID )
    {
        // Loads the texture at Resources path Shoes/<id>, e.g. Shoes/1001; when no such asset
        // exists, null is passed on to the player.
        Texture2D shoesTex  = Resources.Load( string.Format( "Shoes/{0}", shoesID ), typeof(Texture2D) ) as Texture2D;
        player.SetShoesTexture( shoesTex );
    }

    /// <summary>
    /// Excludes the given character and its teammate. With the example teams, avoiding 1000 removes
    /// 1000 and 1001 and leaves [1002,1003]. An ID on no team gives teammate -1, so only that ID is
    /// removed.
    /// </summary>
    public int RandomCharacterID( int avoidCharacterID )
    {
        // create a temp list of possible choices
        List<int>   tempList = new List<int>(this.playerIDs);

        int         teammateNum = OtherCharForID( avoidCharacterID );

        tempList.RemoveAll( a => a == avoidCharacterID || a == teammateNum );

        int         rand    = UnityEngine.Random.Range( 0, tempList.Count );

        return tempList[rand];
    }

    /// <summary>
    /// Returns the ID after the first match and wraps around. With [1000,1001,1002,1003], 1001
    /// gives 1002, while 1003 or an unknown ID gives 1000.
    /// </summary>
    public int NextCharacterID( int id )
    {
        for ( int i = 0; i < playerIDs.Count; i++ )
        {
            int nextID = playerIDs[i];
            if ( nextID == id && i != playerIDs.Count - 1 )
            {
                return playerIDs[i+1];
            }
        }
        return playerIDs[0];
    }

    /// <summary>
    /// Mirror of NextCharacterID: 1000 or an unknown ID gives 1003, and 1002 gives 1001.
    /// </summary>
    public int PreviousCharacterID( int id )
    {
        for ( int i = 0; i < playerIDs.Count; i++ )
        {
            int previousID = playerIDs[i];
            if ( previousID == id && i != 0 )
            {
                return playerIDs[i-1];
            }
        }
        return playerIDs[playerIDs.Count-1];
    }

    /// <summary>
    /// Returns players[0] of the first team listing the ID, so both 1000 and 1001 give 1000; -1
    /// when no team matches.
    /// </summary>
    public int MainCharForID( int id )
    {
        foreach ( Team team in teams )
        {
            if ( team.players[0] == id || team.players[1] == id )
            {
                return team.players[0];
            }
        }
        Debug.Log( "Didn't find main char for id: " + id );
        return -1;
    }

    /// <summary>
    /// Returns the other member of the ID's team, so 1000 gives 1001 and 1001 gives 1000; -1 when
    /// no team matches.
    /// </summary>
    public int OtherCharForID( int id )
    {
        foreach ( Team team in teams )
        {
            if ( team.players[0] == id )
            {
                return team.players[1];
            }
            else if ( team.players[1] == id )
            {
                return team.players[0];
            }

        }
        Debug.Log( "Didn't find other char for id: " + id );
        return -1;
    }

    public Team TeamForCharID( int id )
    {
        foreach ( Team team in teams )
        {
            if ( team.players[0] == id || team.players[1] == id )
            {
                return team;
            }
        }

        Debug.Log( "Couldn't find team for char id: " + id );
        return null;
    }

    // unlocking
    public bool PlayerUnlocked( int id )
    {
        // A character counts as unlocked when any unlocked team lists it; each team ID is resolved
        // through TeamForID.
        foreach ( int i in unlockedTeams )
        {
            Team team   = TeamForID( i );
            if ( team.players[0] == id || team.players[1] == id )
            {
                return true;
            }
        }

        return false;
    }

    public bool TeamUnlocked( int id )
    {
        return unlockedTeams.Contains( id );
    }

    /// <summary>
    /// Also unlocks the shoes whose IDs equal the team's two character IDs; each UnlockShoes call
    /// saves the shoes list before the team list is saved.
    /// </summary>
    public void UnlockTeam( int id )
    {
        if ( !unlockedTeams.Contains( id ) )
        {
            unlockedTeams.Add( id );
        }

        Team team   = TeamForID( id );

        UnlockShoes( team.players[0] );
        UnlockShoes( team.players[1] );

        PlayerPrefsx.SetIntArray( "UnlockedTeams", unlockedTeams.ToArray() );
    }

    public Team TeamForID( int id )
    {
        foreach ( Team team in teams )
        {
            if ( team.id == id )
            {
                return team;
            }
        }

        Debug.Log( "Couldn't find team for id: " + id );
        return null;
    }

    /// <summary>
    /// Non-rare teams are always listed, and rare teams only once unlocked; the result is ordered
    /// by displayID.
    /// </summary>
    public List<Team> VisibleTeams()
    {
        List<Team>  retVal   = new List<Team>();

        foreach ( Team team in teams )
        {
            if ( !team.rareItem || TeamUnlocked( team.id ) )
            {

                retVal.Add( team );
            }
        }

        retVal.Sort( delegate( Team a, Team b )
        {
            return a.displayID.CompareTo( b.displayID );
        } );

        return retVal;
    }

    public bool ShoesUnlocked( int id )
    {
        return unlockedShoes.Contains( id );
    }

    public void UnlockShoes( int id )
    {
        if ( !unlockedShoes.Contains( id ) )
        {
            unlockedShoes.Add( id );
        }

        PlayerPrefsx.SetIntArray( "UnlockedShoes", unlockedShoes.ToArray() );
    }

    /// <summary>
    /// An unknown ID yields a new Shoes carrying only that id, so ShoesOnCharacter and
    /// InstantiatePlayer still get an ID to load a texture for.
    /// </summary>
    public Shoes ShoesForID( int id )
    {
        foreach ( Shoes item in shoes )
        {
            if ( item.id == id )
            {
                return item;
            }
        }

        // this should never be returned
        return new Shoes() {id=id };
    }

    /// <summary>
    /// Draws from every shoe in the catalog, locked or not; Random.Range with ints excludes the
    /// upper bound.
    /// </summary>
    public int RandomShoesID()
    {
        // create a temp list of possible choices
        List<Shoes>   tempList = new List<Shoes>(this.shoes);

        int         rand    = UnityEngine.Random.Range( 0, tempList.Count );

        return tempList[rand].id;
    }

    /// <summary>
    /// For character 1001 with no map entry, this returns shoes 1001; if the map holds 1001→2000,
    /// it returns shoes 2000.
    /// </summary>
    public Shoes ShoesOnCharacter( int id )
    {
        int shoesID = id;
        if ( shoesDict.ContainsKey(id) )
        {
            shoesID = shoesDict[id];
        }

        return ShoesForID( shoesID );
    }

    /// <summary>
    /// The shoes of unlocked teams' characters come first, in team order.
    /// </summary>
    public List<Shoes> VisibleShoes()
    {
        List<Shoes>     retVal   = new List<Shoes>();

        // get shoes for unlocked players
        foreach ( Team team in teams )
        {
            if ( TeamUnlocked( team.id ) )
            {
                // The shoes of unlocked players come first and are not sorted; the loop below
                // skips the ones already listed here.
                retVal.Add( ShoesForID( team.players[0] ) );
                retVal.Add( ShoesForID( team.players[1] ) );
            }
        }

        // get rare items
        List<Shoes>     rareItems   = new List<Shoes>();
        foreach ( Shoes spec in shoes )
        {
            rareItems.Add( spec );
        }

        rareItems.Sort( delegate( Shoes a, Shoes b )
        {
            return a.displayID.CompareTo( b.displayID );
        } );

        // Then every other shoe in displayID order is added if it is non-rare or unlocked and not
        // already listed, so no shoe appears twice.
        foreach ( Shoes spec in rareItems )
        {
            if ( ( !spec.rareItem || ShoesUnlocked( spec.id ) ) && !retVal.Contains( spec ) )
            {
                retVal.Add( spec );
            }
        }

        return retVal;
    }

    /// <summary>
    /// The whole map is serialized and saved again on every call.
    /// </summary>
    public void SetCharacterShoes( int charID, int shoesID )
    {
        shoesDict[charID] = shoesID;
        PlayerPrefs.SetString( "ShoesDict", DictionaryToString.ToString( shoesDict ) );
    }

    public bool BallUnlocked( int id )
    {
        return unlockedBalls.Contains( id );
    }

    public void UnlockBall( int id )
    {
        if ( !unlockedBalls.Contains( id ) )
        {
            unlockedBalls.Add( id );
        }

        PlayerPrefsx.SetIntArray( "UnlockedBalls", unlockedBalls.ToArray() );
    }

    public BallItem BallForID( int id )
    {
        foreach ( BallItem item in balls )
        {
            if ( item.id == id )
            {
                return item;
            }
        }

        Debug.Log( "Couldn't find balls for id: " + id );
        return null;
    }

    /// <summary>
    /// Same filtering and displayID sort as VisibleTeams, applied to balls.
    /// </summary>
    public List<BallItem> VisibleBalls()
    {
        List<BallItem>     retVal   = new List<BallItem>();

        foreach ( BallItem item in balls )
        {
            if ( !item.rareItem || BallUnlocked( item.id ) )
            {
                retVal.Add( item );
            }
        }

        retVal.Sort( delegate( BallItem a, BallItem b )
        {
            return a.displayID.CompareTo( b.displayID );
        } );


        return retVal;
    }

    /// <summary>
    /// Picks uniformly among unlocked balls, which always include the default 1000 added in Awake.
    /// </summary>
    public int RandomUnlockedBall()
    {
        int         rand    = UnityEngine.Random.Range( 0, unlockedBalls.Count );

        return unlockedBalls[rand];
    }

    public bool DunkUnlocked( int id )
    {
        return unlockedDunks.Contains( id );
    }

    public void UnlockDunk( int id )
    {
        if ( !unlockedDunks.Contains( id ) )
        {
            unlockedDunks.Add( id );
        }

        PlayerPrefsx.SetIntArray( "UnlockedDunks", unlockedDunks.ToArray() );
    }

    public Dunk DunkForID( int id )
    {
        foreach ( Dunk item in dunks )
        {
            if ( item.id == id )
            {
                return item;
            }
        }

        Debug.Log( "Couldn't find dunks for id: " + id );
        return null;
    }

    /// <summary>
    /// Same filtering and displayID sort as VisibleTeams, applied to dunks.
    /// </summary>
    public List<Dunk> VisibleDunks()
    {
        List<Dunk>     retVal   = new List<Dunk>();

        foreach ( Dunk item in dunks )
        {
            if ( !item.rareItem || DunkUnlocked( item.id ) )
            {
                retVal.Add( item );
            }
        }

        retVal.Sort( delegate( Dunk a, Dunk b )
        {
            return a.displayID.CompareTo( b.displayID );
        } );


        return retVal;
    }

    /// <summary>
    /// Picks uniformly among unlocked dunks, which always include the default 1000 added in Awake.
    /// </summary>
    public int RandomUnlockedDunk()
    {
        int         rand    = UnityEngine.Random.Range( 0, unlockedDunks.Count );

        return unlockedDunks[rand];
    }

    /// <summary>
    /// Draws from the full dunk catalog, ignoring unlock state.
    /// </summary>
    public int RandomDunk()
    {
        int         rand    = UnityEngine.Random.Range( 0, dunks.Length );

        return dunks[rand].id;
    }

    /// <summary>
    /// Returns one reward picked uniformly from a weighted list. While a tutorial is active, it
    /// returns one of three fixed shoe rewards instead.
    /// </summary>
    public PossibleReward PossibleReward( bool multiplayerGame )
    {
        // set up a list of possible rewards
        List<PossibleReward>    rewards = new List<PossibleReward>();

        if ( FindObjectOfType( typeof( TutorialManager ) ) != null && TutorialManager.i.IsActive )
        {
            rewards.Add( new PossibleReward( ScratchRewardType.Shoes, 2000 ) );
            rewards.Add( new PossibleReward( ScratchRewardType.Shoes, 2001 ) );
            rewards.Add( new PossibleReward( ScratchRewardType.Shoes, 2002 ) );
            return rewards[UnityEngine.Random.Range( 0, rewards.Count ) ];
        }

        // add locked dunks first
        foreach ( Dunk dunk in dunks )
        {
            // Each locked dunk, shoe, team and eligible ball adds one entry, so every locked item
            // has equal odds.
            if ( !DunkUnlocked( dunk.id ) )
            {
                rewards.Add( new PossibleReward( ScratchRewardType.Dunk, dunk.id ) );
            }
        }
        foreach ( Shoes shoes in shoes )
        {
            if ( !ShoesUnlocked( shoes.id ) )
            {
                rewards.Add( new PossibleReward( ScratchRewardType.Shoes, shoes.id ) );
            }
        }
        foreach ( Team team in teams )
        {
            if ( !TeamUnlocked( team.id ) )
            {
                rewards.Add( new PossibleReward( ScratchRewardType.Team, team.id ) );
            }
        }
        foreach ( BallItem ball in balls )
        {
            if ( !BallUnlocked( ball.id ) )
            {
                if ( ball.id != 1016 && ball.id != 1017 ) // we don't want the check-in special ball and the beach ball
                {
                    rewards.Add( new PossibleReward( ScratchRewardType.Ball, ball.id ) );
                }
            }
        }

        // add currency after
        int[]   coinAmounts     = new int[]{100,250,1000};
        // Coin entries scale with the locked item count. For 6 locked items in single player, that
        // adds 6×100, 3×250 and 1×1000 (6/4=1), 16 entries in all. In multiplayer n becomes 12,
        // adding 12×50, 6×100 and 3×250, 27 in all.
        int     n               = rewards.Count;
        if ( multiplayerGame )
        {
            n *= 2; // 2x as many coins in multiplayer because we want to use this to get player 2's coins unlocked
            coinAmounts[0]  = 50;
            coinAmounts[1]  = 100;
            coinAmounts[2]  = 250;
        }

        // always want a decent amount of currency
        if ( n == 0 )
        {
            // we should never get here
            n   = 10;
        }

        for ( int i = 0; i < n; i++ )
        {
            rewards.Add( new PossibleReward( ScratchRewardType.Coins, coinAmounts[0] ) );
        }

        for ( int i = 0; i < n/2; i++ )
        {
            rewards.Add( new PossibleReward( ScratchRewardType.Coins, coinAmounts[1] ) );
        }

        for ( int i = 0; i < n/4; i++ )
        {
            rewards.Add( new PossibleReward( ScratchRewardType.Coins, coinAmounts[2] ) );
        }

        // Because the pick is uniform, the share of coin entries sets the odds: in the
        // single-player example, 10 of the 16 entries are coins.
        return rewards[UnityEngine.Random.Range(0,rewards.Count) ];
    }

    /// <summary>
    /// Sets the flag and saves it, so Awake restores it on the next launch.
    /// </summary>
    public void SetUnlockAll()
    {
        unlockAll = true;
        PlayerPrefsx.SetInt( "UnlockAll", 1 );
    }
}
