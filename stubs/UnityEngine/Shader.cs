// Stand-in for UnityEngine.Shader (Unity 4): a named shader; Find gives one of that name (the shaders are missing, none is compiled).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		static Shader()
		{
			Engine.ResetHooks += found.Clear;
		}

		internal Shader(string name)
		{
			this.name = name;
		}

		public static Shader Find(string name)
		{
			Shader shader;
			if (!found.TryGetValue(name, out shader))
			{
				shader = new Shader(name);
				found[name] = shader;
			}
			return shader;
		}
	}
}
