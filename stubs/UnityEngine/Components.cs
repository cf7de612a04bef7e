// A stand-in for Unity's built-in components: physics, cameras, sound, animation and UI, without rendering or sound output.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * Time.deltaTime;
        }

        public void AddRelativeTorque(Vector3 torque)
        {
            // Torque is added straight to angular velocity, as if inertia were 1 about every axis;
            // Unity divides it by the body's inertia tensor.
            angularVelocity = angularVelocity + transform.rotation * torque * Time.deltaTime;
        }
    }

    // A box of the given size about its object's position, turned with its object.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Quaternion turn = transform.rotation;
                Vector3 a = turn * new Vector3(size.x, 0, 0);
                Vector3 b = turn * new Vector3(0, size.y, 0);
                Vector3 c = turn * new Vector3(0, 0, size.z);
                return new Bounds
                {
                    center = transform.position,
                    size = new Vector3(
                        Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x),
                        Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y),
                        Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z))
                };
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal override void EngineUpdate()
        {
            if (isPlaying)
            {
                time += Time.deltaTime;
                if (time >= clip.length)
                {
                    // Playback stops at the clip's end and time goes back to 0; this stub has no
                    // loop setting, unlike Unity's AudioSource.
                    Stop();
                }
            }
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public int vertexCount { get { return vertices.Length; } }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // One state that lasts stateLength seconds; when it ends, its behaviours' OnStateExit is called once.
    public class Animator : Behaviour
    {
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public float stateLength;
        float m_stateTime;

        internal override void EngineUpdate()
        {
            if (m_stateTime < stateLength)
            {
                m_stateTime += Time.deltaTime;
                if (m_stateTime >= stateLength)
                {
                    foreach (StateMachineBehaviour behaviour in behaviours.ToList())
                    {
                        behaviour.OnStateExit(this, new AnimatorStateInfo(), 0);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
