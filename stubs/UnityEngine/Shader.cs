// Stand-in for UnityEngine's Shader: a named shader.
namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader() { }

		public Shader(string name) { objectName = name; }

		public static Shader Find(string name) { return new Shader(name); }
	}
}
