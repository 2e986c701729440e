/*
 * Picks which object under a screen point counts as hit. Every raycast hit with a MeshRenderer is
 * kept only if it carries a Spine SkeletonAnimation or the texture around its hit UV is opaque
 * enough, and among those the camera's SortingLayers component decides which is in front.
 * IntersectSkeleton does the same opacity test per triangle of a Spine mesh, using
 * TestIntersection (a Möller–Trumbore ray–triangle test) to get barycentric coordinates and
 * interpolate the UV. All methods are static, and the only shared state is the epsilon threshold.
 */
using UnityEngine;


public class Intersections
{

    /// <summary>
    /// Smallest determinant TestIntersection accepts; smaller or negative values mean the ray is
    /// parallel to the triangle or meets it from the other winding, and the triangle is rejected.
    /// </summary>
    static float epsilon = 0.0001f;

    /// <summary>
    /// topMostHit is overwritten only when a candidate is accepted; if none is, the caller's value
    /// is left as it was and null is returned.
    /// </summary>
    public static GameObject RayCastTopMostObject(RaycastHit[] hitInfo, Camera activeCamera, ref RaycastHit topMostHit)
    { 
        // Without the SortingLayers component there is no way to rank hits, so nothing is
        // returned.
        var sortingLayers = activeCamera.GetComponent<SortingLayers>();

        if(sortingLayers == null)
        {
            Debug.Log("Camera must have sorting layers");
            return null;
        }
        
        Collider topMoteCollider = null;

        for(int i = 0; i < hitInfo.Length; i++)
        {
            var collider = hitInfo[i].collider;

            if (collider.GetComponent<MeshRenderer>() == null)
                continue;

            // Spine skeleton animations are accepted without the alpha check; other objects must
            // be opaque near the hit's texture coordinate.
            if(collider.GetComponent<Spine.Unity.SkeletonAnimation>() != null || IsPixelAreaVisibleEnough(collider.gameObject, hitInfo[i].textureCoord))
            {
                if (topMoteCollider != null)
                {
                    // A later hit replaces the current one only if its sorting layer ranks higher,
                    // or on the same layer its z is less or equal; so with equal layer and z, the
                    // later hit in the array wins.
                    var result = sortingLayers.IsLeftColliderInFrontOfRightCollider(collider, topMoteCollider);
                    if(result)
                    {
                        topMoteCollider = collider; 

                        topMostHit = hitInfo[i];
                    }                        
                }
                else
                {
                    topMoteCollider = collider; 

                    topMostHit = hitInfo[i];
                }
            }
        }
         
        if (topMoteCollider != null)
            return topMoteCollider.gameObject;
        return null;
    }

    

    public static GameObject RayCastTopMostObject(Camera activeCamera, Vector2 mousePosition, ref RaycastHit topMostHit)
    { 
        // RaycastAll returns hits in no guaranteed order, so they are ranked by the other overload
        // instead of taking the first one.
        RaycastHit[] hitInfo = Physics.RaycastAll(activeCamera.GetComponent<Camera>().ScreenPointToRay(mousePosition)) ;  
        return RayCastTopMostObject(hitInfo, activeCamera, ref topMostHit);
    }

