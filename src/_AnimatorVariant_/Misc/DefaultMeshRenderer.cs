/*
 * Gives a MeshRenderer its own copy of a material, built on first use from the renderer's shared
 * material or DefaultMaterial, and pushes this component's Texture, Color and UV offset into that
 * copy. SetValues and SetAlpha update the copy on demand. With UpdateEveryFrame, Update also picks
 * up inspector edits by comparing against the last values pushed. The main texture offset is
 * either fixed or scrolled by UVAnimationSpeed, and it is written only when it changes. OnDestroy
 * detaches and destroys the copy and flags the component so the copy is not rebuilt.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class DefaultMeshRenderer : MonoBehaviour
{
    public bool UpdateEveryFrame = false;
    public Material DefaultMaterial;

    public Texture2D Texture;
    public Color Color;
    public Vector2 UVAnimationSpeed; 
    public Vector2 UVOffset;

    private bool isDestroyed = false;
    [NonSerialized]
    private Material _instanceMaterial;
    /// <summary>
    /// The first access replaces the renderer's shared material with the copy. After OnDestroy this
    /// returns null, so writes through it fail.
    /// </summary>
    Material InstanceMaterial
    {
        get
        {
            if (isDestroyed)
                return null;
            if (_instanceMaterial == null)
            {
                var medium = GetComponent<MeshRenderer>().sharedMaterial;

                if (medium == null)
                {
                    medium = DefaultMaterial;
                }

                _instanceMaterial = new Material(medium);
                _instanceMaterial.name = "Instance(M) - " + name;
                _instanceMaterial.color = Color;
                _instanceMaterial.mainTexture = Texture;
                GetComponent<MeshRenderer>().sharedMaterial = _instanceMaterial;
            }

            return _instanceMaterial;
        }
    }

    /// <summary>
    /// Last values written to the material; Update compares against them to skip redundant writes.
    /// </summary>
    private Vector2 lastUVOffsetSet;
    private Texture lastTextureSet;
    private Color lastColorSet;


    void OnDestroy()
    {
        isDestroyed = true;
        GetComponent<MeshRenderer>().sharedMaterial = null;
        GetComponent<MeshRenderer>().material = null;

        if (DefaultMaterial.mainTexture == Texture)
        {
            DefaultMaterial.mainTexture = null;
        }
        
        if (_instanceMaterial != null)
        {
            UnityEngine.Object.Destroy(_instanceMaterial);
            _instanceMaterial = null;
        }

        if (Texture != null)
        {
            Texture = null;
        }
    }

    /// <summary>
    /// Clearing _instanceMaterial forces the getter to copy again; because the renderer's slots
    /// were just set to null, the new copy comes from DefaultMaterial.
    /// </summary>
    [ContextMenu("Remake Material")]
    public void RemakeMaterial()
    {
        GetComponent<MeshRenderer>().sharedMaterial = null;
        GetComponent<MeshRenderer>().material = null;
        _instanceMaterial = null;

        InstanceMaterial.mainTexture = Texture;
        InstanceMaterial.color = Color;
    }

   

    /// <summary>
    /// Unity calls this when the component is reset; pointing the renderer at DefaultMaterial first
    /// makes the rebuilt copy start from it.
    /// </summary>
    public void Reset()
    {
        Color = Color.white;
        _instanceMaterial = null;
        GetComponent<MeshRenderer>().material = null; 
        GetComponent<MeshRenderer>().sharedMaterial = DefaultMaterial;

        InstanceMaterial.color = Color.white;
        InstanceMaterial.mainTexture = Texture;
    }

    void Awake()
    {
        InstanceMaterial.mainTexture = Texture;
        InstanceMaterial.color = Color;
    }

    public void SetAlpha(float alpha)
    {
        // Color is a struct field, so this edits the stored value before it is pushed to the
        // material.
        Color.a = alpha;
        SetValues(Texture, Color);
    }

    public void SetValues(Texture2D texture, Color color )
    {
        Texture = texture;
        Color = color;

        InstanceMaterial.mainTexture = texture;
        InstanceMaterial.color = color;

        lastTextureSet = Texture;
        lastColorSet = Color;
    }

    public void SetValues(Texture2D texture)
    {
        Texture = texture;

        InstanceMaterial.mainTexture = texture;

        lastTextureSet = Texture;
    }

    void Update()
    {
        if (UpdateEveryFrame)
        {
            if(lastTextureSet != Texture)
            {
                InstanceMaterial.mainTexture = Texture;
                lastTextureSet = Texture;
            }

            if(lastColorSet != Color)
            {
                InstanceMaterial.color = Color;
                lastColorSet = Color;
            }
        }

        if (UVAnimationSpeed != Vector2.zero)
        {
            // The offset grows with total time, e.g. speed (0.1, 0) at 5 s gives UVOffset + (0.5,
            // 0).
            var target = UVOffset + (UVAnimationSpeed * Time.time);
            if (target != lastUVOffsetSet)
                InstanceMaterial.SetTextureOffset("_MainTex", target);
            lastUVOffsetSet = target;
        } else
        {
            if (UVOffset != lastUVOffsetSet)
                InstanceMaterial.SetTextureOffset("_MainTex", UVOffset);
            lastUVOffsetSet = UVOffset;
        }
        
    }
}
