// Unity's EventSystem part for the mouse on a UI object: the pointer events its EventTrigger holds (Enter when the mouse comes over it, Exit when it leaves, Click), sent when the host points at or clicks the live object of that name.
using System;
using UnityEngine;

public class PointerEvents : MonoBehaviour
{
	public Action Enter;
	public Action Exit;
	public Action Click;

	static PointerEvents hovered;

	// The mouse moves onto the object named (off the one it was on), and clicks it if asked.
	public static void Point(string name, bool click)
	{
		PointerEvents target = Array.Find(FindObjectsOfType<PointerEvents>(), events => events.name == name);
		if (target != hovered)
		{
			if (hovered != null)
			{
				hovered.Exit();
			}
			hovered = target;
			if (target != null)
			{
				target.Enter();
			}
		}
		if (click && target != null)
		{
			target.Click();
		}
	}
}
