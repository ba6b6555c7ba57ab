using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and empty PlayerPrefs in a file of its own.</summary>
public abstract class EngineTestBase : IDisposable
{
	readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected EngineTestBase()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", m_Prefs);
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		if (File.Exists(m_Prefs)) File.Delete(m_Prefs);
	}
}
