/*
 * Owns every BallRack and collects them into allRacks in a fixed order: title, hotspot, tutorial,
 * practice, then around-the-world. RackNum and RackForNum use an index into that order as a rack
 * number. Show activates racks for a game type after hiding all of them. FillRacks fills the
 * active racks one at a time, 0.25 s apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallRacks : SingletonScript<BallRacks> {
	
	public BallRack titleRack;
	public BallRack hotspotRack;
	
	public BallRack tutorialRack;
	public List<BallRack> practiceRacks;
	
	public List<BallRack> aroundTheWorldRacks;
	
	/// <summary>
	/// The order set in Awake is the numbering, so changing the inspector lists shifts the numbers.
	/// </summary>
	List<BallRack> allRacks=new List<BallRack>();
	
	void Awake()
	{
		allRacks.Add(titleRack);
		allRacks.Add(hotspotRack);
		allRacks.Add(tutorialRack);
		
		foreach(BallRack b in practiceRacks)
		{
			allRacks.Add(b);
		}
		
		foreach(BallRack b in aroundTheWorldRacks)
		{
			allRacks.Add(b);
		}
		
		HideAll();
	}
	
	public void ShowTitle()
	{
		// Clears the contents before hiding, so the title rack shows empty.
		ClearAll();
		HideAll();
		titleRack.gameObject.SetActive(true);
	}
	
	public void Show(GameType gt)
	{
		HideAll();
		
		if(gt==GameType.Hotspots || gt==GameType.HotspotsMP)
		{
			hotspotRack.gameObject.SetActive(true);
		}
		else if(gt==GameType.AroundTheWorldMP)
		{
			// No racks for this type; types not listed here also leave every rack hidden.
			return;
		}
		else if(gt==GameType.Practice)
		{
			foreach(BallRack r in practiceRacks)
			{
				r.gameObject.SetActive(true);
			}
		}
		else if(gt==GameType.Tutorial)
		{
			tutorialRack.gameObject.SetActive(true);
		}
	}
	
	public void HideAll()
	{
		titleRack.gameObject.SetActive(false);
		hotspotRack.gameObject.SetActive(false);
		tutorialRack.gameObject.SetActive(false);
		
		foreach(BallRack r in practiceRacks)
		{
			r.gameObject.SetActive(false);
		}
		
		foreach(BallRack r in aroundTheWorldRacks)
		{
			r.gameObject.SetActive(false);
		}
	}
	
	public void ClearAll()
	{
		Debug.Log("Clearing all racks");
		foreach(BallRack r in allRacks)
		{
			r.Clear();
		}
	}
	
	public void FillRacks(int ballCount=-1)
	{
		// ballCount is passed unchanged to each rack's Fill.
		StartCoroutine(FillRacksHelper(ballCount));
	}
	
	IEnumerator FillRacksHelper(int ballCount)
	{
		foreach(BallRack r in allRacks)
		{
			// Only active racks fill, so Show must run first. With three practice racks, the first
			// fills at once and the last after 0.5 s.
			if(!r.gameObject.activeSelf) continue;

			r.Fill(ballCount);

			yield return new WaitForSeconds(0.25f);
		}
	}
	
	public int RackNum(BallRack br)
	{
		int i=0;
		foreach(BallRack r in allRacks)
		{
			if(r==br)
			{
				return i;
			}
			i++;
		}
		
		Debug.Log("didn't find ball rack");
		return -1;
	}
	
	public BallRack RackForNum(int num)
	{
		// No bounds check; passing RackNum's -1 throws.
		return allRacks[num];
	}
}
