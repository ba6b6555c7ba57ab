using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerManager : SingletonScript<MultiplayerManager>
{

	public bool connected = false;
  public WinType winType;

  public bool MatchActive {
    get {
      return matchActive;
    }
  }

#region Events

  //win data for resolution screen

	private bool opponentConnected;//server sends true when he connects, client sends true when he connects
  private bool opponentReady;//server sends true when ready, the client then finishes the handshake with his data and sends back true.  Server then gets that and sends back true as an ack that it got the data

  private float handshakeSeed;
  private bool matchReady;
  private bool opponentMatchReady;
  public float matchStartTime;

  private bool matchActive;
  private bool rematchReady;
  private bool opponentWantsRematch;

  public bool isServer = true;

  public Player serverPlayer;
  public Player clientPlayer;

  public Player opponentPlayer;

  /// <summary>
  /// The NetowrkName of the opponent.
  /// </summary>
  public string opponentName = "Opponent_Name51";

  public string winnersName = String.Empty;

  private Queue<byte[]> packetQueue = new Queue<byte[]>();
    #region Static Events

    public static event Action playerWantsRematchEvent;
    public static event Action opponentWantsRematchEvent;
    public static event Action opponentDisconnectedEvent;

    public static event Action connectingEvent;
    public static event Action leaveEvent;

    #endregion



#endregion

#region Monobehavior

private void OnDisable() {
  GPGMultiplayerManager.onWaitingRoomCompletedEvent -= onWaitingRoomCompletedEvent;
  GPGMultiplayerManager.onJoinedRoomEvent -= onJoinedRoomEvent;
  GPGMultiplayerManager.onRoomConnectedEvent -= onRoomConnectedEvent;
  GPGMultiplayerManager.onRoomCreatedEvent -= onRoomCreatedEvent;
  GPGMultiplayerManager.onConnectedToRoomEvent -= onConnectedToRoomEvent;
  GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= onRealTimeMessageReceivedEvent;

  EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
}

private void OnEnable() {
  GPGMultiplayerManager.onWaitingRoomCompletedEvent += onWaitingRoomCompletedEvent;
  GPGMultiplayerManager.onJoinedRoomEvent += onJoinedRoomEvent;
  GPGMultiplayerManager.onRoomConnectedEvent += onRoomConnectedEvent;
  GPGMultiplayerManager.onRoomCreatedEvent += onRoomCreatedEvent;
  GPGMultiplayerManager.onConnectedToRoomEvent += onConnectedToRoomEvent;
  GPGMultiplayerManager.onRealTimeMessageReceivedEvent += onRealTimeMessageReceivedEvent;

  EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
}

  // Initialization
  private new void Awake()
  {
    connected = false;
  }

#endregion

public string Alias() {
  string result = String.Empty;
  if(PlayGameServices.getLocalPlayerInfo() != null) {
   result = PlayGameServices.getLocalPlayerInfo().name;
 } 
 return result;
}

void Reset() {
    winnersName = String.Empty;
    matchStartTime = -1f;
    opponentMatchReady = false;
    matchReady = false;
    handshakeSeed = UnityEngine.Random.Range(-500f, 1000f);
    opponentConnected = false;
    opponentReady = false;
    connected = true;
    matchActive = false;

    if (leaveEvent != null) {
      leaveEvent();
    }

    StopCoroutine("WaitForMatchConnect");
    StopCoroutine("BeginMatchHelper");
    StopCoroutine("WaitForRematch");
    packetQueue.Clear();
    NetworkTime.Reset();
    Debug.Log("reseting multiplayer");
  }

  public void ShowMatchmaker(GameType gameType)
  {
    if( !PlayGameServices.isSignedIn() )
    {
      Debug.Log( "authing" );
      PlayGameServices.authenticate();
      return;
    }

    Debug.Log( "showing matchmaker" );
    Reset();
    GPGMultiplayer.showPlayerSelector( 1, 1 );

    if( connectingEvent != null )
      connectingEvent();
    
    Analytics.TrackEvent( "Show Matchmaker" );

    PlayerPrefs.SetInt( "GameType", (int)gameType );

    if( Application.isEditor )
    {
      connected = true;

      if( FindObjectOfType( typeof( TitleManager ) ) != null )
      {
        TitleManager.i.gameObject.SendMessage( "MultiplayerGameStart", gameType );
      } 
      else if ( FindObjectOfType( typeof( GameManager ) ) != null )
      {
        GameManager.i.gameObject.SendMessage( "MultiplayerGameStart", gameType );
      }
    }
  }

  public static void ReceivePacket(byte[] packet)
  {
    if ( MultiplayerManager.i.connected == false )
      return;
    
    ByteStream dataStream = new ByteStream( packet );

    int type = 0;
    dataStream.Deserialize( ref type );//[ 0 index 1 serialize/deserialize]

    switch ( (PacketType)type )
    {
      case PacketType.DISCONNECT:
        MultiplayerManager.i.OpponentDisconnect( DisconnectReason.OpponentLeft );
        break;

      case PacketType.OPPONENT_READY:
        MultiplayerManager.i.OpponentReadyMessage( dataStream );
        break;

      case PacketType.OPPONENT_READY_ACK:
        MultiplayerManager.i.OpponentReadyAckMessage( dataStream );
        break;

      case PacketType.MATCH_START_TIME:
        MultiplayerManager.i.MatchStartTime( dataStream );
        break;

      case PacketType.TIME_REQUEST:
        NetworkTime.i.recieveTimeRequest( dataStream );
        break;
        
      case PacketType.CLOCK_SYNC:
        NetworkTime.i.clockSyncComplete();
        break;

      ///////////////////////////////////////////////////////////
      #region Game Stuffs

      case PacketType.PLAYER_UPDATE:
        MultiplayerManager.i.PlayerUpdate( dataStream );
        break;
        
      case PacketType.GRAB_BALL:
        MultiplayerManager.i.GrabBall( dataStream );
        break;

      case PacketType.SHOOT_JUMP:
        MultiplayerManager.i.ShootBall( dataStream );
        break;

      case PacketType.SHOOT_RELEASE:
        MultiplayerManager.i.ShootReleaseBall( dataStream );
        break;

      case PacketType.DUNK:
        MultiplayerManager.i.Dunk( dataStream );
        break;

      case PacketType.DUNK_RELEASE:
        MultiplayerManager.i.DunkRelease( dataStream );
        break;

      case PacketType.SCORE:
        MultiplayerManager.i.Score( dataStream );
        break;
        
      case PacketType.STUN:
        MultiplayerManager.i.Stun( dataStream );
        break;

      case PacketType.TAUNT:
        MultiplayerManager.i.Taunt( dataStream );
        break;

      case PacketType.PASS:
        MultiplayerManager.i.PassBall( dataStream );
        break;
        
        #region Shoot out Packages
      case PacketType.SHOOTING_SPOT:
        MultiplayerManager.i.ShootingSpot( dataStream );
        break;
        #endregion

        #region Hotspots Packages
      case PacketType.START_ROUND:
        MultiplayerManager.i.StartRound( dataStream );
        break;

      case PacketType.END_ROUND:
        MultiplayerManager.i.EndRound( dataStream );
        break;
        #endregion

        #region Around the world
      case PacketType.START_TURN:
        MultiplayerManager.i.StartTurn( dataStream );
        break;

      case PacketType.END_TURN:
        MultiplayerManager.i.EndTurn( dataStream );
        break;
        #endregion

      case PacketType.GAME_END:
        MultiplayerManager.i.GameEnd( dataStream );
        break;

      case PacketType.OPPONENT_WANTS_REMATCH:
        MultiplayerManager.i.OpponentWantsRematch();
        break;

      #endregion
      //////////////////////////////////////////////////////
    }
  }

#region packets
  void Update()
  {
    for( int i = 0; packetQueue.Count > 0 && i < 100; i++ ) 
    {
      byte[] packet = packetQueue.Dequeue();
      ReceivePacket( packet );
    }
  }
#endregion
  #region MatchMaking_Events

  
  private void onWaitingRoomCompletedEvent(bool success)
  {
    Debug.Log("on waiting room copmleted " + success);
  }

  private void onJoinedRoomEvent(GPGRoom room, GPGRoomUpdateStatus status)
  {
    Debug.Log( "on room joined" );
  }

  private void onConnectedToRoomEvent() 
  {
    Debug.Log( " on room connected" );
  }

  private void onRoomConnectedEvent(GPGRoom room, GPGRoomUpdateStatus status) {
    Debug.Log( "on room connected" );

    GameType gameType = (GameType)PlayerPrefs.GetInt("GameType");
    StartCoroutine( "WaitForMatchConnect", gameType );
  }

  private void onRoomCreatedEvent(GPGRoom room, GPGRoomUpdateStatus status) {
    Debug.Log( "on room created" );
  }

  /// <summary>
  /// We cannot deserialize packets here because the Game might not even be loaded yet
  /// </summary>
  /// <param name="senderParticipantId">Sender participant identifier.</param>
  /// <param name="message">Message.</param>
  private void onRealTimeMessageReceivedEvent(string senderParticipantId, byte[] message) {
    packetQueue.Enqueue(message);
  }
	#endregion

	private void alertButtonClickedEvent( string buttonName )
	{
		if( buttonName == "Okay" && ( FindObjectOfType( typeof( TitleManager ) ) != null ) )
		{
			TitleManager.i.ResetMenu();
		}
	}

  #region Match Setup

  private IEnumerator WaitForMatchConnect(GameType gt)
  {
    Debug.Log(">>>>>>>>> Setting Up Match");

    float timer = 0f;
    //wait til he is connected, at which time, the server sends it's time and then kicks off sending packets
    while( ( !opponentConnected || !opponentReady ) && timer < 15f )
    {
      if ( opponentReady == false ) {
        ByteStream packet = new ByteStream();
        packet.Serialize( (int)PacketType.OPPONENT_READY );//1 is OPPONENT_READY (ID's start at 1, because 0 will be triggered by quitting, to mean any disconnection)
        packet.Serialize( handshakeSeed );
        packet.Serialize( Alias() );
        packet.Serialize( CharacterManager.i.SelectedCharacterID );
        packet.Serialize( CharacterManager.i.ShoesOnCharacter( CharacterManager.i.SelectedCharacterID ).id );
        packet.Serialize( CharacterManager.i.SelectedBallID );

        SendPacket( packet.Bytes, true );
      } 

      Debug.Log("opponentConnected: " + opponentConnected + " opponentReady: " + opponentReady);
      timer += 0.2f;
      yield return new WaitForSeconds( 0.2f );
    }

    if ( timer >= 15f )
    {
      Debug.Log("timeout trying to connect");
      OpponentDisconnect( DisconnectReason.Timeout );
      yield break;
    }

    if( !isServer )
    {
      NetworkTime.SyncWithPeer();
      Debug.Log("Syncing time with peer");
    }

    Debug.Log("waiting on time sync");
    //wait for first time sync to complete
    while ( NetworkTime.clockSyncIsComplete == false )
    {
      yield return new WaitForSeconds( 0.25f );
    }

    Debug.Log(">>>>>>>>> Handshake complete");

    if( FindObjectOfType( typeof( TitleManager ) ) != null )
    {
      TitleManager.i.gameObject.SendMessage("MultiplayerGameStart", gt);
    } 
    else if ( FindObjectOfType( typeof( GameManager ) ) != null )
    {
      GameManager.i.gameObject.SendMessage("MultiplayerGameStart", gt);
    }

    yield return null;
  }

  public void OpponentReadyMessage(ByteStream packet)//client is receiving seed as first packet
  {
    float otherSeed = 0f;
    packet.Deserialize(ref otherSeed);

    packet.Deserialize( ref opponentName );
    packet.Deserialize( ref MultiplayerGameManager.i.opponentSelectedCharacter );
    packet.Deserialize( ref MultiplayerGameManager.i.opponentSelectedShoes );
    packet.Deserialize( ref MultiplayerGameManager.i.opponentSelectedBall );

    Debug.Log(">>>>>>>>> Received Opponent Ready!");
    opponentConnected = true;

    ByteStream response = new ByteStream();
    response.Serialize( (int)PacketType.OPPONENT_READY_ACK );//OPPONENT_READY_ACK is 2
    response.Serialize( Alias() );
    response.Serialize( CharacterManager.i.SelectedCharacterID );
    response.Serialize( CharacterManager.i.ShoesOnCharacter( CharacterManager.i.SelectedCharacterID).id );
    response.Serialize( CharacterManager.i.SelectedBallID );
    SendPacket( response.Bytes, true );

    if ( handshakeSeed > otherSeed )
    {
      isServer = true;
      Debug.Log("we're the server");
    }
    else
    {
      isServer = false;
      Debug.Log("we're not the server");
    }
  }

  public void OpponentReadyAckMessage(ByteStream packet)
  {
    opponentReady = true;
    packet.Deserialize( ref opponentName );
    packet.Deserialize( ref MultiplayerGameManager.i.opponentSelectedCharacter );
    packet.Deserialize( ref MultiplayerGameManager.i.opponentSelectedShoes );
    Debug.Log(">>>>>>>>> Got Opponent Ack Message");
  }

  public bool MatchReady()
  {
    return matchReady;
  }

  public void BeginMatch()
  {
    StartCoroutine( "BeginMatchHelper" );
  }

  private IEnumerator BeginMatchHelper()
  {
    matchReady = false;
    // The client may already hold the server's start time: its MATCH_START_TIME can arrive before this runs.
    if( isServer ) {
      matchStartTime = -1f;
    }
    opponentWantsRematch = false;

    Debug.Log(">>>>>>>>> Beginning match");

    while( (!opponentMatchReady && !Application.isEditor) )
    {
      if( isServer )
      {
        if ( matchStartTime < 0f || matchStartTime < NetworkTime.Time() )
        {
          ByteStream packet = new ByteStream();
          matchStartTime = NetworkTime.Time() + 4f;
          packet.Serialize( (int)PacketType.MATCH_START_TIME );//MATCH_START_TIME is 3
          packet.Serialize( matchStartTime );

          Debug.Log( matchStartTime + " " + NetworkTime.Time() );
          Debug.Log( "sending match start time" );

          SendPacket( packet.Bytes, true );
        }     
      }

      yield return new WaitForSeconds( 0.1f );
    }

    // Both sides begin together, at the server's start time on the shared clock.
    while( !Application.isEditor && NetworkTime.Time() < matchStartTime )
    {
      yield return null;
    }

    Debug.Log(">>>>>>>>>>>> Match Ready");
    matchReady = true;
    matchActive = true;
  }

  public void MatchStartTime(ByteStream packet)//received by both, the client needs to respond when he gets the host's MATCH_START_TIME
  {
    if( isServer )
    {
      opponentMatchReady = true;
      Debug.Log(">>>>>>>>> Opponent (client) ready to begin match " + matchStartTime );
    }
    else
    {
      packet.Deserialize( ref matchStartTime );
      opponentMatchReady = true;
      Debug.Log(">>>>>>>>> Opponent (server) ready to begin match " + matchStartTime );

      ByteStream ready = new ByteStream();
      ready.Serialize( (int)PacketType.MATCH_START_TIME );
      SendPacket( ready.Bytes, true );
    }
    
  }

  #endregion
  #region UPDATES - Position, Animation, Game, and Ping

  public void PlayerUpdate(ByteStream packet) {
    float updateTime = 0f;
    int playerNum = 0;
    float velocity = 0f;
    Vector3 position = Vector3.zero;
    Quaternion rotation = Quaternion.identity;
    Vector3 movementDir = Vector3.zero;

    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum );
    packet.Deserialize( ref velocity);
    packet.Deserialize( ref position );
    packet.Deserialize( ref rotation );
    packet.Deserialize( ref movementDir );
    if( SingletonScript<CourtManager>.i.GameOn )
    {
      Player player = PlayerManager.i.PlayerForNum( playerNum );

      if (player != null && updateTime > player.LastPlayerUpdateTime) {
          player.MultiplayerStateUpdate( position, rotation, velocity );
          player.previousMovementDir = movementDir;
          player.LastPlayerUpdateTime = updateTime;
      }
    }
  }

  public void PassBall(ByteStream packet) {
    Debug.Log(">>>>>>>> Pass Ball");
    float updateTime = 0f;
    int playerNum = 0;
    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum);
    
    Player player = PlayerManager.i.PlayerForNum( playerNum );
    if( player != null)
    {
      player.Pass();
    }
  }

  public void GrabBall(ByteStream packet) {
    Debug.Log(">>>>>>>> Grab Ball");
    float updateTime = 0f;
    int playerNum = 0;
    Vector3 position = Vector3.zero;
    int rackNum = 0;

    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum);
    packet.Deserialize( ref position );
    packet.Deserialize( ref rackNum );
		
    Player player = PlayerManager.i.PlayerForNum( playerNum );
    BallRack rack = BallRacks.i.RackForNum( rackNum );
    if( player != null && rack != null)
    {
      player.transform.position = position;
      player.previousMovementDir = Vector3.zero;
      rack.GiveBall( player );
    }
  }

  public void ShootBall(ByteStream packet) {
    Debug.Log(">>>>>>>> Shoot Ball");
    float updateTime = 0f;
    int playerNum = 0;
    Vector3 position = Vector3.zero;
    Vector3 targetPos = Vector3.zero;

    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum);
    packet.Deserialize( ref position );
    packet.Deserialize( ref targetPos );

    Player player = PlayerManager.i.PlayerForNum( playerNum );
    if( player != null )
    {
      player.transform.position = position;
      player.previousMovementDir = Vector3.zero;
      if(player.HoldingBall == null) {
        Debug.Log("Other player not holding a ball!");
        Ball ball = BallManager.i.CreateBall(Vector3.up * 5f, MultiplayerGameManager.i.opponentSelectedBall);
        ball.Follow(player);
      }
      player.ShootJump(targetPos);
    }
  }

  public void ShootReleaseBall(ByteStream packet) {
    Debug.Log(">>>>>>>> Shoot Release Ball");
    float updateTime = 0;
    int playerNum = 0;
    int score = 0;
    float timeDiff = 0f;
    int numOpponentsShot = 0;
    List<int> opponentsShot = new List<int>();

    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum);
    packet.Deserialize( ref score );
    packet.Deserialize( ref timeDiff );
    packet.Deserialize( ref numOpponentsShot );

    if( !IsCountWithinPacket( packet, numOpponentsShot ) )
    {
      return;
    }

    for( int i = 0; i < numOpponentsShot; i++)
    {
      int opponentNum = 0;
      packet.Deserialize( ref opponentNum );
      opponentsShot.Add( opponentNum );
    }
    
    Player player = PlayerManager.i.PlayerForNum( playerNum );
    if( player != null && player.IsJumpShooting() )
    {
      player.ShootRelease( score == 1, timeDiff );
    }
    else
    {
      Debug.Log(" Uh oh, got shoot release event but the player isn't shooting!" );
    }
  }

  public void Dunk(ByteStream packet) {
    Debug.Log(">>>>>>>> Dunk");
    float updateTime = 0;
    int playerNum = 0;
    Vector3 position = Vector3.zero;
    int shoeID = 0;
    int characterCostumeVariant = 0;

    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum );
    packet.Deserialize( ref position );
    packet.Deserialize( ref shoeID );
    packet.Deserialize( ref characterCostumeVariant );

    Player player = PlayerManager.i.PlayerForNum( playerNum );
    if( player != null )
    {
      player.DunkPower = 1f;
    }
    if( player != null && player.CanDunk( false) )
    {
      player.transform.position = position;
      player.Dunk( shoeID );
    }
    else
    {
      Debug.Log(" Uh oh, got dunk event but player can't dunk!" );
    }
  }

  public void DunkRelease(ByteStream packet) {
    Debug.Log(">>>>>>>> Dunk Release");
    float updateTime = 0;
    int playerNum = 0;
    int score = 0;
    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum );
    packet.Deserialize( ref score );

    Player player = PlayerManager.i.PlayerForNum( playerNum );
    if( player != null && player.IsDunking() && player.HoldingBall != null )
    {
      player.HoldingBall.SetShotWillScore( score == 1 );
    }
    else
    {
      Debug.Log(" Uh oh, got shoot release event but the player isn't dunking!" );
    }
  }

  [ContextMenu("Remote Score Test")]
  void RemoteScoreTest() {
    int pointValue = 10;
    Player player = PlayerManager.i.PlayerForNum( opponentPlayer.PlayerNum );
    CourtManager.i.Score( player, null, pointValue, ShotType.Normal  );
  }

  public void Score(ByteStream packet) {
    int playerNum = 0;
    int pointValue = 0;
    int shotType = 0;

    packet.Deserialize( ref playerNum );
    packet.Deserialize( ref pointValue );
    packet.Deserialize( ref shotType );

    Player player = PlayerManager.i.PlayerForNum( playerNum ); 
    if( player != null )
    {
      CourtManager.i.Score( player, null, pointValue, (ShotType)shotType  );
    }
  }

  public void Stun(ByteStream packet) {
    Debug.Log(">>>>>>>> Stun");
    float updateTime = 0;
    int playerNum = 0;
    Vector3 position = Vector3.zero;
    Vector3 velocity = Vector3.zero;

    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum );
    packet.Deserialize( ref position );
    packet.Deserialize( ref velocity );

    Player player = PlayerManager.i.PlayerForNum( playerNum );
    if( player != null )
    {
      player.transform.position = position;
      player.Stun( velocity );
    }
  }

  public void Taunt(ByteStream packet) {
    Debug.Log(">>>>>>>> Taunt");
    float updateTime = 0;
    int playerNum = 0;
    int taunt = 0;

    packet.Deserialize( ref updateTime );
    packet.Deserialize( ref playerNum );
    packet.Deserialize( ref taunt );

    Player player = PlayerManager.i.PlayerForNum( playerNum );
    if( player != null )
    {
      player.Taunt( taunt, true);
    }
  }
  #endregion
  #region Shootout game packages
  public void ShootingSpot(ByteStream packet) {
    Debug.Log(">>>>>>>> Shooting spot");
    int spot = 0;

    packet.Deserialize( ref spot );

    ShootoutGameManager.i.ShowOpponentSpot( spot );
  }
  #endregion

  #region Hotspots game packages
  public void StartRound(ByteStream packet) {
    Debug.Log(">>>>>>>> Start Round");
    float updateTime = 0;
    List<Vector3> obstaclesList = new List<Vector3>();
    List<Vector3> hotspotsList = new List<Vector3>();
    int arrayCount = 0;
    Vector3 serializedVector = Vector3.zero;

    //deserialize lists
    packet.Deserialize( ref arrayCount );

    Debug.Log("Deserializing hotspots "+ arrayCount);

    if( !IsCountWithinPacket( packet, arrayCount ) )
    {
      return;
    }

    for( int i = 0; i < arrayCount; i++)
    {
      packet.Deserialize( ref serializedVector );
      obstaclesList.Add( serializedVector );
    }

    packet.Deserialize( ref arrayCount );

    if( !IsCountWithinPacket( packet, arrayCount ) )
    {
      return;
    }

    for( int i = 0; i < arrayCount; i++)
    {
      packet.Deserialize( ref serializedVector );
      hotspotsList.Add( serializedVector );
    }

    HotspotsGameManager.i.obstaclesList = obstaclesList;
    HotspotsGameManager.i.hotspotsList = hotspotsList;
    HotspotsGameManager.i.StartRound( false ); 
  }

  public void EndRound(ByteStream packet) {
    if(GameManager.Exists() && GameManager.i.HotspotsGame == true) {
      HotspotsGameManager.i.EndRound();
    }
  }
  #endregion

  #region Around the world package
  public void StartTurn(ByteStream packet) {
    if(GameManager.Exists() && GameManager.i.AroundTheWorldGame == true) {
      List<int> list = new List<int>();
      int arrayCount = 0;
      packet.Deserialize( ref arrayCount );
      if( !IsCountWithinPacket( packet, arrayCount ) ) {
        return;
      }
      for(int i = 0; i < arrayCount; i++) {
        int num = 0;
        packet.Deserialize( ref num );
        list.Add( num );
      }
      AroundTheWorldGameManager.i.StartTurn( list );
    }
  }

  public void EndTurn(ByteStream packet) {
    if(GameManager.Exists() && GameManager.i.AroundTheWorldGame == true) {
      AroundTheWorldGameManager.i.EndTurn();
    }
  }
  #endregion

  // A count of elements can never exceed the number of bytes the packet carries.
  private static bool IsCountWithinPacket(ByteStream packet, int count) {
    byte[] bytes = packet.Bytes;
    return count >= 0 && bytes != null && count <= bytes.Length;
  }

  public void EndMatch(EndGameType endReason, Player winner) {
    if( !matchActive )
      return;

    if(endReason == EndGameType.GameClockExpired) {
      if(winner == PlayerManager.i.MainPlayer) {
        winnersName = Alias();
      } else {
        winnersName = opponentName;
      }
      winType = winner == PlayerManager.i.MainPlayer ? WinType.Win : WinType.Lose;
    } else if(endReason == EndGameType.FinishedHotspots || endReason == EndGameType.FinishedAroundTheWorld || endReason == EndGameType.FinishedShootout) {
      winType = CourtManager.i.OurScore() > CourtManager.i.OpponentScore() ? WinType.Win : WinType.Lose;
      if(CourtManager.i.OurScore() == CourtManager.i.OpponentScore()) {
       winType = WinType.Draw;
     }
     Debug.Log("Multiplayer WinType: "+ winType);
   }

    rematchReady = false;
    matchActive = false;
  }

  #region End Game
  public void GameEnd(ByteStream packet) {
    //if the game is not active the user has either quit or gone back right after a game 
    if(matchActive == false || CourtManager.i.GameOn == false )
    {
      return;
    }
    Debug.Log(">>>>>>>> Game Ended");
    int type = 0;
    packet.Deserialize( ref type );

    if(type == (int)EndGameType.Quit) {
      type = (int)EndGameType.OpponentQuit;
    }

        GameManager.i.EndGame( (EndGameType)type, opponentPlayer );
        MultiplayerManager.i.EndMatch( (EndGameType)type, MultiplayerManager.i.opponentPlayer);
  }

  public void LeaveMatch()
  {
    Debug.Log("leaving match");
    ByteStream packet = new ByteStream();
    packet.Serialize( (int)PacketType.DISCONNECT );
    SendPacket( packet.Bytes, true );

#if UNITY_EDITOR
#elif UNITY_ANDROID
    GPGMultiplayer.leaveRoom();
#endif

    Reset();
  }
  #region Rematching

  public void Rematch()
  {
    if( rematchReady == true )
      return;

    if(playerWantsRematchEvent != null) {
      playerWantsRematchEvent();
    }

    Debug.Log(">>>>>>>>>>> Player Wants Rematch");

    Reset();
    StartCoroutine( "WaitForRematch" );
	}

  private IEnumerator WaitForRematch()
  {
    rematchReady = true;

    ByteStream packet = new ByteStream();
    packet.Serialize( (int)PacketType.OPPONENT_WANTS_REMATCH );//6 is OPPONENT_WANTS_REMATCH
    SendPacket( packet.Bytes, true );
    float timer = 0f;

    while( opponentWantsRematch == false && !Application.isEditor )
    {
      if( timer > 1f )
      {
        ByteStream packet2 = new ByteStream();
        packet2.Serialize( (int)PacketType.OPPONENT_WANTS_REMATCH );//6 is OPPONENT_WANTS_REMATCH
        SendPacket( packet2.Bytes, true );
        timer = 0f;
      }

      yield return new WaitForSeconds(0.1f);
      timer += 0.1f;
    }

    matchActive = true;
    GameManager.i.Rematch();
    opponentWantsRematch = false;
 
  }

  public bool WaitingForRematch()
  {
    return rematchReady && opponentWantsRematch == false;
  }
  #endregion
  public void OpponentWantsRematch()
  {
    opponentWantsRematch = true;
    Debug.Log(">>>>>>>>> Other player wants rematch");

    if(opponentWantsRematchEvent != null) {
      opponentWantsRematchEvent();
    }
  }
  #endregion

  private void OpponentDisconnect( DisconnectReason reason )
  {
    if( connected == false )//avoid multiple calls of this function coming in on different threads
      return;

    connected = false;

    Debug.Log("opponent disconnected");

    StopCoroutine("WaitForMatchConnect");
    StopCoroutine("BeginMatchHelper");
    StopCoroutine("WaitForRematch");

    if( matchActive && CourtManager.i.GameOn )
    {
      GameManager.i.EndGame( EndGameType.Quit, opponentPlayer );
    }

    if( FindObjectOfType( typeof( TitleManager ) ) != null )
    {
      if( reason == DisconnectReason.OpponentLeft ) {
        EtceteraAndroid.showAlert( "Opponent Left", "Your opponent has left the match", "Okay" );
      } 
      else if( reason == DisconnectReason.Timeout ) {
        EtceteraAndroid.showAlert( "Timeout", "Connection timed out", "Okay" );
      }

      TitleManager.i.ResetMenu();
    }

    if(opponentDisconnectedEvent != null) {
      opponentDisconnectedEvent();
    }
  }

  void OnApplicationQuit()
  {
    if( matchActive )
    {
      LeaveMatch();
    }
  }

  public static void SendPacket(byte[] bytes, bool reliable )
  {
      if( reliable ) {
      GPGMultiplayer.sendReliableRealtimeMessageToAll( bytes );
      } else {
      GPGMultiplayer.sendUnreliableRealtimeMessageToAll( bytes );
      }
  }
}

public class PingSorter : IComparer<Vector3>
{
  public int Compare (Vector3 x, Vector3 y)
  {
    return Mathf.RoundToInt(x.z*1000) - Mathf.RoundToInt(y.z*1000);
  }
}
