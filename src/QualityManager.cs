/*
 * Chooses a quality level at startup from shader level and system memory, then lowers physics
 * solver iterations when the level is 1 or below.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{
	void Awake() {
		if (SystemInfo.graphicsShaderLevel >= 30 && SystemInfo.systemMemorySize >= 2000)
		{
			QualitySettings.SetQualityLevel(3);
		}
		else if (SystemInfo.graphicsShaderLevel >= 30 && SystemInfo.systemMemorySize >= 1000)
		{
			QualitySettings.SetQualityLevel(1);
		}
		
		// With shader level 30 or more but under 1000 MB, the project's default level is kept.
		if (SystemInfo.graphicsShaderLevel < 30)
		{
			QualitySettings.SetQualityLevel(0);
		}
		
		if (QualitySettings.GetQualityLevel() <= 1)
		{
			Physics.solverIterationCount = 3;
		}
		
		Debug.Log("Using quality level: "+QualitySettings.GetQualityLevel());
	}
}
