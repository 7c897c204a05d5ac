/*
 * Gives the skybox camera a screen-sized render texture when the component starts, then in
 * OnRenderImage blits each frame through the mix material into that texture, and from there to the
 * destination.
 */
using UnityEngine;

public class CameraMix : PostEffectsBase
{
	public Camera skyboxCamera;
	public RenderTexture renderTexture;
	public Material materialCameraMix;
	
	void  Start ()
	{
		renderTexture = new RenderTexture (Screen.width, Screen.height, 32, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
		skyboxCamera.depthTextureMode |= DepthTextureMode.Depth;
		skyboxCamera.targetTexture = renderTexture;
	}

	// Called by camera to apply image effect
	void  OnRenderImage ( RenderTexture source , RenderTexture destination  )
	{
		Graphics.Blit(source, renderTexture, materialCameraMix);
		// Both blits use the same material, so the frame passes through it twice before reaching
		// the destination.
		Graphics.Blit(renderTexture, destination, materialCameraMix);
	}
}
