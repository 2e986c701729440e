// Stand-in for UnityEngine's Animator and AnimatorStateInfo: remembers the state played; its normalized time runs at one state length per second (of game time, or of real time in UnscaledTime mode).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		string stateName;
		float stateStart;

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }

		float Now
		{
			get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; }
		}

		public void Play(string stateName)
		{
			this.stateName = stateName;
			stateStart = Now;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(stateName, (Now - stateStart) * speed);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		public float normalizedTime { get; }

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			this.name = name;
			this.normalizedTime = normalizedTime;
		}

		public bool IsName(string name) { return this.name == name; }
	}
}
