// Stands in for part of Unity's engine: plain 2D physics. Bodies fall and move by their velocity,
// are pushed vertically out of static boxes, and trigger overlaps send OnTriggerEnter2D/Exit2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Engine.Live<BoxCollider2D>().FirstOrDefault(b => (layerMask & 1 << b.gameObject.layer) != 0
                && Math.Abs(point.x - b.transform.position.x) <= b.size.x / 2 + radius
                && Math.Abs(point.y - b.transform.position.y) <= b.size.y / 2 + radius);
        }

        /// <summary>
        /// Box sizes are taken as world units whatever the object's scale, whereas Unity scales a
        /// collider with its transform.
        /// </summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) < (a.size.x + b.size.x) / 2 && Math.Abs(d.y) < (a.size.y + b.size.y) / 2;
        }

        internal static void Step()
        {
            var boxes = Engine.Live<BoxCollider2D>();
            // Only solid boxes without a Rigidbody2D block bodies, so two bodies pass through each
            // other, unlike in Unity.
            var floors = boxes.Where(b => !b.isTrigger && b.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (var body in Engine.Live<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                var box = body.GetComponent<BoxCollider2D>();
                foreach (var floor in floors.Where(f => box && box.enabled && Overlap(box, f)))
                {
                    float y = floor.transform.position.y, h = (floor.size.y + box.size.y) / 2;
                    var p = body.transform.position;
                    p.y = p.y > y ? y + h : y - h;
                    body.transform.position = p;
                    body.velocity.y = 0;
                }
            }
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (var box in boxes.Where(b => b.GetComponent<Rigidbody2D>() != null))
            {
                foreach (var trigger in boxes.Where(t => t.isTrigger && t.gameObject != box.gameObject && Overlap(box, t)))
                {
                    now.Add((box, trigger));
                }
            }
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Tell(a, b, "OnTriggerEnter2D");
            }
            foreach (var (a, b) in touching.Except(now).ToList())
            {
                Tell(a, b, "OnTriggerExit2D");
            }
            touching = now;
        }

        // The message goes to the scripts of both objects, each with the other's collider.
        static void Tell(BoxCollider2D a, BoxCollider2D b, string message)
        {
            foreach (var (to, other) in new[] { (a, b), (b, a) })
            {
                if (to.gameObject.activeInHierarchy)
                {
                    to.gameObject.SendMessage(message, other);
                }
            }
        }
    }
}
