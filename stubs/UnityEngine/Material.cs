// Stand-in for UnityEngine's Material: a shader with named colors, floats and textures kept in dictionaries.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Shader shader { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			objectName = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			objectName = source.objectName;
			shader = source.shader;
			CopyFrom(source);
		}

		void CopyFrom(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		internal override void AfterClone()
		{
			base.AfterClone();
			CopyFrom(this);
		}

		public Color color { get { return colors.TryGetValue("_Color", out Color c) ? c : Color.white; } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return textures.TryGetValue("_MainTex", out Texture t) ? t : null; } set { textures["_MainTex"] = value; } }
		public Vector2 mainTextureOffset { get { return offsets.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.zero; } set { SetTextureOffset("_MainTex", value); } }

		public void SetColor(string name, Color value) { colors[name] = value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}
}
