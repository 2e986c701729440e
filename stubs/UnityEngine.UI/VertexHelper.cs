// Stand-in for Unity UI's UnityEngine.UI.VertexHelper (the vertices of a UI mesh being built).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        /// <summary>
        /// Nothing here adds vertices, so the count stays 0 and every stream comes back empty.
        /// </summary>
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public int currentVertCount
        {
            get { return m_Vertices.Count; }
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Vertices);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Vertices[i] = vertex;
        }
    }
}
