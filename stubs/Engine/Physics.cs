// Stand-in for the Unity engine: box colliders, raycasts, layers, rigidbodies, animators and navmesh agents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        /// <summary>
        /// The base collider never hits, so only box colliders can be struck here; in Unity every
        /// collider type can be.
        /// </summary>
        internal virtual bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Slab test in the box's local space; the hit is measured back in world space.
        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size / 2, max = center + size / 2;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Mathf.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -1;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                    s = 1;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = i;
                    sign = s;
                }
                tFar = Mathf.Min(tFar, t2);
                if (tNear > tFar)
                    return false;
            }
            if (tFar < 0 || axis < 0 || tNear < 0)
                return false;
            Vector3 localPoint = o + d * tNear;
            Vector3 localNormal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            distance = Vector3.Distance(ray.origin, transform.TransformPoint(localPoint));
            normal = transform.TransformDirection(localNormal).normalized;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The nearest active, enabled box collider on a layer of the mask that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                // The default mask of -1 here lets every layer through, Ignore Raycast included;
                // Unity's default mask leaves that layer out.
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0)
                    continue;
                if (c.Raycast(ray, out float distance, out Vector3 normal) && distance <= maxDistance && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(distance), normal = normal, distance = distance };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names are a fixed table here, not the project's layer settings as in Unity.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "player", "dynamic_object", "zombie", "wall" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;

        static Rigidbody()
        {
            Host.Systems += dt =>
            {
                foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
                    if (!r.isKinematic)
                        r.Move(dt);
            };
        }

        // Falls under gravity; a move that enters a collider from above (one of another object: a ragdoll's parts pass
        // each other) stops on its top, just off it so that the next move starts outside it: the body lands and rests.
        void Move(float dt)
        {
            if (useGravity)
                velocity = velocity + Physics.gravity * dt;
            Vector3 step = velocity * dt;
            var ray = new Ray(transform.position, step);
            float best = step.magnitude;
            Vector3 landingNormal = Vector3.zero;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && c.transform.root != transform.root && c.Raycast(ray, out float distance, out Vector3 normal)
                    && normal.y > 0 && distance <= best)
                {
                    best = distance;
                    landingNormal = normal;
                }
            if (landingNormal != Vector3.zero)
                velocity = Vector3.zero;
            transform.position = ray.GetPoint(best) + landingNormal * 0.001f;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity = velocity + Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // angularVelocity is stored but never turns the body here, and torque goes through
            // mass alone, where Unity uses the inertia tensor.
            angularVelocity = angularVelocity + Change(torque, mode);
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return v / mass;
                case ForceMode.VelocityChange: return v;
                case ForceMode.Acceleration: return v * Time.deltaTime;
                default: return v * Time.deltaTime / mass;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        public int shortNameHash { get { return hash; } }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public readonly List<(float time, string method)> events = new List<(float, string)>();
            public float rootMotionSpeed;
        }

        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        string current = "Idle";
        float stateTime;
        Vector3 lastDelta;

        static Animator()
        {
            Host.Systems += dt =>
            {
                foreach (Animator a in Object.FindObjectsOfType<Animator>())
                    if (a.enabled)
                        a.Advance(dt);
            };
        }

        /// <summary>Stand-in only: a prefab gives a state an animation event, sent by name after that time in the state.</summary>
        public void AddEvent(string stateName, float time, string methodName)
        {
            StateOf(stateName).events.Add((time, methodName));
        }

        /// <summary>Stand-in only: a prefab gives a state the forward speed of its root motion.</summary>
        public void SetRootMotion(string stateName, float speed)
        {
            StateOf(stateName).rootMotionSpeed = speed;
        }

        State StateOf(string name)
        {
            if (!states.TryGetValue(name, out State s))
                states[name] = s = new State();
            return s;
        }

        public string currentState { get { return current; } }

        public void SetTrigger(string name)
        {
            // A trigger jumps straight to the state of the same name and restarts its time; Unity
            // instead sets a parameter that the controller's transitions read.
            current = name;
            stateTime = 0;
        }

        public void Play(string name)
        {
            SetTrigger(name);
        }

        public Vector3 deltaPosition { get { return lastDelta; } }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // The layer index is ignored, so every layer reports the one current state.
            return new AnimatorStateInfo { hash = StringToHash(current) };
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name)
                    h = (h ^ c) * 16777619;
                return h;
            }
        }

        void Advance(float dt)
        {
            string state = current;
            float before = stateTime;
            stateTime += dt;
            State s = StateOf(state);
            // Root motion is only the state's set speed along forward, handed out through
            // deltaPosition; unlike Unity with root motion applied, the transform itself is never
            // moved.
            lastDelta = transform.forward * s.rootMotionSpeed * dt;
            foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled && MonoBehaviour.FindMessage(b.GetType(), "OnAnimatorMove") != null)
                    b.Call("OnAnimatorMove");
            foreach (var e in s.events.ToList())
                if (e.time > before && e.time <= stateTime && current == state && this != null)
                    gameObject.SendMessage(e.method);
        }
    }
}

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool moving;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Always false here, since no path is computed; Unity reports true while a path is still
        /// being worked out.
        /// </summary>
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return moving; } }

        static NavMeshAgent()
        {
            Host.Systems += dt =>
            {
                foreach (NavMeshAgent a in Object.FindObjectsOfType<NavMeshAgent>())
                    if (a.enabled)
                        a.Move(dt);
            };
        }

        public Vector3 destination
        {
            get { return target; }
            set
            {
                target = value;
                moving = true;
            }
        }

        public float remainingDistance { get { return moving ? Flat(target - transform.position).magnitude : 0; } }

        static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0, v.z);
        }

        // Walks straight toward the destination and stops within the stopping distance.
        void Move(float dt)
        {
            velocity = Vector3.zero;
            if (!moving || isStopped)
                return;
            // The agent walks a straight, flat line with no navmesh, obstacles, acceleration or
            // turning speed, facing its direction at once, unlike Unity's agent.
            Vector3 to = Flat(target - transform.position);
            float distance = to.magnitude;
            if (distance <= stoppingDistance || distance < 0.01f)
                return;
            float step = Mathf.Min(speed * dt, Mathf.Min(distance, distance - stoppingDistance + 0.001f));
            Vector3 dir = to / distance;
            transform.position = transform.position + dir * step;
            transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
            velocity = dir * speed;
        }
    }
}
