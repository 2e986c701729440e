using UnityEngine;
using Steamworks;

// Starts the Steam API for the whole game and pumps its callbacks every frame.
public class SteamManager : SingletonMonoBehaviour<SteamManager>
{
	public bool Initialized { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Initialized = SteamAPI.Init();
	}

	void Update()
	{
		if (Initialized)
		{
			SteamAPI.RunCallbacks();
		}
	}
}
