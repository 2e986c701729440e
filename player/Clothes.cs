// What the Spine exports and the clothing art held: every skeleton's named slots, each with a region attachment placed in a 64 x 64 atlas and the atlas region behind it; the hero's bare body, race and armour textures and the weapons' and shields' clothing pieces as small textures of one colour, named after the attachment they cover, so dressing the hero paints the atlas.
using Spine;
using Spine.Unity;
using UnityEngine;

public static class Clothes
{
	public const int AtlasSize = 64;

	// Slot (and its attachment and atlas region, all of one name) and its place in the atlas, in pixels.
	static readonly (string Name, int X, int Y, int Width, int Height)[] Regions =
	{
		("body", 0, 0, 32, 32), ("head", 32, 0, 32, 32), ("helmet", 32, 32, 32, 32), ("weapon", 0, 32, 16, 32), ("shield", 16, 32, 16, 32)
	};

	public static void Rig(SkeletonDataAsset asset)
	{
		SkeletonData data = asset.GetSkeletonData(false);
		Atlas atlas = asset.atlasAssets[0].GetAtlas();
		for (int i = 0; i < Regions.Length; i++)
		{
			var region = Regions[i];
			data.Slots.Add(new SlotData(region.Name) { AttachmentName = region.Name });
			float u = region.X / (float)AtlasSize, v = region.Y / (float)AtlasSize;
			float u2 = (region.X + region.Width) / (float)AtlasSize, v2 = (region.Y + region.Height) / (float)AtlasSize;
			RegionAttachment attachment = new RegionAttachment(region.Name);
			attachment.uvs = new[] { u, v, u2, v, u2, v2, u, v2 };
			data.Skins.Items[0].AddAttachment(i, region.Name, attachment);
			atlas.Regions.Add(new AtlasRegion { name = region.Name });
		}
	}

	// The bare body; the african and egyptian heads; the tunic and the lorica (each with its helmet); the starting and the showcase shield and sword, the Gladius and the Spatha, in the order the list holds them.
	public static void Dress(ArenaBattleGenerator arena)
	{
		arena.DefaultGladiatorTexture.SetPixels(0, 0, AtlasSize, AtlasSize, Fill(AtlasSize * AtlasSize, new Color(0.9f, 0.7f, 0.55f, 1f)));
		arena.AfrikanBodyTextures = new[] { Piece("head", new Color(0.4f, 0.25f, 0.15f, 1f)) };
		arena.EgyptBodyTextures = new[] { Piece("head", new Color(0.7f, 0.5f, 0.3f, 1f)) };
		arena.PreloadedHeroSkins[0].Textures = new[] { Piece("body", new Color(0.85f, 0.8f, 0.65f, 1f)) };
		arena.PreloadedHeroSkins[1].Textures = new[] { Piece("body", new Color(0.7f, 0.1f, 0.1f, 1f)) };
		foreach (HeroGladiatorWeaponArmorSkin skin in arena.PreloadedHeroSkins)
		{
			// Each armour comes with a helmet to wear or not.
			HeroGladiatorSubskin bare = new HeroGladiatorSubskin { PreviewOnGladiator = new Texture2D(16, 16), Textures = new Texture2D[0], IsDefault = true };
			HeroGladiatorSubskin helmet = new HeroGladiatorSubskin { PreviewOnGladiator = new Texture2D(16, 16), Textures = new[] { Piece("helmet", new Color(0.5f, 0.5f, 0.5f, 1f)) } };
			skin.Subskins = new[] { new HeroGladiatorGroupSubskin { GroupId = "Helmet", SkinParts = new[] { bare, helmet } } };
		}
		Color wood = new Color(0.5f, 0.35f, 0.2f, 1f);
		Color iron = new Color(0.6f, 0.6f, 0.65f, 1f);
		(string Slot, Color Colour)[] pieces = { ("shield", wood), ("weapon", iron), ("shield", new Color(0.8f, 0.1f, 0.1f, 1f)), ("weapon", Color.yellow), ("weapon", Color.white), ("weapon", Color.black) };
		for (int i = 0; i < pieces.Length; i++)
		{
			Texture2D texture = Piece(pieces[i].Slot, pieces[i].Colour);
			arena.PreloadedHeroWeaponsAndShields[i].GetComponent<EquipmentItemData>().ClothingPieces.Add(new EquipmentItemData.ClothingPieceData
			{
				Slot = pieces[i].Slot, AttachmentName = pieces[i].Slot, Texture = texture, RealTextureWidth = texture.width, RealTextureHeight = texture.height
			});
		}
	}

	// A texture of one colour, the size of the region it covers.
	static Texture2D Piece(string region, Color colour)
	{
		var place = System.Array.Find(Regions, r => r.Name == region);
		Texture2D texture = new Texture2D(place.Width, place.Height) { name = region };
		texture.SetPixels(0, 0, place.Width, place.Height, Fill(place.Width * place.Height, colour));
		return texture;
	}

	static Color[] Fill(int count, Color colour)
	{
		Color[] pixels = new Color[count];
		System.Array.Fill(pixels, colour);
		return pixels;
	}
}
