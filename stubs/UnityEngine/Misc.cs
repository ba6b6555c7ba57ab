// Stands in for the Unity engine: small platform statics (HideFlags, ScriptableObject, SystemInfo, QualitySettings, TouchScreenKeyboard).
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	/// <summary>
	/// Every value here is fixed and each format counts as supported, unlike Unity, which reports
	/// the device the player runs on.
	/// </summary>
	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
		public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}

	public static class QualitySettings
	{
		/// <summary>
		/// The level always starts at 2 here, where Unity starts from the project's quality
		/// settings.
		/// </summary>
		static int s_Level = 2;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		/// <summary>
		/// applyExpensiveChanges is ignored and only the stored index changes, unlike Unity, which
		/// also applies that level's settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static int antiAliasing;
		public static int vSyncCount;
	}

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	/// <summary>The on-screen keyboard: there is none, so it opens already done with the text it was given.</summary>
	public sealed class TouchScreenKeyboard
	{
		public string text;
		public bool active;
		public bool done = true;
		public bool wasCanceled;
		public static bool hideInput;

		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text }; }
		/// <summary>
		/// Keyboard type and every later option are ignored in this stub, where Unity hands them to
		/// the on-screen keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) { return Open(text); }
	}
}
