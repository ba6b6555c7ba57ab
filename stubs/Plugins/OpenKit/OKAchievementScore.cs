// Stands in for the OpenKit plug-in: achievement progress, kept in memory when submitted.
using System;

namespace OpenKit
{
	public class OKAchievementScore
	{
		public int progress;
		public int OKAchievementID;

		public OKAchievementScore(int progress, int achievementID)
		{
			this.progress = progress;
			OKAchievementID = achievementID;
		}

		/// <summary>Keeps the highest progress for the achievement and answers success at once.</summary>
		public void submitAchievementScore(Action<bool, string> callback)
		{
			int kept;
			if (!OKManager.achievementProgress.TryGetValue(OKAchievementID, out kept) || progress > kept)
				OKManager.achievementProgress[OKAchievementID] = progress;
			if (callback != null)
				callback(true, string.Empty);
		}
	}
}