    public static bool IntersectSkeleton(Spine.Unity.SkeletonRenderer skeleton, Ray ray )
    {
         
        var vertices = skeleton.LastKnownVertices;
        var uvs = skeleton.LastKnownUVs;
         
        float dist = 0.0f;
        Vector2 bary = Vector2.zero;

        // Triangle indices come in threes, so stepping by 3 makes i, i+1 and i+2 one triangle.
        for (int i = 0; i < skeleton.LastKnownTriangles.Count; i+=3)
        { 
            int index0 = i;
            int index1, index2;

            // With any nonzero y rotation the second and third vertices swap, reversing the
            // winding so the one-sided test in TestIntersection still accepts the triangles.
            if(skeleton.gameObject.transform.rotation.eulerAngles.y != 0f)
            {
                index1 = i + 2;
                index2 = i + 1;
            } else {
                index1 = i + 1;
                index2 = i + 2;
            }
            
            var pt0 = skeleton.transform.TransformPoint(vertices[skeleton.LastKnownTriangles[index0]]); 
            var pt1 = skeleton.transform.TransformPoint(vertices[skeleton.LastKnownTriangles[index1]]); ;
            var pt2 = skeleton.transform.TransformPoint(vertices[skeleton.LastKnownTriangles[index2]]);  ;

            var uv0 = uvs[skeleton.LastKnownTriangles[index0]];
            var uv1 = uvs[skeleton.LastKnownTriangles[index1]];
            var uv2 = uvs[skeleton.LastKnownTriangles[index2]];

            if( TestIntersection(pt0, pt1, pt2, ray, out dist, out bary))
            {
                // Barycentric interpolation: bary (0.25, 0.5) gives uv0 + 0.25*(uv1-uv0) +
                // 0.5*(uv2-uv0).
                var uv = uv0 + (uv1 - uv0) * bary.x + (uv2 - uv0) * bary.y;

                // The first triangle whose interpolated texel is visible ends the search; hits on
                // transparent parts keep looking at further triangles.
                if(IsPixelAreaVisibleEnough(skeleton.gameObject, uv))
                    return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// On every rejected path dist stays at Infinity and baryCoord at zero.
    /// </summary>
    public static bool TestIntersection(Vector3 trianglePt0, Vector3 trianglePt1, Vector3 TrianglePt2, Ray ray, out float dist, out Vector2 baryCoord)
    { 
            baryCoord = Vector2.zero;
            dist = Mathf.Infinity;

            var edge0 = trianglePt1 - trianglePt0;
            var edge1 = TrianglePt2 - trianglePt0;
            var h = Vector3.Cross(ray.direction, edge1);
            var a = Vector3.Dot(edge0, h);
            if (a < epsilon)
                return false;

            var s = ray.origin - trianglePt0;
            var u = Vector3.Dot(s, h);
            // u and v are barycentrics scaled by a; the point lies inside the triangle only when u
            // ≥ 0, v ≥ 0 and u+v ≤ a. Checking before dividing means a miss never pays for the
            // division.
            if (u < 0 || u > a)
                return false;

            var q = Vector3.Cross(s, edge0);
            var v = Vector3.Dot(ray.direction, q);
            if (v < 0 || u + v > a)
                return false;

            // dist is the ray parameter, measured in multiples of ray.direction's length.
            dist = Vector3.Dot(edge1, q);
            var oneOverA = 1.0f / a;
            dist *= oneOverA;
            baryCoord.x = u * oneOverA;
            baryCoord.y = v * oneOverA;
            return true;

    }

    /// <summary>
    /// Samples a 5x5 block of texels centred on the UV, shifted by the material's main texture
    /// offset, and returns true when the largest alpha found exceeds 0.05. Texels outside the
    /// texture are skipped. An unreadable texture makes GetPixel throw; this is logged and ignored,
    /// and if every sample fails, alpha stays 0 and the result is false.
    /// </summary>
    public static bool IsPixelAreaVisibleEnough(GameObject gameObjectWithRenderer, Vector2 texCoord)
        {

            if (gameObjectWithRenderer.GetComponent<Renderer>() == null)
                return false;

            Material mat = gameObjectWithRenderer.GetComponent<Renderer>().sharedMaterial;
            Texture2D tex = (Texture2D)mat.mainTexture;
            
            if (tex == null)
                return false;

            if (gameObjectWithRenderer.transform.localScale.x < 0)
            {
                var temp = texCoord.y;
                texCoord.y = temp;
            }

            // Example: u 0.5 on a 256-wide texture with zero offset gives x=128; the cast
            // truncates toward zero.
            int x = (int)((texCoord.x + mat.mainTextureOffset.x) * tex.width);
            int y = (int)((texCoord.y + mat.mainTextureOffset.y) * tex.height);
             
            float alpha = 0;
            for (int dy = -2; dy < 3; dy++)
            {
                for (int dx = -2; dx < 3; dx++)
                {
                    if (x + dx >= 0 && x + dx < tex.width
                        && y + dy >= 0 && y + dy < tex.height)
                    {
                        try
                        {
                            Color pixel = tex.GetPixel(x + dx, y + dy);
                            
                            if (pixel.a >= alpha)
                            {
                                alpha = pixel.a;
                            }
                        }
                        catch (System.Exception)
                        {
                            Debug.Log(tex.name + ", " + tex.format.ToString());
                        } 
                    }
                }
            }

            if (alpha <= 0.05f)
            {
                return false;
            }
            return true;
        }

}
