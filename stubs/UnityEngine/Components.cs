// Stand-in for the Unity engine: the components that the game's scripts use. Nothing is simulated:
// physics, navigation, animation, rendering and sound only keep what the scripts give them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// Unity's flag values.
    /// </summary>
    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        // What AddForce and AddTorque were given, summed; nothing moves by it.
        public Vector3 force;
        public Vector3 torque;

        public Vector3 position
        {
            get { return transform.position; }
        }

        public void MovePosition(Vector3 p)
        {
            transform.position = p;
        }

        public void AddForce(float x, float y, float z)
        {
            force += new Vector3(x, y, z);
        }

        public void AddTorque(float x, float y, float z)
        {
            torque += new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// What an OnCollision message is given: the other object.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; }

        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject o in PlayerLoop.objects)
                {
                    Camera camera = o.GetComponent<Camera>();
                    if (o.tag == "MainCamera" && camera != null && camera.isActiveAndEnabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && (bool)value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    /// <summary>
    /// Kept in namespace UnityEngine, as the scripts import it. There is no path finding: the agent
    /// only keeps where it was sent.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }

    /// <summary>
    /// A blank placeholder sound: a name and a length.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// A clip plays for its length in real time, whatever the time scale.
    /// </summary>
    public class AudioSource : Behaviour
    {
        AudioClip audioClip;
        float playingUntil = -1f;

        public AudioClip clip
        {
            get { return audioClip; }
            set
            {
                if (value != audioClip)
                {
                    Stop();
                }
                audioClip = value;
            }
        }

        public bool isPlaying
        {
            get { return PlayerLoop.realTime < playingUntil; }
        }

        public void Play()
        {
            playingUntil = audioClip != null ? PlayerLoop.realTime + audioClip.length : -1f;
        }

        public void Stop()
        {
            playingUntil = -1f;
        }
    }
}
