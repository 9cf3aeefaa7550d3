// Stand-in for the engine's built-in components and assets (UnityEngine): physics bodies and
// colliders (collisions are delivered by the host; Physics.Raycast tests enabled BoxColliders),
// renderers, materials and textures (blank), camera, effects, audio and animation as plain state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public bool isKinematic;
        public float mass = 1;
        public float angularDrag = 0.05f;

        /// <summary>
        /// Unity applies a torque in the next physics step through the body's inertia tensor; here
        /// angularVelocity changes at once by torque / mass * deltaTime, and nothing in this stub
        /// turns the body by it.
        /// </summary>
        public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.deltaTime; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class HingeJoint : Component
    {
        public Vector3 anchor;
        public Vector3 axis = Vector3.right;
        public Rigidbody connectedBody;
        public float breakForce = float.PositiveInfinity;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    /// <summary>A collision as the host delivers it.</summary>
    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            var dir = direction.normalized;
            foreach (var box in Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<BoxCollider>(false)))
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                var t = box.transform;
                var o = t.InverseTransformPoint(origin) - box.center;
                var d = t.InverseTransformPoint(origin + dir) - t.InverseTransformPoint(origin);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    var half = box.size[i] / 2;
                    if (Math.Abs(d[i]) < 1e-7f) { miss = o[i] < -half || o[i] > half; continue; }
                    var t1 = (-half - o[i]) / d[i];
                    var t2 = (half - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (miss || enter > exit || enter <= 0 || enter > maxDistance || enter >= hit.distance) continue;
                hit = new RaycastHit { distance = enter, point = origin + dir * enter, collider = box };
            }
            return hit.collider != null;
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class RenderTexture : Texture
    {
        public bool isPowerOfTwo;
        public int antiAliasing;
        public bool useMipMap;
        /// <summary>
        /// The width, height and depth are ignored here; Unity's RenderTexture keeps them.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; floats = new Dictionary<string, float>(source.floats); }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        /// <summary>A unit box around the object, scaled with it.</summary>
        public Bounds bounds
        {
            get
            {
                // Unlike Unity, which fits the mesh's extent after rotation, this box ignores the
                // mesh and the object's rotation.
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public RenderTexture targetTexture;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                return Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<Camera>(false))
                    .FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
            }
        }
    }

    public static class GeometryUtility
    {
        /// <summary>The six planes of a perspective camera's view, normals pointing inwards.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var t = camera.transform;
            Vector3 pos = t.position, f = t.forward, r = t.right, u = t.up;
            var halfV = camera.fieldOfView * Mathf.Deg2Rad / 2;
            var halfH = (float)Math.Atan(Math.Tan(halfV) * camera.aspect);
            return new[]
            {
                new Plane(Quaternion.AngleAxis(-halfH * Mathf.Rad2Deg, u) * r, pos),
                new Plane(Quaternion.AngleAxis(halfH * Mathf.Rad2Deg, u) * -r, pos),
                new Plane(Quaternion.AngleAxis(halfV * Mathf.Rad2Deg, r) * u, pos),
                new Plane(Quaternion.AngleAxis(-halfV * Mathf.Rad2Deg, r) * -u, pos),
                new Plane(f, pos + f * camera.nearClipPlane),
                new Plane(-f, pos + f * camera.farClipPlane),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var p in planes)
            {
                var e = bounds.extents;
                var corner = bounds.center + new Vector3(p.normal.x >= 0 ? e.x : -e.x, p.normal.y >= 0 ? e.y : -e.y, p.normal.z >= 0 ? e.z : -e.z);
                if (p.GetDistanceToPoint(corner) < 0) return false;
            }
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// isPlaying here stays true until Stop, where Unity's turns false once a clip that does
        /// not loop has ended.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class LensFlare : Behaviour
    {
        public Color color = Color.white;
        public float brightness = 1;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    /// <summary>Keeps each clip's state; no clip moves anything here.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>
        /// An unknown clip name gets a new state here, where Unity returns null.
        /// </summary>
        public AnimationState this[string clip]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(clip, out s)) states[clip] = s = new AnimationState();
                return s;
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Straight lines between the keys, flat before the first and after the last.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>Editor drawing; nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
