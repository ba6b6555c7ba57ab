// Stands in for the Unity engine: WWW. There is no network here, so every request is done at once with an error.
namespace UnityEngine
{
	public sealed class WWW
	{
		public WWW(string url) { this.url = url; }

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "No network: " + url; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public float progress { get { return 1f; } }
	}
}
