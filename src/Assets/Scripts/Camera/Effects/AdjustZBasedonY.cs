/*
 * On wake and after every frame's movement, also in the editor, it sets world z to (y + ZOffset)
 * times the global depth bias.
 */
using UnityEngine;

[ExecuteInEditMode]

public class AdjustZBasedonY : MonoBehaviour {

	public float ZOffset;

	void Awake ()
	{
		UpdateZ();
	}

	void LateUpdate ()
	{
		UpdateZ();
	}

	public void UpdateZ()
	{
		var position = this.transform.position;
		position.z = (position.y + ZOffset) * GlobalDepthBias.CurrentDepthBias;
		this.transform.position = position;
	}
}
