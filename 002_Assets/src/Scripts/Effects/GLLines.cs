/*
 * Draws the mouse drag-selection rectangle in screen pixels with immediate-mode GL after the
 * camera renders, reading the drag start and current mouse position from MouseManager. One blended
 * line material is built on first use and shared by every instance through a static field.
 * DrawThickLineByQuad builds a line of a given width as a quad between two screen points.
 */
using UnityEngine;

public class GLLines : MonoBehaviour
{
	public static Material LineMaterial;

	/// <summary>
	/// Builds the material from inline shader source once; the hide flags keep it and its shader
	/// out of the hierarchy and out of saved scenes.
	/// </summary>
	public static void CreateLineMaterial()
	{
		if ( !LineMaterial )
		{
			LineMaterial = new Material( "Shader \"Lines/Colored Blended\" { SubShader { Pass { Blend SrcAlpha OneMinusSrcAlpha ZWrite Off Cull Off Fog { Mode Off } BindChannels { Bind \"vertex\", vertex Bind \"color\", color } } } }" );
			LineMaterial.hideFlags = HideFlags.HideAndDontSave;
			LineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		}
	}
	
	public void Awake()
	{
		// Optimise
		useGUILayout = false;
	}

	void OnPostRender()
	{
		// Draws only during drag selection and outside construction mode.
		if (MouseManager.instance.mouseMode == MouseManager.MouseMode.DragSelection && !MouseManager.instance.isConstructionMode)
		{
			CreateLineMaterial();
			// The pass must be set before GL.Begin so the vertices use the blended material.
			LineMaterial.SetPass(0);
			GL.PushMatrix();
			
			// Maps GL coordinates to screen pixels with (0, 0) at the bottom left, the same space
			// as mouse positions; PopMatrix below restores the previous matrices.
			GL.LoadPixelMatrix(0, Screen.width, 0, Screen.height); // setup pixel geometry.
			
			GL.Begin(GL.QUADS);
			// The fill is white at 30 percent alpha.
			GL.Color(new Color(1.0f, 1.0f, 1.0f, 0.3f));
	
			GL.Vertex3(MouseManager.instance.dragPointStart.x, MouseManager.instance.dragPointStart.y, 0.0f);
			GL.Vertex3(MouseManager.instance.mousePosition.x, MouseManager.instance.dragPointStart.y, 0.0f);
			GL.Vertex3(MouseManager.instance.mousePosition.x, MouseManager.instance.mousePosition.y, 0.0f);
			GL.Vertex3(MouseManager.instance.dragPointStart.x, MouseManager.instance.mousePosition.y, 0.0f);
			GL.Vertex3(MouseManager.instance.dragPointStart.x, MouseManager.instance.dragPointStart.y, 0.0f);
			GL.End();
	
			// Draw a thin solid line.
			GL.Begin(GL.LINES);
			// GL.LINES takes vertex pairs, so the eight vertices give four edges, along start.y,
			// mouse.x, mouse.y and start.x, at 70 percent alpha.
			GL.Color(new Color(1.0f, 1.0f, 1.0f, 0.7f));
			
			GL.Vertex3(MouseManager.instance.dragPointStart.x, MouseManager.instance.dragPointStart.y, 0.0f);
			GL.Vertex3(MouseManager.instance.mousePosition.x, MouseManager.instance.dragPointStart.y, 0.0f);
			GL.Vertex3(MouseManager.instance.mousePosition.x, MouseManager.instance.dragPointStart.y, 0.0f);
			
			GL.Vertex3(MouseManager.instance.mousePosition.x, MouseManager.instance.mousePosition.y, 0.0f);
			GL.Vertex3(MouseManager.instance.mousePosition.x, MouseManager.instance.mousePosition.y, 0.0f);
			GL.Vertex3(MouseManager.instance.dragPointStart.x, MouseManager.instance.mousePosition.y, 0.0f);
			GL.Vertex3(MouseManager.instance.dragPointStart.x, MouseManager.instance.mousePosition.y, 0.0f);

			GL.Vertex3(MouseManager.instance.dragPointStart.x, MouseManager.instance.dragPointStart.y, 0.0f);
			GL.End();

			GL.PopMatrix();
		}
	}

	private void DrawThickLineByQuad( Vector3 screenPoint0, Vector3 screenPoint1, float lineWidth )
	{
		// The signs pick which way both endpoints are pushed by lineWidth to form the far side of
		// the quad. For a horizontal line from (0, 0) to (10, 0) both signs are -1, so with width
		// 2 the quad is (0, 0), (10, 0), (8, -2), (-2, -2).
		float signX = 1.0f, signY = 1.0f;
		if ( screenPoint0.x <= screenPoint1.x )
		{
			if ( screenPoint0.y > screenPoint1.y )
			{
				signX = 1; signY = -1;
			}
			else
			{
				signX = -1; signY = -1;
			}
		}
		else
		{
			if ( screenPoint0.y > screenPoint1.y )
			{
				signX = -1; signY = 1;
			}
			else
			{
				signX = -1; signY = -1;
			}
		}
		
		// Draw Quad
		GL.Begin( GL.QUADS );
		GL.Color( new Color( 0.7f, 0.7f, 0.7f, 0.6f ) );
		
		Vector3 pt0 = screenPoint0, pt1 = screenPoint1, pt2, pt3;
		if ( screenPoint0.x == screenPoint1.x )
		{
			pt2 = new Vector3( screenPoint1.x + lineWidth * signX, screenPoint1.y + lineWidth * signY, 0.0f );
			pt3 = new Vector3( screenPoint0.x + lineWidth * signX, screenPoint0.y + lineWidth * signY, 0.0f );
		}
		else
		{
			pt2 = new Vector3( screenPoint1.x + lineWidth * signX, screenPoint1.y + lineWidth * signY, 0.0f );
			pt3 = new Vector3( screenPoint0.x + lineWidth * signX, screenPoint0.y + lineWidth * signY, 0.0f );
		}
		
		GL.Vertex3( pt0.x, pt0.y, 0.0f );
		GL.Vertex3( pt1.x, pt1.y, 0.0f );
		GL.Vertex3( pt2.x, pt2.y, 0.0f );
		GL.Vertex3( pt3.x, pt3.y, 0.0f );
		
		GL.Vertex3( pt0.x, pt0.y, 0.0f );
		
		GL.End();
	}
}
