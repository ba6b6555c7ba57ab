/*
 * A scratch reward is a type plus a number: an amount for coins, otherwise an item ID. Set stores
 * the number and builds the hidden prize's look for that type: text for coins, a texture on a
 * child quad for dunks, teams and shoes, or a shrunken spinning ball instance. Give grants it
 * through the currency or character manager. PossibleReward pairs a type and number without any
 * scene object.
 */
using System;
using UnityEngine;

public class PossibleReward
{
	public ScratchRewardType type;
	public int number;

	public PossibleReward (ScratchRewardType t, int n)
	{
		type = t;
		number = n;
	}
}

public class ScratchReward : MonoBehaviour
{
	public ScratchRewardType type;
	public int number;
	public CCText text;

	public void Set (int num)
	{
		number = num;
		// Default face-up rotation; the shoe and ball cases replace it with their own pose.
		transform.localRotation = Quaternion.Euler(90,180,0);
		switch (type)
		{
			case (ScratchRewardType.Coins):
			{
				text.Text = number.ToString();
				break;
			}
			case (ScratchRewardType.Dunk):
			{
				Dunk dunk = SingletonScript<CharacterManager>.i.DunkForID(number);
				// An unknown ID returns early, leaving the number stored but the prize image
				// unchanged.
				if (dunk == null)
					return;
				Texture2D dunkImage = dunk.dunkMat.mainTexture as Texture2D;
				GameObject quad = transform.Find("Quad").gameObject;
				quad.renderer.material.mainTexture = dunkImage;
				break;
			}
			case (ScratchRewardType.Team):
			{
				Team team = SingletonScript<CharacterManager>.i.TeamForID(number);
				if (team == null)
					return;
				Texture2D teamImage = team.logoTex;
				GameObject quad = transform.Find("Quad").gameObject;
				quad.renderer.material.mainTexture = teamImage;
				quad.renderer.material.SetFloat("_Saturation", 1f);
				break;
			}
			case (ScratchRewardType.Shoes):
			{
				// Shoe textures are loaded by ID from the resource path "Shoes/<number>".
				Texture2D shoeImage = Resources.Load("Shoes/" + number, typeof(Texture2D)) as Texture2D;
				transform.localPosition = new Vector3(-0.1f, 0.45f, -0.8f);
				transform.localRotation = Quaternion.Euler(101, 180, 0);
				GameObject quad = transform.Find("shoes/Object").gameObject;
				GameObject quad1 = transform.Find("shoes/Object1").gameObject;
				quad.renderer.material.mainTexture = shoeImage;
				// Both shoe halves share one material so the texture shows on each.
				quad1.renderer.material = quad.renderer.material;

				gameObject.AddComponent<SwayRotation>();
				break;
			}
			case (ScratchRewardType.Ball):
			{
				// If no ball exists for the ID, nothing is parented or spun.
				Ball ball = SingletonScript<BallManager>.i.InstantiateBall(number);
				if (ball == null)
					return;
				transform.localPosition = new Vector3(0f, 0f, -0.6f);
				transform.localRotation = Quaternion.Euler(180,180,180);
				ball.transform.parent = transform;
				ball.transform.localPosition = Vector3.zero;
				// Shrinks the ball to a quarter of its own scale to fit the card.
				ball.transform.localScale = ball.transform.localScale * 0.25f;
				AbsoluteSpinner spinner = gameObject.AddComponent<AbsoluteSpinner>();
				spinner.spinAxis = Vector3.up;
				spinner.speed = 20;
				ball.PutOnRack();
				ball.transform.localRotation = Quaternion.Euler(0,0,180);
				ball.StopTrail();
				Utilityx.SetLayer(ball.transform, 31);
				break;
			}
		}
	}

	public void Give ()
	{
		// The number is a coin amount for Coins and an unlock ID for every other type.
		switch (type)
		{
			case (ScratchRewardType.Coins):
			{
				SingletonScript<CurrencyManager>.i.Give(number);
				break;
			}
			case (ScratchRewardType.Dunk):
			{
				SingletonScript<CharacterManager>.i.UnlockDunk(number);
				break;
			}
			case (ScratchRewardType.Team):
			{
				SingletonScript<CharacterManager>.i.UnlockTeam(number);
				break;
			}
			case (ScratchRewardType.Shoes):
			{
				SingletonScript<CharacterManager>.i.UnlockShoes(number);
				break;
			}
			case (ScratchRewardType.Ball):
			{
				SingletonScript<CharacterManager>.i.UnlockBall(number);
				break;
			}
		}
	}
}
