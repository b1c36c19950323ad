// A stand-in for the Unity engine: meshes, renderers, colliders and ray casts against mesh colliders.
using System;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum MeshTopology
    {
        Triangles,
        Lines
    }

    public class Mesh : Object
    {
        private int[] indices = new int[0];
        private MeshTopology topology = MeshTopology.Triangles;

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];

        // Empty while the mesh holds lines instead of triangles.
        public int[] triangles
        {
            get => topology == MeshTopology.Triangles ? indices : new int[0];
            set => SetIndices(value, MeshTopology.Triangles, 0);
        }

        /// <summary>
        /// The submesh argument is ignored and one unchecked index list is kept, unlike Unity,
        /// which keeps indices per submesh and rejects out-of-range ones.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            this.indices = indices;
            this.topology = topology;
        }

        // Nothing is lit or rendered here, so no normals are kept.
        public void RecalculateNormals()
        {
        }
    }

    public class Material : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        /// <summary>
        /// mesh and sharedMesh are one object here, unlike Unity, whose mesh getter gives the
        /// filter its own copy on first use.
        /// </summary>
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Reading material gives the very object that was set, unlike Unity, which copies a shared
        /// material on first read.
        /// </summary>
        public Material material { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        internal float distance;
    }

    public static class Physics
    {
        // Nothing to bake: ray casts read the mesh as it is.
        public static void BakeMesh(int meshID, bool convex)
        {
        }

        // The ray against the front faces of every active mesh collider in world space; the
        // nearest hit wins.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (MeshCollider c in Object.FindObjectsByType<MeshCollider>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
            {
                if (c.sharedMesh == null)
                {
                    continue;
                }
                Transform t = c.transform;
                Vector3[] v = c.sharedMesh.vertices.Select(p => t.position + t.rotation * Vector3.Scale(t.localScale, p)).ToArray();
                int[] tri = c.sharedMesh.triangles;
                for (int i = 0; i + 2 < tri.Length; i += 3)
                {
                    Vector3 a = v[tri[i]];
                    Vector3 n = Vector3.Cross(v[tri[i + 1]] - a, v[tri[i + 2]] - a);
                    float facing = Vector3.Dot(ray.direction, n);
                    if (facing >= 0)
                    {
                        continue;
                    }
                    float d = Vector3.Dot(a - ray.origin, n) / facing;
                    Vector3 p = ray.origin + ray.direction * d;
                    if (d < 0 || d >= hit.distance || !Inside(p, a, v[tri[i + 1]], v[tri[i + 2]], n))
                    {
                        continue;
                    }
                    hit = new RaycastHit { point = p, collider = c, distance = d };
                }
            }
            return hit.collider != null;
        }

        private static bool Inside(Vector3 p, Vector3 a, Vector3 b, Vector3 c, Vector3 n) =>
            Vector3.Dot(Vector3.Cross(b - a, p - a), n) >= 0
            && Vector3.Dot(Vector3.Cross(c - b, p - b), n) >= 0
            && Vector3.Dot(Vector3.Cross(a - c, p - c), n) >= 0;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
