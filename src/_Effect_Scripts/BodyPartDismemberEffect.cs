/*
 * Runs a one-shot 2D physics effect that throws cut-off body pieces (the Groups) and hides the
 * matching parts on the creature's Spine skeleton. Awake builds a textured quad per mesh region.
 * HandleSpineMesh binds the creature: it gives the quads the creature's atlas and scale and hides
 * the matching skeleton slots. ManualAfterPlay turns off collisions between pieces and with other
 * live instances of the effect, then pushes every active piece. Play starts a timer, and Update
 * uses it to freeze all pieces after DisablePhysicsAfterTime seconds.
 */
using System;
using System.Collections.Generic;
using AlsaRa.Server;
using UnityEngine;

public class BodyPartDismemberEffect : IVisualEffect
{
   /// <summary>
   /// Each region's UV bounds feed BuildQuad, and its MeshFilters receive the creature atlas in
   /// LoadTexture and HandleSpineMesh.
   /// </summary>
   public HeadRollEffect.MeshRegionData[] MeshRegions;
   bool                 IsPlaying;
   public GameObject    SpineMesh;
   public Vector3       Force;
   /// <summary>
   /// The accessors below assume at least four groups, in the order head, shield, weapon, helmet.
   /// </summary>
   public GameObject[]  Groups;
   /// <summary>
   /// Enabled by the Activate methods; DisableCollidersBetween2Effects keeps it from touching other
   /// effects' pieces.
   /// </summary>
   public GameObject    FloorCollider;
   float                TimeStarted;
   public float         DefaultAngular;
   public const float   DisablePhysicsAfterTime = 4;

   public CreatureForwardDirectionId ForwardDirection = CreatureForwardDirectionId.Right;
   
   public GameObject HelmetOnly { get { return Groups[3];}}
   public GameObject HelmetAndHead { get { return Groups[0];}}
   public GameObject ShieldGroup { get { return Groups[1];}}
   public GameObject WeaponGroup { get { return Groups[2];}}


   GameObject bloodSpawn;
   [ContextMenu("LoadTexture")]
   public void LoadTexture()
   {
      // Scale is multiplied rather than assigned, so each call compounds it: a root x-scale of 0.5
      // applied twice leaves the quad at 0.25.
      for (int i = 0; i < MeshRegions.Length; i++)
      {
         if (MeshRegions[i].MeshFilterMesh == null)
         {
            continue;
         }
         MeshRegions[i].MeshFilterMesh.GetComponent<DefaultMeshRenderer>().SetValues(SpineMesh.GetComponent<AvatarClothesSystem>().DynamicAtlas);
         MeshRegions[i].MeshFilterMesh.transform.localScale *= SpineMesh.GetComponent<CreatureClientObject>().VisualsRoot.transform.localScale.x;
         if (MeshRegions[i].ExtraMeshFilterMesh != null)
         {
            MeshRegions[i].ExtraMeshFilterMesh.GetComponent<DefaultMeshRenderer>().SetValues(SpineMesh.GetComponent<AvatarClothesSystem>().DynamicAtlas);
            MeshRegions[i].ExtraMeshFilterMesh.transform.localScale *= SpineMesh.GetComponent<CreatureClientObject>().VisualsRoot.transform.localScale.x;
         }
      }
   }
   
   [ContextMenu("Make Mesh")]
   public void BuildQuad()
   {
      
      // Each region's mesh is replaced with a unit quad that samples only that region's UV
      // rectangle of whatever atlas its renderer holds.
      for (int i = 0; i < MeshRegions.Length; i++)
      {
         
         if (MeshRegions[i].MeshFilterMesh == null)
         {
            continue;
         }
         MeshRegions[i].MeshFilterMesh.sharedMesh = BuildQuad(1, 1, MeshRegions[i].QuadUVStart, MeshRegions[i].QuadUVEnd);
         if (MeshRegions[i].ExtraMeshFilterMesh != null)
         {
            MeshRegions[i].ExtraMeshFilterMesh.sharedMesh = BuildQuad(1, 1, MeshRegions[i].QuadUVStart, MeshRegions[i].QuadUVEnd);
         }
      }
   }
   void Awake()
   {
      BuildQuad();
   }


   [ContextMenu("Play")]
   public override void Play()
   {
      // Update reads both fields; until this runs, the physics shutdown never fires.
      IsPlaying = true;
      TimeStarted = Time.time;
   }

