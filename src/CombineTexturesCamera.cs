/*
 * Merges a list of textures into one 512 by 512 texture. A disabled camera draws each texture as a
 * quad over the whole target, and the result is read back. It is then sent with the player to a
 * callback object as a CombinedTexture message. A request waits in its coroutine while processing
 * is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CombineTexturesCamera : MonoBehaviour {

  private List<Texture2D> texturesToCombine;
  private Material material;
  private RenderTexture renderTexture;
  private int texSize;
  private bool processing;

  private void Awake() {
    texSize = 512;
    material = new Material(Shader.Find("Unlit/Transparent"));
    
    renderTexture = new RenderTexture(texSize, texSize, 24, RenderTextureFormat.ARGB32);

    camera.enabled = false;
  }
  
  public void CombineTextures(List<Texture2D> textures, GameObject callbackObj, Player player) {
    // The render texture is created on the first request, and only then bound as the camera's
    // target.
    if (!renderTexture.IsCreated()) {
      renderTexture.Create();
      camera.targetTexture = renderTexture;
    }
    
    StartCoroutine(CombineTexturesHelper(textures, callbackObj, player));
  }

  // wait for processing to be false, then process and send back
  private IEnumerator CombineTexturesHelper(List<Texture2D> textures, GameObject callbackObj, Player player) {
    while (processing) {
      yield return null;
    }
    
    Texture2D combinedTex = new Texture2D(texSize, texSize, TextureFormat.ARGB32, false);
    
    processing = true;
    camera.enabled = true;
    texturesToCombine = textures;
    camera.Render();
    // ReadPixels copies from the active render texture, so it is made active just for the copy and
    // reset afterwards.
    RenderTexture.active = renderTexture;
    combinedTex.ReadPixels(new Rect(0,0, texSize, texSize), 0, 0);
    RenderTexture.active = null;
    combinedTex.Apply();

    callbackObj.SendMessage("CombinedTexture", new Pair<Player, Texture2D>(player, combinedTex));
    
    camera.enabled = false;
    // This is the caller's own list object, so the caller's list is emptied as well.
    texturesToCombine.Clear();
    processing = false;
  }

  void OnPostRender() {
    // Clearing to transparent black leaves uncovered areas at alpha 0; LoadOrtho maps 0..1 to the
    // whole target, so each quad fills it and later textures draw over earlier ones.
    GL.Clear(true, true, new Color(0,0,0,0));
    GL.LoadOrtho();
    GL.PushMatrix();
    foreach (Texture2D tex in texturesToCombine) {
      material.mainTexture = tex;
      material.SetPass(0);

      GL.Begin(GL.QUADS);
      GL.TexCoord(new Vector3(0,0,0)); GL.Vertex3(0,0,-1);
      GL.TexCoord(new Vector3(0,1,0)); GL.Vertex3(0,1,-1);
      GL.TexCoord(new Vector3(1,1,0)); GL.Vertex3(1,1,-1);
      GL.TexCoord(new Vector3(1,0,0)); GL.Vertex3(1,0,-1);
      GL.End();
    }
    GL.PopMatrix();
  }
}
