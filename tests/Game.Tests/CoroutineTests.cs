/*
 * Checks that a flashing word's game object still exists after 0.4 seconds of engine time and is
 * gone by 0.6.
 */
using UnityEngine;
using Xunit;

public class CoroutineTests : EngineTestBase
{
	[Fact]
	public void FlashingWordDestroysItsObjectOnceItsFlashHasRun()
	{
		GameObject go = new GameObject("Word", typeof(FlashingWord));
		go.GetComponent<FlashingWord>().Flash("Swish", 2f, 1f, 0.5f);

		Engine.Run(0.4f);
		Assert.True(go);
		Engine.Run(0.2f);
		// A destroyed Unity object converts to false, so this checks destruction, not a null
		// reference.
		Assert.False(go);
	}
}
