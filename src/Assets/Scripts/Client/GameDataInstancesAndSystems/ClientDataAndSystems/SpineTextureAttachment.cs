/*
 * Shows a replacement sprite in one Spine slot of the SkeletonRenderer on the same object. Awake
 * finds the slot named MySlot and keeps its starting attachment, which SetData later restores or
 * replaces.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Spine;
using Spine.Unity.Modules.AttachmentTools;

public class SpineTextureAttachment : MonoBehaviour
{
	public AvatarClothingSystemDrawSlotId SlotId;
	public Material SpineRenderMaterial;

	[SpineSlot]
	public string MySlot;

	[NonSerialized]
	private Sprite Texture;

	private SkeletonRenderer SkeletonRendererRef;
	private Slot SpineSlotRef;
	private Attachment DefaultAttachment;

	void Awake()
	{
		SkeletonRendererRef = GetComponent<SkeletonRenderer>();
		SpineSlotRef = SkeletonRendererRef.Skeleton.FindSlot(MySlot);
		DefaultAttachment = SpineSlotRef.Attachment;
	}

	public void SetData(AvatarSlotData slotData)
	{
		// No data or no image puts back the attachment saved in Awake, so SetData needs Awake to
		// have run first.
		if (slotData == null || slotData.Image == null)
		{
			SpineSlotRef.Attachment = DefaultAttachment;
			return;
		}

		RegionAttachment replacementAttachment;
		replacementAttachment = slotData.Image.ToRegionAttachmentPMAClone(SpineRenderMaterial);

		replacementAttachment.X = slotData.X / 100;
		replacementAttachment.Y = slotData.Y / 100;
		replacementAttachment.Rotation = slotData.Rotation;
		// Offsets are divided by 100 (200 becomes 2), and UpdateOffset recomputes the region's
		// vertices from the new X, Y and Rotation.
		replacementAttachment.UpdateOffset();

		SpineSlotRef.Attachment = replacementAttachment;
	}

	// Update is called once per frame
	void Update()
	{
	}
}
