// Stand-in for the Unity engine: rays against axis-aligned boxes.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active box that the ray meets within maxDistance (faces included), passing over
        /// any box that holds the origin strictly inside.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default;
            float length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x / length, direction.y / length, direction.z / length };
            bool found = false;
            foreach (GameObject go in Engine.objects)
            {
                Collider c = go.GetComponent<Collider>();
                // Only the first Collider on each object is tested, and colliders have no enabled
                // flag; Unity tests every enabled collider an object carries.
                if (c == null || !go.activeInHierarchy) continue;
                Engine.Box(c, out float[] min, out float[] max);
                bool inside = true;
                float enter = 0f, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    inside &= o[i] > min[i] && o[i] < max[i];
                    if (d[i] == 0f)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) exit = -1f;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || enter > exit || enter > maxDistance || (found && enter >= hit.distance)) continue;
                hit = new RaycastHit { collider = c, distance = enter };
                found = true;
            }
            return found;
        }
    }
}
