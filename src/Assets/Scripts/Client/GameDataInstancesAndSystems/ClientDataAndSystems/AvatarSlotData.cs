using UnityEngine;

/// <summary>
/// Serializable so Unity stores it inline inside the object that holds it.
/// </summary>
[System.Serializable]
public class AvatarSlotData
{
	public Sprite Image;
	public float X;
	public float Y;
	public float Rotation;
}
