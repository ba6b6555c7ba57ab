using UnityEngine;

public class UIToggleButton : UIButton //Button state that toggles between up and down
{
	public Texture2D textureAlt;
	
	private bool toggled;

	public override void InputDown()
	{
		//overriding for texture and color swapping while pressed
		base.InputDown();
	}
	
	public override void InputUp(bool finished)
	{	
		//overriding for texture and color swapping while pressed
		base.InputUp(finished);
		// A press that slides off does not toggle.
		if (!finished) {
			return;
		}
		//handle the toggling
		Toggle();
	}
	
	public void Toggle()
	{
		toggled = !toggled;
		// Without textureAlt the button keeps textures[0] in both states.
		if (toggled && textureAlt) {
			renderer.material.mainTexture = textureAlt;
		} else if(textures.Length > 0) {
			renderer.material.mainTexture = textures[0];
		}
		
	}
}
