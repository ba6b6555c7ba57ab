/*
 * Displays a generic unlock panel. It shows the formatted cost and the unlock button once the
 * player's current level reaches the given level. Otherwise it shows the required level and hides
 * the button.
 */
using UnityEngine;

public class UnlockScreen : UIScreen
{
	static UnlockScreen s_Instance = null;	
	public static UnlockScreen i
	{
		get
		{
			if(s_Instance==null)
			{
				s_Instance = FindObjectOfType(typeof(UnlockScreen)) as UnlockScreen;
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one UnlockScreen in the scene.");
				}
			}
			return s_Instance;
		}
	}

	void OnDisable()
	{
		s_Instance = null;
	}

	void OnEnable()
	{
		s_Instance = this;
	}

	public UIButton unlockButton;

	public Transform costTransform;
	public Transform requiresTransform;

	public CCText costText;
	public CCText requiresText;

	/// <summary>
	/// The "n0" format adds group separators and drops decimals. With current level 3 and level 4,
	/// the panel shows "Level 4" and hides the button.
	/// </summary>
	public void Show(int cost, int level)
	{
		if ( SingletonScript<LevelingScreen>.i.CurrentLevel >= level)
		{
			Utilityx.SetVisibility(costTransform,true);
			Utilityx.SetVisibility(requiresTransform,false);
			
			costText.Text = cost.ToString("n0");
					
			unlockButton.Show();
		}
		else
		{
			Utilityx.SetVisibility(costTransform,false);
			Utilityx.SetVisibility(requiresTransform,true);

			requiresText.Text = "Level "+level.ToString();

			unlockButton.Hide();
		}
	}
}
