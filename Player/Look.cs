// The step "look [PATH]": what the renderer would be given now (the host stands in for it; nothing is drawn). Without a
// path: the scene's fog and ambient light, and what the last frame drew in immediate mode (GL). With one: that object's
// light, camera background, renderer or water and the material values the game animates on it, sky colours, widget
// colour, and rotation.
using System.Globalization;
using System.IO;
using UnityEngine;

namespace FolkTale.Player
{
	static class Look
	{
		// The material properties the game's ambience and visual helpers write.
		static readonly string[] colours = { "_FlowMapOffset", "_BaseColor", "_ReflectionColor", "_SpecularColor", "_TintColor" };
		static readonly string[] floats = { "_PhaseLength", "_Emission" };

		public static void Run(TextWriter output, string path)
		{
			// An empty path asks for the scene-wide view. A null path would throw here.
			if (path.Length == 0)
			{
				output.WriteLine("fog " + (RenderSettings.fog ? "on" : "off") + " " + RenderSettings.fogMode + ", colour "
					+ Colour(RenderSettings.fogColor) + ", from " + Number(RenderSettings.fogStartDistance) + " to "
					+ Number(RenderSettings.fogEndDistance) + "; ambient light " + Colour(RenderSettings.ambientLight));
				foreach (GL.Batch batch in GL.drawnThisFrame)
					output.WriteLine(Drawn(batch));
				return;
			}
			GameObject go = Steps.Find(path);
			if (go == null)
			{
				output.WriteLine(path + ": not found");
				return;
			}
			string line = path + ": " + (go.activeInHierarchy ? "active" : "inactive");
			Light light = go.GetComponent<Light>();
			if (light != null)
				line += ", light " + (light.enabled ? "on" : "off") + " intensity " + Number(light.intensity) + " colour "
					+ Colour(light.color) + " shadows " + light.shadows + " " + light.renderMode;
			Camera camera = go.GetComponent<Camera>();
			if (camera != null)
				line += ", background " + Colour(camera.backgroundColor);
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer != null)
				line += ", renderer " + (renderer.enabled ? "on" : "off")
					+ (renderer.sharedMaterial != null ? Properties(renderer.sharedMaterial) : "");
			WaterBase water = go.GetComponent<WaterBase>();
			if (water != null && water.sharedMaterial != null)
				line += ", water" + Properties(water.sharedMaterial);
			PlanarReflection reflection = go.GetComponent<PlanarReflection>();
			if (reflection != null)
				line += ", reflection clear colour " + Colour(reflection.clearColor);
			SkySphere sky = go.GetComponent<SkySphere>();
			if (sky != null)
				line += ", sky light " + Colour(sky.colorLight) + " dark " + Colour(sky.colorDark);
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget != null)
				line += ", colour " + Colour(widget.color);
			// Rotation is written only when it differs from identity, so unrotated objects keep a
			// short line. Unity reports the Euler angles in degrees from 0 to 360.
			if (go.transform.rotation != Quaternion.identity)
				line += ", rotation " + Number(go.transform.eulerAngles.x) + " " + Number(go.transform.eulerAngles.y) + " "
					+ Number(go.transform.eulerAngles.z);
			output.WriteLine(line);
		}

		// A batch drawn in immediate mode: its lines (vertex pairs) or quads (four vertices), in pixels.
		static string Drawn(GL.Batch batch)
		{
			// Any mode other than GL.LINES is read as quads.
			int corners = batch.mode == GL.LINES ? 2 : 4;
			string line = "drawn " + (corners == 2 ? "lines" : "quads") + " " + Colour(batch.color) + ":";
			// Only whole groups are written: six vertices in quads mode give one quad and drop the
			// last two.
			for (int i = 0; i + corners <= batch.vertices.Count; i += corners)
			{
				line += i > 0 ? " |" : "";
				for (int k = i; k < i + corners; k++)
					line += " (" + Number(batch.vertices[k].x) + " " + Number(batch.vertices[k].y) + ")";
			}
			return line;
		}

		static string Properties(Material material)
		{
			string line = " colour " + Colour(material.color);
			// Only properties the material's shader has are listed, so what the line holds depends
			// on the shader.
			foreach (string property in colours)
				if (material.HasProperty(property))
					line += " " + property + " " + Colour(material.GetColor(property));
			foreach (string property in floats)
				if (material.HasProperty(property))
					line += " " + property + " " + Number(material.GetFloat(property));
			return line;
		}

		static string Colour(Color c)
		{
			return "(" + Number(c.r) + " " + Number(c.g) + " " + Number(c.b) + " " + Number(c.a) + ")";
		}

		static string Number(float value)
		{
			// This is the same format as Listen: at most three decimals with an invariant dot, so
			// 2.5 gives "2.5".
			return value.ToString("0.###", CultureInfo.InvariantCulture);
		}
	}
}
