using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;

//A bunch of helper functions that are handy throughout the game
public class Utilityx : MonoBehaviour
{
	public static bool FirstLaunchOfTheDay()
	{
		int lastDate = PlayerPrefs.GetInt("LastLaunchDate", 0);
		// LastLaunchDate must be stored elsewhere in this same yyyymmdd form; this method only
		// reads it, and an unset value reads as 0.
		int currentDate = System.DateTime.Today.Year * 10000 + System.DateTime.Today.Month * 100 + System.DateTime.Today.Day;
		return currentDate != lastDate;
	}
	
	public static bool FirstLaunch()
	{
		// True until the first title launch has run (TitleManager stores a non-zero FirstLaunch).
		int firstLaunch = PlayerPrefs.GetInt("FirstLaunch", 0);
		return firstLaunch == 0;
	}
	
	/// <summary>
	/// Applies to trans and its whole subtree. Renderers are written only when their state differs.
	/// </summary>
	public static void SetVisibility(Transform trans, bool visible)
	{
		if(trans.renderer &&
		   trans.renderer.enabled != visible) {
			trans.renderer.enabled = visible;
		}
		
		foreach (Transform child in trans) {
			SetVisibility(child, visible); //and all of its children
		}
	}
	
	public static void SetLayer(Transform trans, int layer)
	{
		trans.gameObject.layer = layer;
		
		foreach (Transform child in trans) {
			SetLayer(child, layer); //and all of its children
		}
	}
	
	public static void SetColor(Transform trans, Color color)
	{
		if(trans.renderer) {
			// Reading .material gives each renderer its own material instance.
			trans.renderer.material.color = color;
		}
		
		foreach (Transform child in trans) {
			SetColor(child, color);
		}
	}
	
	public static void SetCollider(Transform trans, bool enabled)
	{
		if(trans.collider &&
		   trans.collider.enabled != enabled) {
			trans.collider.enabled = enabled;
		}
		
		foreach (Transform child in trans) {
			SetCollider(child, enabled); //and all of its children
		}
	}
	
	public static void EmitRecursively(Transform trans, bool emit)
	{
		if(trans.particleSystem) {
			if(emit) {
				trans.particleSystem.Play();
			} else {
				trans.particleSystem.Stop();
			}
		}
		foreach(Transform child in trans) {
			EmitRecursively(child, emit);
		}
	}
	
	public static T GetComponentUpwardsFrom<T>(GameObject g) where T : Component
	{
		T ret;
		Transform parent = g.transform;
		// Checks g itself first, then each ancestor up to the root, and returns null if none has
		// the component.
		do {
			ret = GetComponentFrom<T>(parent);
			if(ret != null)	break;
			parent = parent.parent;
		} while(parent != null);
		return ret;
	}
	
	public static T GetComponentFrom<T>(GameObject g) where T : Component
	{
		return (T)g.GetComponent(typeof(T));
	}
	
	public static T GetComponentFrom<T>(Component c) where T : Component
	{
		return (T)c.GetComponent(typeof(T));
	}

	public static T[] GetComponentsInChildrenFrom<T>(GameObject g) where T : Component
	{
		return ConvertObjectArray<T>(g.GetComponentsInChildren(typeof(T)));
	}

	public static T[] ConvertObjectArray<T>(UnityEngine.Object[] objects) where T : UnityEngine.Object
	{
		return Array.ConvertAll<UnityEngine.Object, T>(objects, delegate(UnityEngine.Object o) {return (T)o;});
	}
	
	public static Transform FindTransform(Transform trans, string name)
	{
		// GetComponentsInChildren includes only active objects. The first match in hierarchy order
		// wins.
		if (trans.name == name) {
			return trans;
		}
		
		Transform[] allChildren = trans.GetComponentsInChildren<Transform>();
		
		foreach (Transform child in allChildren) {
			if (child.name == name) {
				return child;
			}
		}
		return null;
	}
	
	public static Transform FindTransformContaining(Transform trans, string name)
	{
		// The match is a case-insensitive substring match, using the current culture's lowercase
		// rules.
		if (trans.name.ToLower().Contains(name.ToLower())) {
			return trans;
		}
		
		Transform[] allChildren = trans.GetComponentsInChildren<Transform>();
		
		foreach (Transform child in allChildren) {
			if (child.name.ToLower().Contains(name.ToLower())) {
				return child;
			}
		}
		return null;
	}
	
	public static Transform[] FindTransformsContaining(Transform trans, string name)
	{
		List<Transform> foundTransforms = new List<Transform>();
		
		if (trans.name.ToLower().Contains(name.ToLower())) {
			foundTransforms.Add (trans);
		}
		
		Transform[] allChildren = trans.GetComponentsInChildren<Transform>();
		
		foreach (Transform child in allChildren) {
			if (child.name.ToLower().Contains(name.ToLower())) {
				foundTransforms.Add (child);
			}
		}
		return foundTransforms.ToArray();
	}

	public static T ReplaceComponent<T>(GameObject g) where T : Component
	{
		T oldComponent = g.GetComponent<T>();
		// Destroy takes effect at the end of the frame, so the old component still exists when the
		// new one is added.
		UnityEngine.Object.Destroy(oldComponent);
		return g.AddComponent<T>();
	}

	public static void RemoveComponent<T>(GameObject g) where T : Component
	{
		T component = g.GetComponent<T>();
		if(component) {
			UnityEngine.Object.Destroy(component);
		}
	}
	
	public static int ActiveChildCount(Transform t)
	{
		int count = 0;
		foreach(Transform child in t) {
			// Counts direct children only, not deeper descendants.
			if (child.gameObject.activeInHierarchy) {
				count++;
			}
		}
		return count;
	}


	//Time.deltaTime is scaled by timeScale, this gives the unscaled value
	//We need it when we're doing stuff during pause though
	public static float DeltaTime()
	{
		// At timeScale 0.5, a deltaTime of 0.008 gives 0.016; at timeScale 0 the engine's unscaled
		// frame time is used, as there is nothing to divide.
		return Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : Time.unscaledDeltaTime;
	}

	public static int ParseInt(string value)
	{
		// Invariant culture makes "1.5" parse the same on any device locale. Bad input throws.
		return int.Parse(value, NumberFormatInfo.InvariantInfo);
	}

	public static float ParseFloat(string value)
	{
		return float.Parse(value, NumberFormatInfo.InvariantInfo);
	}
	public static string Truncate(string value, int maxLength)
	{
		// ("abcdef", 3) gives "abc".
		return value.Length <= maxLength ? value : value.Substring(0, maxLength);
	}
}
