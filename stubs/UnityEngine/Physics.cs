// Stand-in for the Unity engine: box colliders, trigger enter/exit each frame and Linecast against the boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_IsTrigger;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        internal virtual Bounds Box => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }
        /// <summary>
        /// The box ignores the transform's scale, and rotation moves only the centre while the box
        /// stays axis-aligned; in Unity a BoxCollider's size is scaled and turned with its
        /// transform.
        /// </summary>
        internal override Bounds Box => new Bounds(transform.position + transform.rotation * center, size);
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.Components(false).OfType<Collider>().ToList();

        /// <summary>The nearest box that the segment crosses, leaving out boxes that hold its start.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var c in Colliders())
            {
                var box = c.Box;
                if (box.Contains(start) || !Enters(start, end - start, box, out float t) || t >= nearest) continue;
                nearest = t;
                hitInfo.transform = c.transform;
            }
            return hitInfo.transform != null;
        }

        static bool Enters(Vector3 start, Vector3 direction, Bounds box, out float enter)
        {
            enter = 0;
            float exit = 1;
            float[] s = { start.x, start.y, start.z }, d = { direction.x, direction.y, direction.z };
            float[] min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-7f) { if (s[i] < min[i] || s[i] > max[i]) return false; continue; }
                float a = (min[i] - s[i]) / d[i], b = (max[i] - s[i]) / d[i];
                enter = Mathf.Max(enter, Mathf.Min(a, b));
                exit = Mathf.Min(exit, Mathf.Max(a, b));
            }
            return enter <= exit;
        }

        /// <summary>Sends OnTriggerEnter/OnTriggerExit to both objects when a trigger box starts or stops touching another box.</summary>
        internal static void Tick()
        {
            // Trigger messages go out here with no Rigidbody on either object, whereas Unity sends
            // OnTriggerEnter and OnTriggerExit only when at least one of the two colliders has a
            // Rigidbody.
            var all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in all.Where(c => c.isTrigger))
                foreach (var b in all)
                    if (a.gameObject != b.gameObject && a.Box.Intersects(b.Box)) now.Add(a.id < b.id ? (a, b) : (b, a));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) Notify(a, b, "OnTriggerEnter");
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList()) Notify(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Notify(Collider a, Collider b, string message)
        {
            if (a && b)
            {
                Engine.Send(a.gameObject, message, b);
                Engine.Send(b.gameObject, message, a);
            }
        }

        internal static void ResetState() => touching.Clear();
    }
}
