// Stand-in for Unity UI's UnityEngine.UI.Dropdown (selected index and option list).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : UIBehaviour
    {
        public class OptionData
        {
            public OptionData(string text)
            {
            }
        }

        public int value { get; set; }
        public List<OptionData> options { get; set; } = new List<OptionData>();
    }
}
