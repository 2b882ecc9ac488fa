// Stand-in for the Unity engine's built-in components (UnityEngine), not Unity's code: audio,
// animation, rendering and plain physics, holding the state src/ sets and Unity's read-backs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        public float volume = 1f;
        /// <summary>
        /// Here isPlaying stays true after Play until Stop or Pause, since no clip ever plays; in
        /// Unity it turns false by itself when a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get { return playing && !paused; } }
        public void Play() { playing = true; paused = false; }
        public void Pause() { paused = playing; }
        public void UnPause() { paused = false; }
        public void Stop() { playing = false; paused = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
        public Material material;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Camera : Behaviour { }

    public class AnimationClip : Object { }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out float w) ? w : 0f; }
        /// <summary>
        /// Any parameter name is stored and read back here; Unity only keeps parameters the
        /// Animator's controller defines and warns about others.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float normalizedTime) { this.normalizedTime = normalizedTime; }
        public float normalizedTime { get; }
    }

    // The Animator calls these on the behaviours of the state it enters and updates.
    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic, useGravity = true;
        public float mass = 1f;

        // One physics step of the force: velocity changes by force / mass × the fixed step.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            // The position is ignored and velocity changes at once; Unity also adds torque when
            // the position is off the center of mass, and applies the force in the next physics
            // step.
            if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider : Component { }

    // Axis-aligned: its box is center and size around the object's position.
    public class BoxCollider : Collider
    {
        /// <summary>
        /// The box ignores the object's rotation and scale, whereas Unity's box collider turns and
        /// scales with its transform.
        /// </summary>
        public Vector3 center, size = new Vector3(1f, 1f, 1f);
    }

    public class Collision
    {
        public Collision(GameObject other) { transform = other.transform; rigidbody = other.GetComponent<Rigidbody>(); }
        public Transform transform { get; }
        public Rigidbody rigidbody { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
    }

    public struct LayerMask
    {
        /// <summary>
        /// A fixed name list, so Environment is layer 1 and AgentBody layer 2; Unity reads layer
        /// names from project settings, where layer 1 is the built-in TransparentFX.
        /// </summary>
        static readonly string[] names = { "Default", "Environment", "AgentBody" };
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
    }

    public static class Physics
    {
        // Against the BoxColliders of active objects whose layer is in the mask, nearest hit first;
        // a ray that starts inside a box does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                Vector3 c = box.transform.position + box.center;
                float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z }, lo = { c.x - box.size.x / 2, c.y - box.size.y / 2, c.z - box.size.z / 2 },
                    hi = { c.x + box.size.x / 2, c.y + box.size.y / 2, c.z + box.size.z / 2 };
                float enter = float.MinValue, exit = float.MaxValue;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (v[i] == 0f) { if (o[i] < lo[i] || o[i] > hi[i]) exit = -1f; continue; }
                    float t1 = (lo[i] - o[i]) / v[i], t2 = (hi[i] - o[i]) / v[i];
                    if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); axis = i; }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter < 0f || enter > exit || enter > maxDistance || enter >= hitInfo.distance) continue;
                float[] n = new float[3];
                n[axis] = -Math.Sign(v[axis]);
                hitInfo = new RaycastHit { point = origin + d * enter, normal = new Vector3(n[0], n[1], n[2]), distance = enter };
            }
            if (hitInfo.distance != float.MaxValue) return true;
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
