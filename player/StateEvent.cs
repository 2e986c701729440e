// The Animator's part for an animation event at the end of a state's clip: once the object's Animator has played State for AtTime of its length, Event runs (once per play).
using System;
using UnityEngine;

public class StateEvent : MonoBehaviour
{
	public string State;
	public float AtTime = 1f;
	public Action Event;

	bool fired;

	void Update()
	{
		AnimatorStateInfo info = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		if (!info.IsName(State))
		{
			fired = false;
		}
		else if (!fired && info.normalizedTime >= AtTime)
		{
			fired = true;
			Event();
		}
	}
}
