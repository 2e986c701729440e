// The Animator's part for a story shot: its clip calls the shot's animation events (ActivateNextScene, FadeOutMusic, LoadOutroDelayExit) at set times after the shot is enabled.
using System;
using UnityEngine;

public class ShotEvents : MonoBehaviour
{
	public float[] Times;
	public Action[] Events;

	int next;
	float started;

	void OnEnable()
	{
		next = 0;
		started = Time.time;
	}

	void Update()
	{
		while (next < Times.Length && Time.time - started >= Times[next])
		{
			Events[next++]();
		}
	}
}
