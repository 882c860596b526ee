// Stand-in for Unity's plain parts: vectors, camera, physics bodies, audio, sprites, resources and the Android bridge.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    /// <summary>The screen is 1080 by 1920 pixels, y up.</summary>
    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / 1080, position.y / 1920, position.z);
    }

    public enum RigidbodyConstraints { None, FreezePositionZ }

    /// <summary>
    /// Nothing moves the body here: velocity and force are only stored, while Unity's physics
    /// applies them.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 force;
        public float mass = 1;
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 f) => force += f;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Debug.Log("sound " + clip.name);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Resources
    {
        /// <summary>
        /// Empty here; Unity frees unreferenced assets.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Keeps the calls made on a Java object; startActivity prints the intent: the share sheet.</summary>
    public class AndroidJavaObject
    {
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

        public AndroidJavaObject(string className) { }

        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            // Gives default, not the Java method's result.
            return default;
        }

        public void Call(string method, params object[] args)
        {
            calls.Add((method, args));
            if (method == "startActivity" && args[0] is AndroidJavaObject intent)
                Debug.Log("share " + string.Join(" ", intent.calls.Select(c => c.method + "(" + string.Join(", ", c.args) + ")")));
        }

        /// <summary>A static field reads as its name; an object field as a new object of that name.</summary>
        public T GetStatic<T>(string field) => typeof(T) == typeof(string) ? (T)(object)field : (T)(object)new AndroidJavaObject(field);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
