using UnityEngine;

/// <summary>
/// A plain holder for a position and rotation.
/// </summary>
public class GlassPiece
{
    public Vector3 position;
    public Quaternion rotation;

    public GlassPiece(Vector3 p, Quaternion r)
    {
        position = p;
        rotation = r;
    }
}

public class BackgroundPlayer : MonoBehaviour
{
    Player player;

    void OnEnable()
    {
        player = GetComponent<Player>();
        
        Color color = new Color(0.35f, 0.35f, 0.35f, 1.0f);
        // The tint darkens background players. Using .material changes only this renderer's
        // instance.
        player.mainRenderer.material.color = color;
        
        // dont want this feature in menu scene
        player.enabled = false;
    }
    
	// Use this for initialization
	void Start ()
	{
	    // Start runs after OnEnable, so the tint is already applied by now.
	    player.playerAnimator.SetIdle(101);
        
        // so we can position them wherever
	    player.characterController.enabled = false;
        
        // not shown on the lowest quality levels
        if (QualitySettings.GetQualityLevel() <= 1)
        {
            // Quality levels 0 and 1 remove this player entirely.
            Destroy(gameObject);
        }
	}
}
