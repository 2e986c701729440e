/*
 * Draws textures onto a quad that a dedicated camera renders into a caller-supplied RenderTexture.
 * First it renders the base skin texture. Then, for each equipped item's clothing piece, it finds
 * the matching Spine attachment in the avatar's slot and swaps the quad's texture and scale to
 * that piece's texture.
 */
using System.Collections.Generic;
using AlsaRa.Server;
using UnityEngine;

public class RenderClothesToTexture : MonoBehaviour
{
    public Camera RTCamera;

    public MeshRenderer MeshQuadToRender;


    public GameObject Gladiator;


    public Texture2D BaseSkin;

    public void Test()
    {
        Gladiator.GetComponent<AvatarClothesSystem>().CreateMaterial_RenderTexture();
    }

    public void RenderTexture( AvatarClothesSystem avatarClothes, Texture2D baseTexture, List<EquipableItem> equipment, RenderTexture targetTexture )
    {
        MeshQuadToRender.material.mainTexture = baseTexture;
        // The scale is one world unit per 1000 pixels, so a 2048x1024 texture gives a 2.048 by
        // 1.024 quad with the texture's aspect ratio.
        MeshQuadToRender.transform.localScale = new Vector3( baseTexture.width / 1000f, baseTexture.height / 1000f, 1  );
        MeshQuadToRender.transform.position = new Vector3( 0, 0, 0 );

        RTCamera.targetTexture = targetTexture;
        // Clearing only depth leaves the target's existing colour in place; the transparent
        // background colour is not applied under this flag.
        RTCamera.clearFlags = CameraClearFlags.Depth;
        RTCamera.backgroundColor = new Color( 0, 0, 0, 0f ); 
        RTCamera.Render();

        // After the base pass no clearing is done at all, so anything rendered into the same
        // target afterwards draws over the base.
        RTCamera.clearFlags = CameraClearFlags.Nothing;


        for( int i = 0; i < equipment.Count; i++ )
        {
            var data = equipment[ i ].MyData<EquipmentItemData>();

            for( int c = 0; c < data.ClothingPieces.Count; c++ )
            {
                var slot = avatarClothes.GetSlot(data.ClothingPieces[c].Slot);

                if( slot == null )
                {
                    Debug.Log("failed find slot:" + data.ClothingPieces[c].Slot);
                    continue;
                }

                Spine.Attachment attachment = null;

                // The match is by suffix, and the first attachment whose name ends with the
                // piece's AttachmentName wins. If none matches, attachment stays null and is
                // handed to GetUV as null.
                for( int a = 0; a < slot.Attachments.Count; a++ )
                {
                    if( slot.Attachments[a].Name.EndsWith( data.ClothingPieces[c].AttachmentName ) )
                    {
                        attachment = slot.Attachments[a];
                        break;
                    }
                }

                var uv = avatarClothes.GetUV( attachment );
                var texture = data.ClothingPieces[ c ].Texture;
                var size = new Vector2( texture.width, texture.height );

                MeshQuadToRender.material.mainTexture = texture;
                MeshQuadToRender.transform.localScale = new Vector3( texture.width / 1000f, texture.height / 1000f, 1 );
                MeshQuadToRender.transform.position = new Vector3( 0, 0, 0 );
            }
        }
    }
}
