// Stand-in for Unity's 2D physics, plain: awake bodies fall under gravity and stop, asleep, on the
// line of an EdgeCollider2D (no bounce, no roll) or slide along a steep one, and a rising line lifts
// them; trigger boxes report bodies entering and leaving.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        bool m_Sleeping;

        public void Sleep()
        {
            m_Sleeping = true;
            velocity = new Vector2(0, 0);
        }

        public bool IsSleeping() { return m_Sleeping; }

        // An impulse wakes the body.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // The mode is ignored, so Force acts like Impulse and the whole force/mass is added at
            // once; Unity scales a Force by the fixed time step.
            velocity += force * (1 / mass);
            m_Sleeping = false;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal Vector2? m_Last;
    }

    public class BoxCollider2D : Collider2D
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        internal List<Rigidbody2D> m_Inside;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public ContactPoint2D[] contacts;
        public Vector2 relativeVelocity;
    }

    public static class Physics2D
    {
        public const float k_Gravity = 9.81f;

        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = Player.Live<Rigidbody2D>();
            List<EdgeCollider2D> edges = Player.Live<EdgeCollider2D>();
            foreach (EdgeCollider2D edge in edges)
                Lift(edge, bodies);
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.IsSleeping())
                    Move(body, edges, dt);
            }
            foreach (BoxCollider2D box in Player.Live<BoxCollider2D>())
            {
                // Boxes that are not triggers take no part here; in Unity bodies would collide
                // with them.
                if (box.isTrigger)
                    Trigger(box, bodies);
            }
        }

        // A rising line lifts the resting bodies that it passes under, as a platform does.
        static void Lift(EdgeCollider2D edge, List<Rigidbody2D> bodies)
        {
            Vector2 o = edge.transform.position;
            Vector2 last = edge.m_Last ?? o;
            edge.m_Last = o;
            if (o.y <= last.y)
                return;
            foreach (Rigidbody2D body in bodies)
            {
                Vector3 p = body.transform.position;
                for (int i = 0; i + 1 < edge.points.Length && body.IsSleeping(); i++)
                {
                    Vector2 a = edge.points[i] + o, b = edge.points[i + 1] + o;
                    if (a.x == b.x || p.x < System.Math.Min(a.x, b.x) || p.x > System.Math.Max(a.x, b.x))
                        continue;
                    float y = a.y + (b.y - a.y) * (p.x - a.x) / (b.x - a.x);
                    if (p.y >= y - (o.y - last.y) - 0.01f && p.y < y)
                        body.transform.position = new Vector3(p.x, y, p.z);
                }
            }
        }

        static void Move(Rigidbody2D body, List<EdgeCollider2D> edges, float dt)
        {
            body.velocity.y -= k_Gravity * dt;
            Vector3 p = body.transform.position;
            Vector2 r = body.velocity * dt;
            float first = 2;
            Vector2 along = new Vector2();
            Vector2 contact = new Vector2();
            EdgeCollider2D hit = null;
            foreach (EdgeCollider2D edge in edges)
            {
                Vector2 o = edge.transform.position;
                for (int i = 0; i + 1 < edge.points.Length; i++)
                {
                    Vector2 a = edge.points[i] + o;
                    Vector2 s = edge.points[i + 1] + o - a;
                    // The ground lies right of the line's direction: only a move into it is stopped.
                    float d = r.x * s.y - r.y * s.x;
                    if (d <= 0)
                        continue;
                    Vector2 ap = a - (Vector2)p;
                    float t = (ap.x * s.y - ap.y * s.x) / d;
                    float u = (ap.x * r.y - ap.y * r.x) / d;
                    if (t >= 0 && t <= 1 && u >= 0 && u <= 1 && t < first)
                    {
                        first = t;
                        // The body is left a hair off the line, on the open side.
                        contact = (Vector2)p + r * t + new Vector2(-s.y, s.x) * (0.001f / s.magnitude);
                        hit = edge;
                        along = s;
                    }
                }
            }
            if (hit == null)
            {
                body.transform.position = p + (Vector3)r;
                return;
            }
            body.transform.position = new Vector3(contact.x, contact.y, p.z);
            var collision = new Collision2D { contacts = new[] { new ContactPoint2D { point = contact } }, relativeVelocity = body.velocity };
            // On a line steeper than 45 degrees a body slides on along it until it is slow.
            if (System.Math.Abs(along.y) > System.Math.Abs(along.x))
            {
                body.velocity = along * ((body.velocity.x * along.x + body.velocity.y * along.y) / along.sqrMagnitude);
                if (body.velocity.sqrMagnitude >= 1)
                    return;
            }
            body.Sleep();
            // Only the line's object is told, and only once the body comes to rest; Unity sends
            // OnCollisionEnter2D to both objects on first contact, even when sliding.
            hit.gameObject.Receive("OnCollisionEnter2D", new object[] { collision });
        }

        static void Trigger(BoxCollider2D box, List<Rigidbody2D> bodies)
        {
            var inside = new List<Rigidbody2D>();
            Vector2 c = (Vector2)box.transform.position + box.offset;
            foreach (Rigidbody2D body in bodies)
            {
                Vector3 p = body.transform.position;
                // Only the body's position is tested against the box, not the body's own collider
                // as in Unity.
                if (System.Math.Abs(p.x - c.x) <= box.size.x / 2 && System.Math.Abs(p.y - c.y) <= box.size.y / 2)
                    inside.Add(body);
            }
            List<Rigidbody2D> before = box.m_Inside ?? new List<Rigidbody2D>();
            box.m_Inside = inside;
            foreach (Rigidbody2D body in inside)
            {
                if (!before.Contains(body))
                    box.gameObject.Receive("OnTriggerEnter2D", new object[] { body.GetComponent<Collider2D>() });
            }
            foreach (Rigidbody2D body in before)
            {
                if (!inside.Contains(body))
                    box.gameObject.Receive("OnTriggerExit2D", new object[] { body.GetComponent<Collider2D>() });
            }
        }
    }
}