   public override void ManualAfterPlay()
   {
      base.ManualAfterPlay();
      IgnoreCollisionsWithAllOtherDecapitationColliders();
      // The conversion to Vector2 drops Force.z.
      Vector2 v = Force;
      if (ForwardDirection == CreatureForwardDirectionId.Left)
      {
         // Mirrored so the pieces fly the way a left-facing creature faces.
         v.x *= -1;
      }

      // Example: Force (100, 200), left-facing, rolls 1.2 and 1.1, giving v = (-120, 220). The
      // same v goes to every active group.
      v.x *= UnityEngine.Random.Range(0.8f, 1.8f);
      v.y *= UnityEngine.Random.Range(1.0f, 1.4f);
         
      for (int i = 0; i < Groups.Length; i++)
      {
         if (Groups[i].activeInHierarchy)
         {
            // Each piece's spin damping is its own roll of 0.7 to 1.2 times DefaultAngular, so
            // pieces pushed alike still settle differently.
            Groups[i].GetComponent<Rigidbody2D>().angularDrag = DefaultAngular * UnityEngine.Random.Range(0.7f, 1.2f);
            Groups[i].GetComponent<Rigidbody2D>().AddForce(v);   
         }
      }
   }

   public void ActivateShieldAndWeapon()
   {
      for (int i = 0; i < Groups.Length; i++)
      {
         // Groups are matched by the shield reference or by a name prefix, not by WeaponGroup;
         // every other group, head included, is switched off.
         if (Groups[i] == ShieldGroup || Groups[i].name.StartsWith("Weapons"))
         {
            Groups[i].SetActive(true);
         }
         else
         {
            Groups[i].SetActive(false);
         }
      }
      FloorCollider.SetActive(true);
   }

   public void ActivateHelmetOnly()
   {
      for (int i = 0; i < Groups.Length; i++)
      {
         if (Groups[i] == HelmetOnly)
         {
            Groups[i].SetActive(true);
         }
         else
         {
            Groups[i].SetActive(false);
         }
      }
      FloorCollider.SetActive(true);
   }

   /// <summary>
   /// Ignores both floors against each other, every piece pair across the two effects, and each
   /// piece against the other effect's floor, so one effect's debris neither hits nor lands on
   /// another's. Each group and floor must carry a Collider2D.
   /// </summary>
   void DisableCollidersBetween2Effects(BodyPartDismemberEffect left, BodyPartDismemberEffect right)
   {
      Physics2D.IgnoreCollision((left.FloorCollider.GetComponent<Collider2D>()), (right.FloorCollider.GetComponent<Collider2D>()));
      for (int i = 0; i < left.Groups.Length; i++)
      {
         for (int o = 0; o < right.Groups.Length; o++)
         {
            Physics2D.IgnoreCollision(left.Groups[i].GetComponent<Collider2D>(), right.Groups[o].GetComponent<Collider2D>());
         }
      }

      for (int i = 0; i < right.Groups.Length; i++)
      {
         Physics2D.IgnoreCollision(right.Groups[i].GetComponent<Collider2D>(), (left.FloorCollider.GetComponent<Collider2D>()));
      }
      for (int i = 0; i < left.Groups.Length; i++)
      {
         Physics2D.IgnoreCollision(left.Groups[i].GetComponent<Collider2D>(), (right.FloorCollider.GetComponent<Collider2D>()));
      }
      
   }
   void IgnoreCollisionsWithAllOtherDecapitationColliders()
   {
      // Every distinct ordered pair inside this effect is ignored, so the pieces pass through one
      // another.
      for (int i = 0; i < Groups.Length; i++)
      {
         for (int o = 0; o < Groups.Length; o++)
         {
            if (Groups[i] == Groups[o])
            {
               continue; //collider to collider in the same one automatic
            }
            Physics2D.IgnoreCollision(Groups[i].GetComponent<Collider2D>(), Groups[o].GetComponent<Collider2D>());
         }
      }

      if (VisualEffectsManagement.Instance != null)
      {
         // Without the manager instance, only collisions inside this effect are turned off.
         List<GameObject> allOfMe = VisualEffectsManagement.Instance.GetAllInstancesOf("BodyDismemberEffect");
         for (int i = 0; i < allOfMe.Count; i++)
         {
            if (allOfMe[i] == gameObject)
            {
               continue; //collider to collider in the same one automatic
            }
            DisableCollidersBetween2Effects(this, allOfMe[i].GetComponent<BodyPartDismemberEffect>());
         }         
      }
   }

