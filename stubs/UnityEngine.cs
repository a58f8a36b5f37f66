// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, TMPro): only the members that ZaldeNex's scripts call,
// and in Engine the engine's own part: the frame step, Start and Update by name, coroutines and scene loads.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _X, float _Y, float _Z)
        {
            x = _X;
            y = _Y;
            z = _Z;
        }

        public static Vector3 operator -(Vector3 _A, Vector3 _B) => new Vector3(_A.x - _B.x, _A.y - _B.y, _A.z - _B.z);

        public static Vector3 Lerp(Vector3 _A, Vector3 _B, float _T) => new Vector3(_A.x + (_B.x - _A.x) * _T, _A.y + (_B.y - _A.y) * _T, _A.z + (_B.z - _A.z) * _T);

        public static float SqrMagnitude(Vector3 _V) => _V.x * _V.x + _V.y * _V.y + _V.z * _V.z;
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;
        public static float Min(float _A, float _B) => System.Math.Min(_A, _B);
        public static float Sin(float _F) => (float)System.Math.Sin(_F);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();
        public static void InitState(int _Seed) => s_Random = new System.Random(_Seed);
        public static int Range(int _Min, int _Max) => s_Random.Next(_Min, _Max);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory here and are lost when the process ends, unlike Unity, which
        /// stores PlayerPrefs on disk.
        /// </summary>
        private static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();
        public static int GetInt(string _Key, int _Default = 0) => s_Ints.TryGetValue(_Key, out int Value) ? Value : _Default;
        public static void SetInt(string _Key, int _Value) => s_Ints[_Key] = _Value;
        public static void DeleteAll() => s_Ints.Clear();
    }

    public class Sprite
    {
        public string name;
    }

    public class AudioClip
    {
    }

    public class WaitForSeconds
    {
        public readonly float m_Seconds;
        public WaitForSeconds(float _Seconds) => m_Seconds = _Seconds;
    }

    public class GameObject
    {
        internal readonly List<Component> m_Components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.s_Objects.Add(this);
        }

        public void SetActive(bool _Value) => activeSelf = _Value;
        public T GetComponent<T>() where T : Component => m_Components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T Added = new T();
            Added.gameObject = this;
            m_Components.Add(Added);
            return Added;
        }

        public void SendMessage(string _Name)
        {
            // A name that no component has is passed over silently here, while Unity by default
            // logs an error when a message finds no receiver.
            foreach (Component Item in m_Components.ToArray())
            {
                Engine.Call(Item, _Name);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_IsStarted;
        /// <summary>
        /// The routine is not tied to its behaviour here, so it goes on when the object is
        /// deactivated, while Unity stops it; nothing is returned either, unlike Unity's Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator _Routine) => Engine.Resume(_Routine);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class BoxCollider2D : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Plays nothing here; Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip _Clip)
        {
        }
    }

    public class Animator : Behaviour
    {
        // The state last played, and how many plays so far: the example fires the clips' animation events from them.
        public string State { get; private set; }
        public int Plays { get; private set; }

        /// <summary>
        /// Only the name and a count are kept here: no clip runs and no animation event fires,
        /// whereas Unity plays the state over time and fires its clip's events.
        /// </summary>
        public void PlayInFixedTime(string _StateName)
        {
            State = _StateName;
            Plays++;
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Routine> s_Routines = new List<Routine>();

        private class Routine
        {
            public IEnumerator Body;
            public float Wait;
        }

        // A scene load: the objects and coroutines of the last scene are gone.
        public static void NewScene()
        {
            s_Objects.Clear();
            s_Routines.Clear();
        }

        // One frame: Start once, then Update, on the enabled behaviours of active objects; then the coroutines move on.
        public static void Step(float _DeltaTime)
        {
            Time.deltaTime = _DeltaTime;
            List<MonoBehaviour> Behaviours = s_Objects.Where(Item => Item.activeSelf)
                .SelectMany(Item => Item.m_Components.OfType<MonoBehaviour>()).Where(Item => Item.enabled).ToList();
            foreach (MonoBehaviour Item in Behaviours.Where(Item => !Item.m_IsStarted))
            {
                Item.m_IsStarted = true;
                Call(Item, "Start");
            }
            foreach (MonoBehaviour Item in Behaviours)
            {
                Call(Item, "Update");
            }
            foreach (Routine Item in s_Routines.ToList())
            {
                Item.Wait -= _DeltaTime;
                if (Item.Wait <= 0.0f)
                {
                    s_Routines.Remove(Item);
                    Resume(Item.Body);
                }
            }
        }

        internal static void Resume(IEnumerator _Body)
        {
            if (_Body.MoveNext())
            {
                s_Routines.Add(new Routine { Body = _Body, Wait = (_Body.Current as WaitForSeconds)?.m_Seconds ?? 0.0f });
            }
        }

        internal static void Call(object _Target, string _Name)
        {
            MethodInfo Method = _Target.GetType().GetMethod(_Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Method?.Invoke(_Target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = string.Empty;
    }
}
