/*
 * Records the hotspots a shot counted for and turns them into a point value. AddList looks up
 * hotspot IDs through the manager of whichever game mode is active, and PointWorth scores the hits
 * that are not powerups. Score and Miss pass the shot's outcome to every recorded hotspot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootoutBall : MonoBehaviour {
	private Ball ball;
	public List<Hotspot> hotspots = new List<Hotspot>();
	public void AddList(List<int> hotspotNums) {
		hotspots.Clear();
		foreach (int spot in hotspotNums) {
			Hotspot hot = null;
			if (SingletonScript<GameManager>.i.HotspotsGame)
				hot = SingletonScript<HotspotsGameManager>.i.HotspotForID(spot);
			else if (SingletonScript<GameManager>.i.AroundTheWorldGame)
				hot = SingletonScript<AroundTheWorldGameManager>.i.HotspotForID(spot);
			else if (SingletonScript<GameManager>.i.ShootoutGame)
				hot = SingletonScript<ShootoutGameManager>.i.HotspotForID(spot);
			// IDs the active manager cannot resolve are skipped, as is every ID when none of the
			// three modes is active.
			if (hot) {
				hotspots.Add(hot);
			}
		}
	}
	
	public void Add(Hotspot h) {
		hotspots.Add(h);
	}
	
	public void Remove(Hotspot h) {
		hotspots.Remove(h);
	}
	
	public int HotspotsHit() {
		return hotspots.Count;
	}
	
	public int HotspotsHitNoPowerups() {
		int count = 0;
		for (int i = 0; i < hotspots.Count; i++) {
			Hotspot hotspot = hotspots[i];
			if (hotspot != null && !hotspot.isPowerup)
				count++;
		}
		return count;
	}

	public void Reset() {
		hotspots.Clear();
	}
	
	/// <summary>
	/// Outside shootout mode the worth rises with non-powerup hits: 0 hits give 0, 1 gives 10, 2
	/// give 25 and 3 or more give 50. In shootout mode any hit gives 10.
	/// </summary>
	public int PointWorth() {
		int hotspotsHit = HotspotsHitNoPowerups();
		if (SingletonScript<GameManager>.i.ShootoutGame)
			return (hotspotsHit >= 1) ? 10 : 0;
		
		if (hotspotsHit == 0)
			return 0;
		if (hotspotsHit >= 3)
			return 50;
		
		if (hotspotsHit >= 2)
			return 25;

		return 10;
	}
	public int DunkPointWorth() {
		return 50;
	}
	
	public void Score() {
		foreach (Hotspot h in hotspots) {
			if (h)
				h.Score();
		}
	}
	
	public void Miss() {
		foreach (Hotspot h in hotspots) {
			if (h)
				h.Miss();
		}
	}
}
