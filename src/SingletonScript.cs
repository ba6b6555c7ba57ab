using UnityEngine;

/// <summary>
/// Base of the game's managers: gives each subclass a static <c>i</c> that finds the one active
/// instance in the scene, the same way the hand-written singletons (PostGameScreen, EndGameScreen) do.
/// </summary>
/// <remarks>
/// Subclasses declare their own Awake/OnEnable/OnDisable, so the lookup is lazy and lives in the
/// getter: the cached instance is dropped once its object is destroyed or deactivated.
/// </remarks>
public class SingletonScript<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_Instance = null;

	/// <summary>
	/// The active instance, or null (with an error logged) when the scene holds none.
	/// </summary>
	public static T i
	{
		get
		{
			if(!Exists())
			{
				Debug.Log("Error: There needs to be exactly one " + typeof(T).Name + " in the scene.");
			}

			return s_Instance;
		}
	}

	/// <summary>
	/// True when an active instance is in the scene; logs nothing, so it guards a read of <c>i</c>.
	/// </summary>
	public static bool Exists()
	{
		// Destroyed or deactivated since it was cached: search the scene again.
		if(s_Instance == null || !s_Instance.gameObject.activeInHierarchy)
		{
			s_Instance = FindObjectOfType(typeof(T)) as T;
		}

		return s_Instance != null;
	}
}
