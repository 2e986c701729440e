/*
 * Holds a tree's growth stage as serialized world object data.
 */
using UnityEngine;

namespace AlsaRa.Server
{
	[System.Serializable]
	public class Tree : WorldServerObject
	{
		public TreeStageId State;
	}
}
