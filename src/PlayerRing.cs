using UnityEngine;

public class PlayerRing : MonoBehaviour
{
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // With no GameManager in the scene, or a GameManager whose game type is not Arcade, the
        // ring is removed.
        if (FindObjectOfType(typeof(GameManager)) == null)
        {
            Destroy(gameObject);
        }
        else if (SingletonScript<GameManager>.i.GameType != GameType.Arcade)
        {
            Destroy(gameObject);
        }
    }

    void LateUpdate()
    {
        // Height is pinned every frame after movement: -8 × 0.69375 = -5.55.
        transform.position = new Vector3(transform.position.x, -8f * 0.69375f, transform.position.z);
    }
}
