/*
 * Keeps, for one Spine skeleton, a list of every slot with the attachments its last skin defines
 * for it. It also sets up a "Dynamic" material clone that the SkeletonAnimation draws in place of
 * the renderer's shared material. Awake builds the slot list. One of the CreateMaterial methods
 * must run before any method that writes DynamicAtlas. Equipment textures are pasted into that
 * atlas at the corner of each attachment's UV bounds, and slots are hidden by clearing their
 * attachment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using AlsaRa.Server;
using Spine.Unity.Modules.AttachmentTools;

public class AvatarClothesSystem : MonoBehaviour
{
   [Serializable]
   public class SlotWithAttachments
   {
      public string Name;
      public Slot TheSlot;
      /// <summary>
      /// Filled from the skin in CreateSlotsAndAttachments; the name lookups, UV reads and pixel
      /// copies all walk this list.
      /// </summary>
      public List<Attachment> Attachments     = new List<Attachment>();
   }
   public SkeletonRenderer SkeletonRendererRef;
   [NonSerialized]
   public Texture2D DynamicAtlas;
   [NonSerialized]
   Material DynamicMaterial;
   /// <summary>
   /// Only the render texture made here is tracked, so OnDestroy frees it; atlases passed in are
   /// not destroyed.
   /// </summary>
   Texture OwnedTexture = null;
   
   public Texture2D ApplyAtlasOnWakeup;
   public Texture2D BaseAtlas;
   Texture SavedMaterialTexture = null;

   List<SlotWithAttachments> AllSlotsWithAttachments = new List<SlotWithAttachments>();
 
   public Sprite TestSpriteAttachment;
   public string TestAttachmentName;

   private static Texture2D CreateTexture(TextureFormat formatTexture, int width = 4096, int height = 4096)
   {
      // No mip chain and linear colour space; sizes default to 4096 square.
      return new Texture2D(width, height, formatTexture, mipChain: false, linear: true);
   }

   public static TextureFormat GetPlatformFormatForDynamicTexture()
   {
      return TextureFormat.ARGB32;
   }

   private void Awake()
   {
      CreateSlotsAndAttachments();
      if (ApplyAtlasOnWakeup != null)
      {
         // With a premade atlas, the dynamic material exists from Awake without further calls.
         CreateMaterial_FromPremadeTexture(ApplyAtlasOnWakeup);
      }
   }
   public void CreateSlotsAndAttachments()
   {
      Slot[] slots = SkeletonRendererRef.Skeleton.Slots.Items;
      // Attachments are read only from the last skin in the skeleton data.
      Skin skin = SkeletonRendererRef.Skeleton.Data.Skins.Items[SkeletonRendererRef.Skeleton.Data.Skins.Items.Length - 1];
      for (int slotIndex = 0; slotIndex < slots.Length; slotIndex++)
      {
         List<Attachment> attachments = new List<Attachment>();
         skin.FindAttachmentsForSlot(slotIndex, attachments);

         SlotWithAttachments slotWithAttachments = new SlotWithAttachments();
         slotWithAttachments.Name = slots[slotIndex].Data.Name;
         slotWithAttachments.TheSlot = slots[slotIndex];
         for (int i = 0; i < attachments.Count; i++)
         {
            slotWithAttachments.Attachments.Add(attachments[i]);
         }
         // Entries are appended, so a second call duplicates every slot, and GetSlot returns the
         // first copy.
         AllSlotsWithAttachments.Add(slotWithAttachments);
      }
   }
   
   public void SaveRootMaterial()
   {
      // These three methods change the shared material itself, so every renderer using it sees the
      // change.
      Material material = SkeletonRendererRef.GetComponent<MeshRenderer>().sharedMaterial;
      SavedMaterialTexture = material.mainTexture;
   }
   public void RestoreRootMaterial()
   {
      Material material = SkeletonRendererRef.GetComponent<MeshRenderer>().sharedMaterial;
      material.mainTexture = SavedMaterialTexture;         
   }
   public void ModifyRootMaterial(Texture2D texture)
   {
      Material material = SkeletonRendererRef.GetComponent<MeshRenderer>().sharedMaterial;
      material.mainTexture = texture;
   }
   public void ApplyNewPremadeTexture(Texture2D texture)
   {
      
      // Unlike ApplyNewTextureForDynamicMaterial, DynamicAtlas keeps pointing at the old texture,
      // so later pixel copies miss what is shown.
      DynamicMaterial.mainTexture = texture;
   }

   public void ApplyNewTextureForDynamicMaterial(Texture2D newTexture)
   {
      DynamicAtlas = newTexture;
      DynamicMaterial.mainTexture = newTexture;
   }
   public void CreateMaterial_FromPremadeTexture(Texture2D texture)
   {
      Material material = SkeletonRendererRef.GetComponent<MeshRenderer>().sharedMaterial;
      // The given texture is used directly as the atlas, so later writes go into that texture.
      DynamicAtlas = texture;
      DynamicMaterial = new Material(material);
      DynamicMaterial.name = "Dynamic";
      DynamicMaterial.mainTexture = DynamicAtlas;
      // CustomMaterialOverride is a dictionary, so Add for a source material already mapped
      // throws.
      SkeletonRendererRef.GetComponent<SkeletonAnimation>().CustomMaterialOverride.Add(material, DynamicMaterial);
   }
   public void CreateMaterial_FromDynamic(TextureFormat formatTexture, Texture2D sharedEditableUsableTexture = null)
   {
      Material material = SkeletonRendererRef.GetComponent<MeshRenderer>().sharedMaterial;
      

      Texture2D oldTexture = material.mainTexture as Texture2D;
      // The new atlas takes its size from BaseAtlas when set, otherwise from the material's
      // current texture.
      if (BaseAtlas != null)
      {
         oldTexture = BaseAtlas;
      }
      if (sharedEditableUsableTexture == null)
      {
         DynamicAtlas = CreateTexture(formatTexture, oldTexture.width, oldTexture.height);
      }
      else
      {
         DynamicAtlas = sharedEditableUsableTexture;
      }
      DynamicMaterial = new Material(material);
      DynamicMaterial.name = "Dynamic";
      DynamicMaterial.mainTexture = DynamicAtlas;
      SkeletonRendererRef.GetComponent<SkeletonAnimation>().CustomMaterialOverride.Add(material, DynamicMaterial);
   }
   public void CreateMaterial_RenderTexture()
   {
      Material material = SkeletonRendererRef.GetComponent<MeshRenderer>().sharedMaterial;
      Texture2D oldTexture = material.mainTexture as Texture2D;
      if (BaseAtlas != null)
      {
         oldTexture = BaseAtlas;
      }
      // The render texture has a 32-bit depth buffer and the source atlas's size.
      RenderTexture renderTexture = new RenderTexture(oldTexture.width, oldTexture.height, 32, RenderTextureFormat.ARGB32);
      OwnedTexture = renderTexture;
      DynamicMaterial = new Material(material);
      DynamicMaterial.name = "Dynamic";
      DynamicMaterial.mainTexture = renderTexture;
      SkeletonRendererRef.GetComponent<SkeletonAnimation>().CustomMaterialOverride.Add(material, DynamicMaterial);
   }
   private void OnDestroy()
   {
      Destroy(DynamicMaterial);
      DynamicMaterial = null;
      if (OwnedTexture != null)
      {
         Destroy(OwnedTexture);
         OwnedTexture = null;
      }
   }

   void Start() { }
   void Update() { }
   public SlotWithAttachments GetSlot(string name)
   {
      // A linear scan that returns the first slot with that exact name, or null.
      for (int i = 0; i < AllSlotsWithAttachments.Count; i++)
      {
         if (AllSlotsWithAttachments[i].Name == name)
         {
            return AllSlotsWithAttachments[i];
         }
      }
      return null;
   }
   
   public void CopyHardwareAllTextures(Texture2D[] allTextures)
   {
      List<SlotWithAttachments> test = new List<SlotWithAttachments>(AllSlotsWithAttachments);
      // Only the first atlas asset is checked for regions.
      Spine.Atlas atlas = SkeletonRendererRef.skeletonDataAsset.atlasAssets[0].GetAtlas();
      
      for (int i = 0; i < AllSlotsWithAttachments.Count; i++)
      {
         for (int j = 0; j < AllSlotsWithAttachments[i].Attachments.Count; j++)
         {
            Attachment att = AllSlotsWithAttachments[i].Attachments[j];
            for (int k = 0; k < allTextures.Length; k++)
            {
               // Textures are paired with attachments by exact name. A pair whose region is
               // missing is logged and the search goes on; the first usable match ends it.
               if (att.Name == allTextures[k].name)
               {
                  if (atlas.FindRegion(att.Name) == null)
                  {
                     Debug.Log("Failed to find region: " + allTextures[k].name);
                     continue;
                  }
                     
                  Vector4 xyzout = GetUV(att);
                  Vector2 saveArea = xyzout;
                  // The attachment's minimum UV is scaled to atlas pixels: UV (0.25, 0.5) on a
                  // 2048 atlas gives (512, 1024). The whole source texture is copied there on the
                  // GPU.
                  int midx = (int)(saveArea.x * DynamicAtlas.width);
                  int midy = (int)(saveArea.y * DynamicAtlas.height);
                  Graphics.CopyTexture(allTextures[k], 0, 0, 0, 0, allTextures[k].width, allTextures[k].height, DynamicAtlas, 0, 0, (int)midx, (int)midy);
                  break;
               }
            }
         }
      }
   }
   public void Hide(string regionName)
   {
      List<SlotWithAttachments> test = new List<SlotWithAttachments>(AllSlotsWithAttachments);
      Spine.Atlas atlas = SkeletonRendererRef.skeletonDataAsset.atlasAssets[0].GetAtlas();
      
      // A slot's attachment is cleared only if the skin lists at least one attachment for it;
      // slots with an empty list stay visible.
      for (int i = 0; i < AllSlotsWithAttachments.Count; i++)
      {
         if (AllSlotsWithAttachments[i].Name != regionName)
         {
            continue;
         }
         for (int j = 0; j < AllSlotsWithAttachments[i].Attachments.Count; j++)
         {
            AllSlotsWithAttachments[i].TheSlot.Attachment = null;
         }
      }
   }
   
   [ContextMenu("Report all UV")]
   public void ReportAllUV(List<HeadRollEffect.MeshRegionData> meshRegionList)
   {
      List<SlotWithAttachments> test = new List<SlotWithAttachments>(AllSlotsWithAttachments);
      Spine.Atlas atlas = SkeletonRendererRef.skeletonDataAsset.atlasAssets[0].GetAtlas();
      
      
      // Each attachment with an atlas region is logged and added as a mesh region whose UV
      // rectangle is its bounds from GetUV.
      for (int i = 0; i < AllSlotsWithAttachments.Count; i++)
      {
         Debug.Log("Slot: " + AllSlotsWithAttachments[i].Name);
         for (int j = 0; j < AllSlotsWithAttachments[i].Attachments.Count; j++)
         {
            Attachment att = AllSlotsWithAttachments[i].Attachments[j];
            AtlasRegion region = atlas.FindRegion(att.Name);
            if (region != null)
            {
               Vector4 xyzout = GetUV(att);
               string text = string.Empty;
               text += xyzout.x.ToString();
               text += ", " + xyzout.y;
               text += ", " + xyzout.z;
               text += ", " + xyzout.w;
               Debug.Log(region.name + " - " + text);
               meshRegionList.Add(new HeadRollEffect.MeshRegionData()
               {
                  Name = region.name, 
                  QuadUVStart = new Vector2(xyzout.x, xyzout.y),
                  QuadUVEnd = new Vector2(xyzout.z, xyzout.w)
               });
              
            }
         }
      }
   }
   public void ApplyFullTextureReplaceBasedOnNames(List<Texture2D> allTextures)
   {
      List<SlotWithAttachments> test = new List<SlotWithAttachments>(AllSlotsWithAttachments);
      Spine.Atlas atlas = SkeletonRendererRef.skeletonDataAsset.atlasAssets[0].GetAtlas();
      
      for (int i = 0; i < AllSlotsWithAttachments.Count; i++)
      {
         for (int j = 0; j < AllSlotsWithAttachments[i].Attachments.Count; j++)
         {
            Attachment att = AllSlotsWithAttachments[i].Attachments[j];
            for (int k = 0; k < allTextures.Count; k++)
            {
               if (att.Name == allTextures[k].name)
               {
                  if (atlas.FindRegion(att.Name) == null)
                  {
                     Debug.Log("Failed to find region: " + allTextures[k].name);
                     continue;
                  }
                     
                  Vector4 xyzout = GetUV(att);
                  Vector2 saveArea = xyzout;
                  int midx = (int)(saveArea.x * DynamicAtlas.width);
                  int midy = (int)(saveArea.y * DynamicAtlas.height);
                  // Pixels are written on the CPU; one Apply after the loop uploads them all.
                  DynamicAtlas.SetPixels(midx, midy, allTextures[k].width, allTextures[k].height, allTextures[k].GetPixels());
                  break;
               }
            }
         }
      }
      DynamicAtlas.Apply();
   }
   public void ApplyFullTexture(Texture2D newTexture, bool softwareCopy = false)
   {
      // The source always lands at the atlas origin.
      int x = 0;
      int y = 0;
      if (softwareCopy)
      {
         DynamicAtlas.SetPixels(0, 0, newTexture.width, newTexture.height, newTexture.GetPixels());
      }
      else
      {
         Graphics.CopyTexture(newTexture, 0, 0, 0, 0, newTexture.width, newTexture.height, DynamicAtlas, 0, 0, x, y);
      }
   }

   public void ApplyNewEquipment(List<EquipableItem> equipment, bool softwareCopy)
   {
      for (int i = 0; i < equipment.Count; i++)
      {
         EquipmentItemData armorData = equipment[i].MyData<EquipmentItemData>();

         for (int j = 0; j < armorData.ClothingPieces.Count; j++)
         {
            // Clothing pieces name a slot; pieces whose slot is not found are skipped.
            SlotWithAttachments slotWithAttach = GetSlot(armorData.ClothingPieces[j].Slot);
            if (slotWithAttach != null)
            {
               // A piece with no texture hides its slot instead of painting it.
               if (armorData.ClothingPieces[j].Texture == null)
               {
                  slotWithAttach.TheSlot.Attachment = null;
               }
               else
               {
                  CopyPixels(armorData.ClothingPieces[j].AttachmentName,
                     armorData.ClothingPieces[j].RealTextureWidth, armorData.ClothingPieces[j].RealTextureHeight,
                     armorData.ClothingPieces[j].Texture, slotWithAttach, softwareCopy);   
               }
            }
         }
      }
      // Hardware copies need no upload, so Apply runs only after software copies.
      if (softwareCopy)
      {
         DynamicAtlas.Apply();
      }
   }
   private void CopyPixels(string attachmentName, int realTextureWidth, int realTextureHeight, Texture2D newTexture,
      SlotWithAttachments slotWithAttach, bool softwareCopy)
   {
      bool isCapeX = attachmentName == "cape1";

      Attachment saveTheAttachment = null;
      for (int i = 0; i < slotWithAttach.Attachments.Count; i++)
      {
         // Matched by suffix, taking the first attachment whose name ends with the given name.
         if (slotWithAttach.Attachments[i].Name.EndsWith(attachmentName))
         {
            saveTheAttachment = slotWithAttach.Attachments[i];
            break;
         }
      }
      // This also catches no match at all, since a null attachment is neither type.
      if (!(saveTheAttachment is RegionAttachment) && !(saveTheAttachment is MeshAttachment))
      {
         Debug.Log("No attachment with uvs found: " + attachmentName);
         return;
      }
      Vector4 xyzout = GetUV(saveTheAttachment);
      
      Vector2 saveArea =  xyzout;
      int midx = (int)(saveArea.x * DynamicAtlas.width);
      int midy = (int)(saveArea.y * DynamicAtlas.height);
 
      if (softwareCopy)
      {
         // Unity textures start at the bottom row, so reading from y = height - realHeight takes
         // the top-left realWidth by realHeight block. Example: height 256 and real height 200
         // read rows 56 to 255, which land from midy upward.
         DynamicAtlas.SetPixels(midx, midy, realTextureWidth, realTextureHeight,
            newTexture.GetPixels(0, newTexture.height - realTextureHeight, realTextureWidth, realTextureHeight));
      }
      else
      {
         int offset = (newTexture.height - realTextureHeight);
         // The GPU copy moves the whole texture, shifted down by that offset, so the same top
         // block lands at midy.
         int targetY = midy - offset;
         Graphics.CopyTexture(newTexture, 0, 0, 0, 0, newTexture.width, newTexture.height, DynamicAtlas, 0, 0,
            (int)midx, (int)targetY);
      }
   }
   /// <summary>
   /// The UV array alternates u and v. The result is their bounding box (minU, minV, maxU, maxV): a
   /// quad with corners (0.1,0.2) and (0.3,0.4) gives (0.1, 0.2, 0.3, 0.4).
   /// </summary>
   public Vector4 GetUV(Attachment existingAttachment)
   {
      float[] uvs = null;
      if (existingAttachment is RegionAttachment)
      {
         uvs = ((RegionAttachment)existingAttachment).uvs;
      }
      else if (existingAttachment is PointAttachment)
      {
         Debug.Log("No uvs for point");
      }
      else if (existingAttachment is MeshAttachment)
      {
         uvs = ((MeshAttachment)existingAttachment).uvs;
      }

      float minX = float.MaxValue;
      float minY = float.MaxValue;
      float maxX = float.MinValue;
      float maxY = float.MinValue;
      
      for (int i = 0; i < uvs.Length; i+=2)
      {
         if (uvs[i] < minX)
         {
            minX = uvs[i];
         }
         if (uvs[i+1] < minY)
         {
            minY = uvs[i + 1];
         }
         if (uvs[i] > maxX)
         {
            maxX = uvs[i];
         }
         if (uvs[i + 1] > maxY)
         {
            maxY = uvs[i + 1];
         }
      }

      
      return new Vector4(minX, minY, maxX, maxY);
   }

   public void SetAttachmentEquipment()
   {
      
   }

   [ContextMenu("Test Attachment")]
   public void TestAttachment()
   {
      SlotWithAttachments slot = null;
      // The loop does not stop at a match, so the last slot with that name is used.
      for (int i = 0; i < AllSlotsWithAttachments.Count; i++)
      {
         if (AllSlotsWithAttachments[i].Name == TestAttachmentName)
         {
            slot = AllSlotsWithAttachments[i];
         }
      }
      
      SetData(TestSpriteAttachment, slot);
   }
   
   [ContextMenu("TestClearAttachment")]
   public void TestClearAttachment()
   {
      SlotWithAttachments slot = null;
      for (int i = 0; i < AllSlotsWithAttachments.Count; i++)
      {
         if (AllSlotsWithAttachments[i].Name == TestAttachmentName)
         {
            slot = AllSlotsWithAttachments[i];
         }
      }
      
      SetData(null, slot);
   }

   public void SetData(Sprite sprite, SlotWithAttachments slot)
   {
      // A null sprite clears the slot's attachment.
      if (sprite == null)
      {
         slot.TheSlot.Attachment = null;
         return;
      }
      Material material = SkeletonRendererRef.GetComponent<MeshRenderer>().sharedMaterial;
      // Spine's AttachmentTools helper builds a region attachment from the sprite against the
      // renderer's shared material, then replaces the slot's attachment.
      RegionAttachment attachment = sprite.ToRegionAttachmentPMAClone(material, TextureFormat.RGBA32, false, 0f);
      slot.TheSlot.Attachment = attachment;
   }
}
