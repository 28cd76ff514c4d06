// Stand-in for the 2D physics engine's trigger contacts (no simulation): after FixedUpdate the
// player reports which Collider2D pairs touch, by plain circle and box extents around the objects'
// positions, and sends OnTriggerEnter2D / OnTriggerExit2D(other) to both objects when a pair starts
// or stops touching (one of the two a trigger, and they on different rigidbodies, one at least).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static partial class Player
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static void ReportContacts()
        {
            var colliders = Objects.Where(g => g.inWorld && g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody || b.attachedRigidbody)
                        && a.attachedRigidbody != b.attachedRigidbody && Overlap(a, b))
                        now.Add((a, b));
                }
            var was = touching;
            touching = now;
            // A destroyed object can no longer take or be handed a message.
            foreach (var (a, b) in was.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Contact("OnTriggerExit2D", a, b);
            foreach (var (a, b) in now.Where(p => !was.Contains(p)).ToList()) Contact("OnTriggerEnter2D", a, b);
        }

        static void Contact(string message, Collider2D a, Collider2D b)
        {
            a.gameObject.SendMessage(message, b);
            if (b) b.gameObject.SendMessage(message, a);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = Center(b) - Center(a);
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return d.magnitude < ca.radius + cb.radius;
            Vector2 ea = Extents(a), eb = Extents(b);
            return Mathf.Abs(d.x) < ea.x + eb.x && Mathf.Abs(d.y) < ea.y + eb.y;
        }

        static Vector2 Center(Collider2D c) => (Vector2)c.transform.position + c.offset;

        static Vector2 Extents(Collider2D c) => c switch
        {
            CircleCollider2D k => new Vector2(k.radius, k.radius),
            BoxCollider2D k => k.size / 2,
            CapsuleCollider2D k => k.size / 2,
            _ => Vector2.zero,
        };
    }
}
