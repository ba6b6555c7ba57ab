/*
 * Pools Ball instances so balls are reused rather than created during play. Awake indexes the
 * prefabs by id. Start creates persistent containers for the pool and for trails, then builds
 * poolSize copies of the selected ball. Spawning activates an inactive pooled ball of the
 * requested id and broadcasts OnSpawned. Despawning broadcasts OnDespawned and deactivates it.
 * Queries scan the same list to find balls by team or by shooting state.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallManager : SingletonScript<BallManager> {

	public Ball[] ballPrefabs;
	public Dictionary<int, Ball> BallPrefabDict { get { return ballPrefabDict;} }
	/// <summary>
	/// Keyed by Ball.id; a later prefab with a duplicate id replaces the earlier one.
	/// </summary>
	Dictionary<int, Ball> ballPrefabDict;

	List<Ball> balls;
	/// <summary>
	/// The first pooled instance, active or not; null when the pool is empty, for example after
	/// ClearPool.
	/// </summary>
	public Ball MainBall { get { return balls.Count>0 ? balls[0] : null; } }
	public List<Ball> Balls { get { return balls;} }

	public Transform trailParentTransform;
	
	/// <summary>
	/// Set by BuildPool to the first id of its list; CurrentBallMat looks up that prefab's
	/// material.
	/// </summary>
	int currentBallID;
	
	public Material CurrentBallMat { 
		get {
			return ballPrefabDict[currentBallID].mainRenderer.sharedMaterial;
		}
	}
	
	public AudioClip[] bounceClips;
	public AudioClip[] dribbleClips;
	public AudioClip[] backboardClips;
	public AudioClip[] rimClips;
	public AudioClip[] netScoreClips;
	public AudioClip[] backboardScoreClips;
	public AudioClip changeHandsClip;
	
	GameObject ballPool;

	GameObject ballTrails;

	public int poolSize = 30;
	
	void Awake() {
		balls=new List<Ball>();
		
		ballPrefabDict=new Dictionary<int, Ball>();
		
		foreach(Ball b in ballPrefabs)
		{
			ballPrefabDict[b.id]=b;
		}
	}
	

	void Start () {
		ballPool = new GameObject("Ball Pool");
		// Both containers survive scene loads, so pooled balls and trails persist across scenes.
		DontDestroyOnLoad(ballPool);
		
		ballTrails=new GameObject("Ball Trails");
		DontDestroyOnLoad(ballTrails);
		trailParentTransform=ballTrails.transform;
		
		List<int> ids=new List<int>();
		ids.Add(CharacterManager.i.SelectedBallID);
		BuildPool(ids);
	}

	public Ball InstantiateBall(int id)
	{
		return Instantiate(ballPrefabDict[id]);
	}

	/// <summary>
	/// The list must be non-empty and every id must be in the dictionary. The pool is appended to,
	/// not reset: two ids with poolSize 30 add 60 balls.
	/// </summary>
	public void BuildPool(List<int> ballIDsList)
	{
		currentBallID=ballIDsList[0];
		
		for(int b=0; b<ballIDsList.Count; b++)
		{
			int ballID=ballIDsList[b];
			
			Ball orig=ballPrefabDict[ballID];
	
			for(int i=0; i<poolSize; i++)
			{
				Ball ball=Instantiate(orig);
				ball.transform.parent=ballPool.transform;
				// Broadcast while the ball is still active, so its components reset to the
				// despawned state before it is hidden.
				ball.BroadcastMessage("OnDespawned",SendMessageOptions.DontRequireReceiver);
				ball.gameObject.SetActive(false);
				balls.Add(ball);
			}
		}
	}
		
	public void ClearPool()
	{
		// Destroys pooled balls but keeps the Ball Pool object, so BuildPool can refill it.
		if(ballPool)
		{
			foreach(Ball b in balls)
			{
				Destroy(b.gameObject);
			}
			
			balls.Clear();
		}
	}
	
	public void DespawnBalls()
	{
		foreach(Ball b in balls)
		{
			if(!b.gameObject.activeSelf) continue;
			
			b.BroadcastMessage("OnDespawned",SendMessageOptions.DontRequireReceiver);
			
			b.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Takes the first inactive ball with a matching id. It returns null when every pooled ball of
	/// that id is active, so at most poolSize of one id per BuildPool call can be out at once.
	/// </summary>
	Ball SpawnBall(int ballID)
	{
		Ball ball=null;
		foreach(Ball b in balls)
		{
			if(!b.gameObject.activeSelf && b.id==ballID)
			{
				ball=b;
				break;
			}
		}
		
		if(ball==null)
		{
			Debug.Log("Couldn't find ball to spawn!");
			return null;
		}
		
		ball.gameObject.SetActive(true);
		ball.BroadcastMessage("OnSpawned",SendMessageOptions.DontRequireReceiver);
		
		return ball;
	}
	
	public Ball CreateBall(Vector3 position)
	{
		return CreateBall(position, CharacterManager.i.SelectedBallID);
	}
	
	public Ball CreateBall(Vector3 position, int ballID)
	{
		Ball ball=SpawnBall(ballID);
		if(ball==null)
		{
			return null;
		}
		ball.transform.position=position;
		// Reset because a reused ball would otherwise keep the rotation it had when despawned.
		ball.transform.rotation=Quaternion.identity;
		
		return ball;
	}
	
	
	public void DespawnBall(Ball b)
	{
		if(b==null || !b.gameObject.activeSelf)
		{
			return;
		}
		
		// Balls that are not in the pool are left untouched.
		if(balls.Contains(b))
		{
			b.BroadcastMessage("OnDespawned",SendMessageOptions.DontRequireReceiver);
			b.gameObject.SetActive(false);
		}
	}
	
	public Ball FirstBallForTeam(int teamNum)
	{
		// Scans inactive balls too, unlike ShootingBall.
		foreach(Ball b in balls)
		{
			if(b.Owner!=null && b.Owner.TeamNum==teamNum)
			{
				return b;
			}
		}
		
		return null;
	}
	
	public Ball ShootingBall()
	{
		foreach(Ball b in balls)
		{
			if(!b.gameObject.activeSelf) continue;
			if(b.state==Ball.State.Shooting)
			{
				return b;
			}
		}
		
		return null;
	}
	
	public void IgnoreBasketCollisions(Ball ball, Basket basket, bool ignore)
	{
		if(ball==null || basket==null)
		{
			return;
		}
		
		if(!ball.gameObject.activeSelf || !ball.TriggerCollider.enabled) return;
		
		bool hoopEnabled=ball.TriggerCollider.enabled;
		bool ballEnabled=ball.MainCollider.enabled;
		
		// Pass ignore false to restore contact between the ball and each rim collider.
		foreach(Collider c in basket.rimColliders)
		{
			if(hoopEnabled)
				Physics.IgnoreCollision(c, ball.TriggerCollider, ignore);
			
			if(ballEnabled)
				Physics.IgnoreCollision(c, ball.MainCollider, ignore);
				
		}
	}
}
