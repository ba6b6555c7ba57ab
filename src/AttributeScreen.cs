/*
 * Shows the customizing player's name and five attribute rows of star icons, with base ability in
 * normal stars and boosts from the chosen shoes and ball in blue. Awake collects each row's stars
 * in name order, and UpdateStars repaints them. An info button toggles between the full list and a
 * compact layout, and the starting choice is read from PlayerPrefs. A static accessor finds the
 * single instance, and OnEnable and OnDisable keep it current.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Attribute Screen (formally Profile Screen)
/// </summary>
public class AttributeScreen : UIScreen
{
    public Material starMaterial;
    public Material halfStarMaterial;
    public Material noStarMaterial;
    public Material blueStarMat;
    public Material blueHalfStarMat;
    public Material completedBlueStarMat;
    public Material greenStarMat;
    public Material greenHalfStarMat;
    
    public Transform[] attributeTransforms;
    
    public CCText nameText;
    
    private Dictionary<int, List<Transform>> starsDict;
    
    private bool showingAttributes = true;
    
    private static AttributeScreen s_Instance = null;
    public static AttributeScreen i
    {
        get
        {
            // Falls back to a scene search when no enabled instance has registered itself.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(AttributeScreen)) as AttributeScreen;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one AttributeScreen in the scene.");
            }
            return s_Instance;
        }
    }

    public bool ShowingAttributes
    {
        get
        {
            return showingAttributes;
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

    void Awake()
    {
        // Defaults to showing the attributes when no preference has been stored.
        showingAttributes = PlayerPrefs.GetInt("ShowingAttributes", 1) == 1;
        
        starsDict = new Dictionary<int, List<Transform>>();
        // Rows 0 to 4 are read, so attributeTransforms needs at least five entries, and sorting by
        // name fixes which star comes first, second and so on.
        for (int i = 0; i < 5; i++)
        {
            List<Transform> starsList = new List<Transform>(Utilityx.FindTransformsContaining(attributeTransforms[i], "Star"));
            starsList.Sort(delegate(Transform x, Transform y) { return x.name.CompareTo(y.name); });
            starsDict[i] = starsList;
        }
    }
	
	public override void Show()
	{
        if (visible) return;
        
        base.Show();
        
        for (int i = 0; i < 5; i++)
        {
            Utilityx.SetVisibility(attributeTransforms[i], showingAttributes);
        }
        
        if (showingAttributes)
        {
            // full screen
            transform.localPosition = new Vector3(transform.localPosition.x, 0.75f, transform.localPosition.z);
        }
        else
        {
            // half screen
            transform.localPosition = new Vector3(transform.localPosition.x, 0.1f, transform.localPosition.z);
        }
	}
	
	public override void Hide()
	{
	    base.Hide();
	}
	
	public BallItem CurrentBall()
	{
        // A basketball being customized in the store takes precedence over the selected ball.
        if (SingletonScript<StoreManager>.i.CustomizeBasketball != null)
        {
            return SingletonScript<CharacterManager>.i.BallForID(SingletonScript<StoreManager>.i.CustomizeBasketball.id);
        }
        
        return SingletonScript<CharacterManager>.i.BallForID(SingletonScript<CharacterManager>.i.SelectedBallID);
	}
	
	public void UpdateStars()
	{
	    Player player = SingletonScript<StoreManager>.i.CustomizePlayer;
	    
        float[] statValues = new float[] {
            player.shooting2PtAbility, player.shooting3PtAbility, player.dunkAbility, player.stealAbility, player.speedAbility };

        // Shoes only boost rows 2 to 4 and the ball only rows 0 and 1, and the other slots stay
        // zero.
        float[] shoesStatValues = new float[5];
        float[] ballStatValues = new float[5];
        
        Shoes shoes = SingletonScript<CharacterManager>.i.ShoesForID(SingletonScript<StoreManager>.i.CustomizeShoes);
        if (shoes != null)
        {
            shoesStatValues[2] = shoes.dunkAbility;
            shoesStatValues[3] = shoes.stealAbility;
            shoesStatValues[4] = shoes.speedAbility;
        }
        
        BallItem ball = CurrentBall();
        if (ball != null)
        {
            ballStatValues[0] = ball.shooting2PtAbility;
            ballStatValues[1] = ball.shooting3PtAbility;
        }

        nameText.Text = player.playerName;

        for (int i = 0; i < statValues.Length; i++)
        {
            List<Transform> stars = starsDict[i];
            
            // Ratings become half-star steps: a stat is scaled by 10, rounded half away from zero
            // and halved, so 0.64 gives 3 stars, 0.65 gives 3.5 and 1.0 gives 5.
            float value = (float)Math.Round(statValues[i] * 10.0, MidpointRounding.AwayFromZero) * 0.5f;
            float valueWithShoes = value + (float)Math.Round(shoesStatValues[i] * 10.0, MidpointRounding.AwayFromZero) * 0.5f;
            float valueWithShoesAndBall = valueWithShoes + (float)Math.Round(ballStatValues[i] * 10.0, MidpointRounding.AwayFromZero) * 0.5f;
            
            // For a base of 2.5 and a boosted total of 4.0, stars 1 and 2 are full, star 3 is half
            // base and half boost, star 4 is all boost and star 5 is empty.
            float index = 1.0f;
            foreach (Transform star in stars)
            {
                if (value >= index)
                {
                    star.renderer.material = starMaterial;
                }
                // the rest of these handle stat boosts
                else if (valueWithShoesAndBall >= index)
                {
                    // Values are multiples of 0.5, so this holds only when the base already fills
                    // half of this star and the boost fills the rest.
                    if (index - value <= 0.5f)
                    {
                        star.renderer.material = completedBlueStarMat;
                    }
                    else
                    {
                        star.renderer.material = blueStarMat;
                    }
                }
                else if (valueWithShoesAndBall >= index - 0.5f)
                {
                    // A half star is normal when the base reaches it and blue when only the boost
                    // does.
                    if (value >= index - 0.5f)
                    {
                        star.renderer.material = halfStarMaterial;
                    }
                    else
                    {
                        star.renderer.material = blueHalfStarMat;
                    }
                }
                else
                {
                    star.renderer.material = noStarMaterial;
                }
                
                index++;
            }
        }
	}
	
	private void InfoPressed(UIButton button)
	{
	    SingletonScript<UIManager>.i.storeShowInfo.Play();
        
        showingAttributes = !showingAttributes;
        
        // Applies the same row visibility and position as Show, so both layouts match whichever
        // path sets them.
        for (int i = 0; i < 5; i++)
        {
            Utilityx.SetVisibility(attributeTransforms[i], showingAttributes);
        }
        
        if (showingAttributes)
        {
            // full screen
            transform.localPosition = new Vector3(transform.localPosition.x, 0.75f, transform.localPosition.z);
        }
        else
        {
            // half screen
            transform.localPosition = new Vector3(transform.localPosition.x, 0.1f, transform.localPosition.z);
        }
	}
}