   /// <summary>
   /// Runs the same atlas and scale step as LoadTexture, then hides on the skeleton each slot named
   /// like an active child under the first child of an active group. Passing null only clears
   /// SpineMesh.
   /// </summary>
   public void HandleSpineMesh(GameObject target)
   {
      SpineMesh = target;
      if (SpineMesh != null)
      {
         for (int i = 0; i < MeshRegions.Length; i++)
         {
            if (MeshRegions[i].MeshFilterMesh == null)
            {
               continue;
            }
            MeshRegions[i].MeshFilterMesh.GetComponent<DefaultMeshRenderer>().SetValues(SpineMesh.GetComponent<AvatarClothesSystem>().DynamicAtlas);
            MeshRegions[i].MeshFilterMesh.transform.localScale *= SpineMesh.GetComponent<CreatureClientObject>().VisualsRoot.transform.localScale.x;
            if (MeshRegions[i].ExtraMeshFilterMesh != null)
            {
               MeshRegions[i].ExtraMeshFilterMesh.GetComponent<DefaultMeshRenderer>().SetValues(SpineMesh.GetComponent<AvatarClothesSystem>().DynamicAtlas);
               MeshRegions[i].ExtraMeshFilterMesh.transform.localScale *= SpineMesh.GetComponent<CreatureClientObject>().VisualsRoot.transform.localScale.x;
            }
         }
         for (int o = 0; o < Groups.Length; o++)
         {
            if (Groups[o].activeInHierarchy)
            {
               for (int i = 0; i < Groups[o].transform.GetChild(0).childCount; i++)
               {
                  if (Groups[o].transform.GetChild(0).GetChild(i).gameObject.activeInHierarchy)
                  {
                     string regionName = Groups[o].transform.GetChild(0).GetChild(i).name;
                     SpineMesh.GetComponent<AvatarClothesSystem>().Hide(regionName);
                  }
               }   
            }
         }         
      }
   }
   
   /// <summary>
   /// Stops only the timer and the per-frame hiding; pieces keep simulating.
   /// </summary>
   public override void Stop()
   {
      IsPlaying = false;
   }
   void Update()
   {
      if (IsPlaying)
      {
         // After four seconds the component disables itself, so Update stops after this frame.
         // Active pieces and the floor stop colliding and simulating and stay where they lie.
         if (Time.time - TimeStarted >= DisablePhysicsAfterTime)
         {
            enabled = false;
            for (int i = 0; i < Groups.Length; i++)
            {
               if (Groups[i].activeInHierarchy)
               {
                  Groups[i].GetComponent<Collider2D>().enabled = false;
                  Groups[i].GetComponent<Rigidbody2D>().simulated = false;
                  Groups[i].GetComponent<Rigidbody2D>().isKinematic = true;   
               }
            }

            FloorCollider.GetComponent<Collider2D>().enabled = false;
         }

         // While playing, the skeleton slots are hidden again each frame, not only once in
         // HandleSpineMesh.
         if (SpineMesh != null)
         {
            for (int o = 0; o < Groups.Length; o++)
            {
               if (Groups[o].activeInHierarchy)
               {
                  for (int i = 0; i < Groups[o].transform.GetChild(0).childCount; i++)
                  {
                     if (Groups[o].transform.GetChild(0).GetChild(i).gameObject.activeInHierarchy)
                     {
                        string regionName = Groups[o].transform.GetChild(0).GetChild(i).name;
                        SpineMesh.GetComponent<AvatarClothesSystem>().Hide(regionName);
                     }
                  }   
               }
            }
         }         
      }
   }
    
   
   /// <summary>
   /// Vertices are centred on the origin: width 1 gives x = -0.5 and 0.5. Each corner takes the
   /// matching corner of the UV rectangle. The triangles (0,1,2) and (3,2,1) cover the quad, and
   /// all normals point along +z.
   /// </summary>
   Mesh BuildQuad( float width, float height, Vector2 uvStart, Vector2 uvEnd)
   {
      Mesh quad = new Mesh();
      Vector3[] vertices = new Vector3[4];

      float Halfheight = height * 0.5f;
      float Halfwidth = width * 0.5f;
      vertices[0] = new Vector3(-Halfwidth, -Halfheight, 0);
      vertices[1] = new Vector3(-Halfwidth, Halfheight, 0);
      vertices[2] = new Vector3(Halfwidth, -Halfheight, 0);
      vertices[3] = new Vector3(Halfwidth, Halfheight, 0);

      
      Vector2[] uv = new Vector2[vertices.Length];
      uv[0] = new Vector2(uvStart.x,uvStart.y);
      uv[1] = new Vector2(uvStart.x,uvEnd.y);
      uv[2] = new Vector2(uvEnd.x,uvStart.y);
      uv[3] = new Vector2(uvEnd.x,uvEnd.y);
      
      int[] tris = new int[]
      {
         0, 1,2,3,2, 1
      };

      Vector3[] normals = new Vector3[vertices.Length];
      for (int i = 0; i < normals.Length; i++)
      {
         normals[i] = Vector3.forward;
      }
      
      quad.vertices = vertices;
      quad.uv = uv;
      quad.triangles = tris;
      quad.normals = normals;
      return quad;
   }
}
