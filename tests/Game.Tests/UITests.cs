/*
 * Drives menus, dialogs, input controls and tweens through the Engine test host. Each test builds
 * its scene from bare GameObjects and steps or runs the loop. It feeds touches through
 * Engine.TouchDown, TouchMove and TouchUp, then checks the messages received, colours, positions
 * or scores. Buttons sit at z 10 in front of the camera made by UICamera, so their world positions
 * turn into screen points for Tap. Receiver logs the callbacks that buttons and dialogs send by
 * message name, in arrival order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Menus, dialogs, Inputx and the tweens, driven through the engine's loop and input.</summary>
public class UITests : EngineTestBase
{
	/// <summary>Records each message it gets, with its argument.</summary>
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Each entry holds the message name and its argument. Down and Up take no argument, so
		/// they log null. Tests compare the Keys for order and use Assert.Same on the Values.
		/// </summary>
		public readonly List<KeyValuePair<string, object>> Got = new List<KeyValuePair<string, object>>();
		void Tapped(UIButton b) { Got.Add(new KeyValuePair<string, object>("Tapped", b)); }
		void OnYes(Dialog d) { Got.Add(new KeyValuePair<string, object>("OnYes", d)); }
		void OnNo(Dialog d) { Got.Add(new KeyValuePair<string, object>("OnNo", d)); }
		void Down() { Got.Add(new KeyValuePair<string, object>("Down", null)); }
		void Up() { Got.Add(new KeyValuePair<string, object>("Up", null)); }
	}

	#region Helpers
	/// <summary>The camera UIButtons on layers other than 30 raycast from: found by the "UICamera" tag, looking along +z.</summary>
	static Camera UICamera()
	{
		GameObject go = new GameObject("UI Camera", typeof(Camera));
		go.tag = "UICamera";
		// Orthographic, so a point's screen position depends only on its x and y, never on the z
		// of 10 used to place things in front of it.
		go.camera.orthographic = true;
		go.camera.orthographicSize = 5f;
		return go.camera;
	}

	/// <summary>
	/// The receiver gets its own GameObject so that it can serve as a message target.
	/// </summary>
	static Receiver NewReceiver() { return new GameObject("Receiver").AddComponent<Receiver>(); }

	/// <summary>A button with a unit box collider, its look arrays empty as Unity serializes them.</summary>
	static UIButton Button(Transform parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name, typeof(BoxCollider));
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		UIButton b = go.AddComponent<UIButton>();
		b.textures = new Texture2D[0];
		b.colors = new Color[0];
		return b;
	}

	/// <summary>A finger down on the screen point of world, held a frame, then lifted.</summary>
	static void Tap(Camera cam, Vector3 world)
	{
		Vector3 p = cam.WorldToScreenPoint(world);
		Engine.TouchDown(p.x, p.y);
		Engine.Step(); Engine.Step();
		Engine.TouchUp();
		Engine.Step(); Engine.Step();
	}

	/// <summary>
	/// Registers a "Dialog" prefab whose build callback adds a Dialog and one button per name.
	/// Buttons are spaced 4 units apart along x from -2, so two buttons land at -2 and +2, both at
	/// z 10. The names must match those later passed to SetEvent.
	/// </summary>
	static Dialog DialogTemplate(params string[] buttons)
	{
		Dialog dialog = null;
		Engine.Prefab("Dialog", go => {
			dialog = go.AddComponent<Dialog>();
			for (int n = 0; n < buttons.Length; n++) Button(go.transform, buttons[n], new Vector3(-2f + 4f * n, 0f, 10f));
		});
		return dialog;
	}

	/// <summary>
	/// Gives the object a known scale, position and rotation, so tweens can be checked against them
	/// at the end.
	/// </summary>
	static Transform Thing(Vector3 scale, Vector3 position, Quaternion rotation)
	{
		Transform t = new GameObject("Thing", typeof(MeshRenderer)).transform;
		t.localScale = scale; t.localPosition = position; t.localRotation = rotation;
		return t;
	}
	/// <summary>
	/// Sets the material colour up front, so fades and tints are measured from a known value.
	/// </summary>
	static Renderer Painted(Color c)
	{
		Renderer r = new GameObject("Painted", typeof(MeshRenderer)).renderer;
		r.material.color = c;
		return r;
	}

	/// <summary>
	/// With a null parent the part stays at the scene root, as the controller-button test uses.
	/// </summary>
	static Transform Part(Transform parent, string name, params Type[] components)
	{
		Transform t = new GameObject(name, components).transform;
		t.parent = parent;
		return t;
	}

	/// <summary>
	/// The tolerance is 0.001 on the distance. Colours are compared as 4-vectors, so alpha counts
	/// too.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) { Assert.True((want - got).magnitude < 1e-3f, "expected " + want + ", got " + got); }
	static void Near(Color want, Color got) { Assert.True(((Vector4)want - (Vector4)got).magnitude < 1e-3f, "expected " + want + ", got " + got); }
	#endregion

	#region Menus and dialogs
	[Fact]
	public void AMenuShownByPathTakesTapsOnItsButtonsAndHiddenByPathStopsThem()
	{
		Camera cam = UICamera();
		Receiver r = NewReceiver();
		GameObject menus = new GameObject("Menus");
		GameObject x = new GameObject("X");
		x.transform.parent = menus.transform;
		x.AddComponent<UIScreen>();
		UIButton play = Button(x.transform, "Play", new Vector3(1f, -1f, 10f));
		play.target = r.gameObject;
		play.messageName = "Tapped";
		Engine.Step();

		// The screen has not been shown yet, so this tap must send nothing.
		Tap(cam, play.transform.position);
		Assert.Empty(r.Got);

		// Show and Hide take a path from a root object. Each is followed by 0.3 s of run time
		// before the next tap.
		UIScreen.Show("Menus/X");
		Engine.Run(0.3f);
		Tap(cam, play.transform.position);
		Assert.Single(r.Got);
		Assert.Same(play, r.Got[0].Value);

		UIScreen.Hide("Menus/X");
		Engine.Run(0.3f);
		Tap(cam, play.transform.position);
		Assert.Single(r.Got);

		// Showing the screen again must make taps count again, so the log goes from 1 entry to 2.
		UIScreen.Show("Menus/X");
		Engine.Run(0.3f);
		Tap(cam, play.transform.position);
		Assert.Equal(2, r.Got.Count);
	}

	[Fact]
	public void EachDialogButtonReachesTheHandlerSetForItWithTheDialog()
	{
		Camera cam = UICamera();
		Receiver r = NewReceiver();
		// Only the two-button template is set, and its button names match those used by SetEvent
		// below.
		new GameObject("Dialogs").AddComponent<DialogManager>().twoButtonDialog = DialogTemplate("Button 1", "Cancel Button");
		Engine.Step();

		Dialog d = DialogManager.i.ShowTwoButtonDialog("Quit?", "Leave the game?", "Yes", "No");
		d.SetEvent("Button 1", r.gameObject, "OnYes");
		d.SetEvent("Cancel Button", r.gameObject, "OnNo");
		Engine.Run(0.3f);

		Tap(cam, d.transform.Find("Cancel Button").position);
		Tap(cam, d.transform.Find("Button 1").position);
		// The taps go in the reverse of the button order, so the log order proves each name
		// reaches its own handler.
		Assert.Equal(new[] { "OnNo", "OnYes" }, r.Got.ConvertAll(g => g.Key));
		Assert.All(r.Got, g => Assert.Same(d, g.Value));
	}

	[Fact]
	public void AOneButtonDialogReachesItsHandlerAndWithoutOneItsButtonClosesIt()
	{
		Camera cam = UICamera();
		Receiver r = NewReceiver();
		new GameObject("Dialogs").AddComponent<DialogManager>().oneButtonDialog = DialogTemplate("Button 1");
		Engine.Step();

		Dialog handled = DialogManager.i.ShowOneButtonDialog("Saved", "Your game was saved.", "OK");
		handled.SetEvent("Button 1", r.gameObject, "OnYes");
		Engine.Run(0.3f);
		Tap(cam, handled.transform.Find("Button 1").position);
		Assert.Single(r.Got);
		Assert.Same(handled, r.Got[0].Value);
		// The first dialog is closed and given a step before the second one is shown.
		handled.Close();
		Engine.Step();

		Dialog plain = DialogManager.i.ShowOneButtonDialog("Hi", "Welcome.", "OK");
		// The position is read now, because the dialog no longer exists after the tap.
		Vector3 button = plain.transform.Find("Button 1").position;
		Engine.Run(0.3f);
		Tap(cam, button);
		// Unity's bool conversion is false for a destroyed object. With no handler set, the button
		// closed the dialog, and the receiver got nothing new.
		Assert.False(plain);
		Assert.Single(r.Got);
	}

	[Fact]
	public void AButtonThatSavesItsColoursGetsThemBackAfterAPressHeldSeveralFrames()
	{
		Camera cam = UICamera();
		UIButton b = Button(null, "Tinted", new Vector3(0f, 0f, 10f));
		b.gameObject.AddComponent<MeshRenderer>().material.color = Color.green;
		b.saveColors = true;
		// The colours array holds white and grey, yet after the tap the renderer must be back to
		// its earlier green.
		b.colors = new[] { Color.white, Color.grey };
		b.Show();
		Engine.Run(0.3f);
		Tap(cam, b.transform.position);
		Near(Color.green, b.renderer.material.color);
	}

	[Fact]
	public void TheGameOverScreenAddsItsBonusesToTheScoreOnce_AlsoWhenHiddenDuringTheirDisplay()
	{
		CourtManager court = new GameObject("Court").AddComponent<CourtManager>();
		BonusManager bonuses = new GameObject("Bonuses").AddComponent<BonusManager>();
		GameOverUI ui = new GameObject("Game Over").AddComponent<GameOverUI>();
		ui.headerTransform = Part(ui.transform, "Header");
		ui.backgroundTransform = Part(ui.transform, "Background");
		ui.scoreTransform = Part(ui.transform, "Score");
		ui.scoreText = Part(ui.scoreTransform, "Score Text").gameObject.AddComponent<CCText>();
		ui.bonusTransforms = new Transform[2];
		for (int n = 0; n < 2; n++)
		{
			ui.bonusTransforms[n] = Part(ui.transform, "Bonus");
			// Each bonus row gets children named Score, header and background.
			foreach (string text in new[] { "Score", "header" }) Part(ui.bonusTransforms[n], text, typeof(CCText));
			Part(ui.bonusTransforms[n], "background", typeof(MeshRenderer));
		}
		bonuses.AddBonus("Chain", 50);
		bonuses.AddBonus("Dunks", 25);
		Engine.Step();

		court.LeftScore = 100;
		ui.Show();
		Engine.Run(1.5f);	// both bonuses on screen, none flown to the score yet
		// The screen is hidden mid-display. The bonuses must still reach the score once: 100 + 50
		// + 25 = 175.
		ui.Hide();
		Engine.Run(8f);
		Assert.Equal(175, court.LeftScore);

		// The score is reset to 100 and the screen shown again. It must end at 175, not 250, and
		// the score text must read "175".
		court.LeftScore = 100;
		ui.Show();
		Engine.Run(10f);
		Assert.Equal(175, court.LeftScore);
		Assert.Equal("175", ui.scoreText.Text);
	}

	[Fact]
	public void TheWrapperBreaksAtTheLastSpaceInEachLineOnce_AlsoBeforeALongWord()
	{
		CCText text = new GameObject("Text").AddComponent<CCText>();
		text.Text = "a abcdefghijklmnopqrstuvwxyz";
		// OnEnable wraps: on another thread, so a wrap that never ends fails here instead of hanging.
		System.Threading.Tasks.Task wrap = System.Threading.Tasks.Task.Run(() => text.gameObject.AddComponent<TextMeshWrapper>());
		Assert.True(wrap.Wait(5000), "the wrap never ended");
		// The break falls at the only space, before the long word, and the space starts the next
		// line.
		Assert.Equal("a\n abcdefghijklmnopqrstuvwxyz", text.Text);

		text.Text = "the quick brown fox jumps";
		text.GetComponent<TextMeshWrapper>().WrapText();
		// There is exactly one break, again with the space kept at the start of the new line.
		Assert.Equal("the quick brown\n fox jumps", text.Text);
	}
	#endregion

	#region Input
	[Fact]
	public void InputxTellsATouchsFirstFrameFromHeldOnesAndFromItsRelease()
	{
		Engine.TouchDown(100f, 200f);
		Engine.Step();
		// Only the first frame of a touch counts as a start. The position is reported with z 0.
		Assert.True(Inputx.InputDownStart(0));
		Assert.True(Inputx.InputDown());
		Near(new Vector3(100f, 200f, 0f), Inputx.InputPosition(0));

		// On the second frame the touch is still down but is no longer a start.
		Engine.Step();
		Assert.False(Inputx.InputDownStart(0));
		Assert.True(Inputx.InputDown());

		Engine.TouchUp();
		// After release, both calls read false.
		Engine.Step();
		Assert.False(Inputx.InputDownStart(0));
		Assert.False(Inputx.InputDown());
	}

	[Fact]
	public void AControllerButtonDisabledWhileHeldEndsThePressWhenLifted()
	{
		Camera cam = UICamera();
		// The tag and the layer below are what let this control be hit from this camera.
		cam.tag = "ControllerCamera";
		Receiver r = NewReceiver();
		Transform t = Part(null, "Shoot", typeof(BoxCollider), typeof(MeshRenderer));
		t.gameObject.layer = GameHost.Kit.ControllerLayer;
		t.position = new Vector3(0f, 0f, 10f);
		UIControllerButton b = t.gameObject.AddComponent<UIControllerButton>();
		b.downEvent = new UIEventTarget { target = r.gameObject, message = "Down", color = Color.grey };
		b.upEvent = new UIEventTarget { target = r.gameObject, message = "Up", color = Color.white };
		b.Show();
		b.Enable();
		Vector3 p = cam.WorldToScreenPoint(t.position);
		Engine.TouchDown(p.x, p.y);
		Engine.Step(); Engine.Step();
		// The button is disabled while the finger is still on it. Lifting must still end the
		// press, leave Clicking false and restore the up event's white colour.
		b.Disable();
		Engine.TouchUp();
		Engine.Step(); Engine.Step();
		Assert.False(b.Clicking());
		Near(Color.white, b.renderer.material.color);

		b.Enable();
		Tap(cam, new Vector3(3f, 3f, 10f));	// a touch elsewhere sends nothing
		// The log shows one Down and the Up sent on the lift after disabling. The tap away from
		// the button added nothing.
		Assert.Equal(new[] { "Down", "Up" }, r.Got.ConvertAll(g => g.Key));
	}

	[Fact]
	public void TheSwipeJoystickTakesANewFingerAfterASwipeWithNoPlayerAndAfterOneLiftedWhileHidden()
	{
		Camera cam = UICamera();
		new GameObject("Players").AddComponent<PlayerManager>();
		Joystick2 js = new GameObject("Swipe Joystick").AddComponent<Joystick2>();
		js.stick = Part(js.transform, "Stick");
		js.ringPieces = new Transform[4];
		for (int n = 0; n < 4; n++) js.ringPieces[n] = Part(js.transform, "Ring", typeof(MeshRenderer));
		Engine.Step();
		js.Show();

		// A swipe far enough to fire, with no main player yet.
		Engine.TouchDown(1000f, 100f); Engine.Step();
		// The finger moves 200 pixels straight up before lifting.
		Engine.TouchMove(1000f, 300f); Engine.Step();
		Engine.TouchUp(); Engine.Step(); Engine.Step();
		Engine.TouchDown(900f, 200f); Engine.Step();
		// A new finger after the swipe must move the joystick to its own world point.
		Near(cam.ScreenToWorldPoint(new Vector3(900f, 200f, 0f)), js.transform.position);

		// The joystick is hidden while a finger is held, and that finger lifts while it is hidden.
		// Once shown again, the next finger must take it.
		js.Hide();
		Engine.TouchUp(); Engine.Step(); Engine.Step();
		js.Show();
		Engine.TouchDown(1200f, 50f); Engine.Step();
		Near(cam.ScreenToWorldPoint(new Vector3(1200f, 50f, 0f)), js.transform.position);
	}

	[Fact]
	public void ThePowerBarHiddenAtOnceDuringAShotShowsForTheNextOne()
	{
		CourtFixture f = new CourtFixture().Start();
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		FloatingPowerBar bar = new GameObject("Power Bar").AddComponent<FloatingPowerBar>();
		bar.barTransform = Part(bar.transform, "Bar", typeof(MeshRenderer));
		bar.bottomTransform = Part(bar.transform, "Bottom");
		bar.topTransform = Part(bar.transform, "Top");
		bar.Show(f.Main);
		Engine.Step();
		// Hide(true) right after a step, then Show for the teammate: the bar's renderer must be
		// on.
		bar.Hide(true);
		bar.Show(f.Mate);
		Assert.True(bar.barTransform.renderer.enabled);
	}
	#endregion

	#region Tweens
	// At 0.001 the game is paused (GameManager): the tweens run on unscaled time, so they still end.
	[Theory, InlineData(1f), InlineData(0.001f)]
	public void InTweensStartAwayAndEndAtRestAndTheOthersEndOnTheirTargets(float timeScale)
	{
		// Each tween starts on the same known scale, position and rotation.
		Time.timeScale = timeScale;
		Vector3 scale = new Vector3(2f, 3f, 4f), position = new Vector3(1f, 2f, 3f);
		Quaternion rotation = Quaternion.Euler(0f, 30f, 0f);
		Transform berp = Thing(scale, position, rotation), slide = Thing(scale, position, rotation);
		Transform turn = Thing(scale, position, rotation), grow = Thing(scale, position, rotation);
		Transform group = new GameObject("Group").transform;
		Renderer fade = Painted(new Color(1f, 0.5f, 0f, 1f)), tint = Painted(Color.white);
		fade.transform.parent = group;
		// The child renderer starts disabled, and FadeInChildren must turn it on.
		fade.enabled = false;

		BerpIn.BerpInTransform(berp, 0.4f, 0.02f);
		SlideIn.SlideInTransform(slide, 0.4f, new Vector3(0f, -10f, 0f));
		RotateIn.RotateInTransform(turn, 0.4f, new Vector3(0f, 0f, 90f));
		FadeIn.FadeInChildren(group, 0.4f, 0f);
		ScaleOut.ScaleOutTransform(grow, 0.4f, 2f);
		FadeColor.FadeTransform(tint.transform, 0.4f, Color.red, Color.blue);
		Engine.Step();
		// One step in, each in-tween is still far from rest. Scale x is under 0.5 of 2. Slide y is
		// below -5, with the -10 offset putting it near -8. The turn is over 45 of its 90 degrees
		// away, and alpha is under 0.2.
		Assert.True(berp.localScale.x < 0.5f);
		Assert.True(slide.localPosition.y < -5f);
		Assert.True(Quaternion.Angle(rotation, turn.localRotation) > 45f);
		Assert.True(fade.enabled);
		Assert.True(fade.material.color.a < 0.2f);

		// 0.5 s is past the 0.4 s duration, so every tween must be at its end. ScaleOut reaches
		// twice the scale and the tint reaches blue.
		Engine.Run(0.5f);
		Near(scale, berp.localScale);
		Near(position, slide.localPosition);
		Assert.True(Quaternion.Angle(rotation, turn.localRotation) < 0.01f);
		Near(new Color(1f, 0.5f, 0f, 1f), fade.material.color);
		Near(scale * 2f, grow.localScale);
		Near(Color.blue, tint.material.color);
		// These three in-tweens must remove their own components when done.
		Assert.Null(berp.GetComponent<BerpIn>());
		Assert.Null(slide.GetComponent<SlideIn>());
		Assert.Null(fade.GetComponent<FadeIn>());
	}

	[Theory, InlineData(1f), InlineData(0.001f)]
	public void OutTweensChangeTheirObjectThenPutBackWhatTheyChanged(float timeScale)
	{
		Time.timeScale = timeScale;
		Vector3 scale = new Vector3(2f, 3f, 4f), position = new Vector3(1f, 2f, 3f);
		Color faded = new Color(1f, 0.5f, 0f, 0.8f), tinted = new Color(0.2f, 0.4f, 0.6f, 1f);
		Transform berp = Thing(scale, position, Quaternion.identity), slide = Thing(scale, position, Quaternion.identity);
		Renderer fade = Painted(faded), tint = Painted(tinted);

		BerpOut.BerpOutTransform(berp, 0.4f, 1.5f);
		SlideOut.SlideOutTransform(slide, 0.4f, new Vector3(10f, 0f, 0f));
		FadeOut.FadeOutTransform(fade.transform, 0.4f);
		// With revertColor set, the colour fade must put back the original tint when it ends.
		FadeColor.FadeTransform(tint.transform, 0.4f, Color.red, Color.blue).revertColor = true;
		Engine.Run(0.2f);
		// At 0.2 s, halfway through, scale x is above 2.4, slide x is above 3 and alpha has
		// dropped from 0.8 to under 0.6. Green stays under 0.1, since the fade runs from red to
		// blue.
		Assert.True(berp.localScale.x > scale.x * 1.2f);
		Assert.True(slide.localPosition.x > position.x + 2f);
		Assert.True(fade.material.color.a < 0.6f);
		Assert.True(tint.material.color.g < 0.1f);

		// At 0.6 s in total, everything must be restored. The faded renderer gets its colour back
		// but ends disabled.
		Engine.Run(0.4f);
		Near(scale, berp.localScale);
		Near(position, slide.localPosition);
		Near(faded, fade.material.color);
		Assert.False(fade.enabled);
		Near(tinted, tint.material.color);
		Assert.Null(berp.GetComponent<BerpOut>());
		Assert.Null(slide.GetComponent<SlideOut>());
	}
	#endregion
}
