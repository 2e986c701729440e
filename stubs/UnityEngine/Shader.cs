// Stand-in for UnityEngine's Shader: a named shader.
namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader(string name) { objectName = name; }
	}
}
