// Stand-in for spine-unity's Spine.Unity.Modules.AttachmentTools sprite extensions (attachment covering the sprite's cloned texture).
using UnityEngine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SpriteAttachmentExtensions
    {
        public static RegionAttachment ToRegionAttachmentPMAClone(this Sprite sprite, Material materialPropertySource, TextureFormat textureFormat = TextureFormat.RGBA32, bool mipmaps = false, float rotation = 0f)
        {
            // Material, format and mipmaps are ignored: no premultiplied texture is cloned, unlike
            // spine-unity.
            RegionAttachment attachment = new RegionAttachment(sprite.name);
            attachment.uvs = new float[] { 0f, 0f, 1f, 0f, 1f, 1f, 0f, 1f };
            attachment.Rotation = rotation;
            return attachment;
        }
    }
}
