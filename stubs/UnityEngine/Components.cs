// Stand-in for Unity's Camera, Screen, Input, PlayerPrefs, Social and the components that only
// hold what the game sets (Mesh, renderers, AudioSource, ParticleSystem, UI Text): nothing is drawn
// or heard.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here. In Unity these are read-only and give the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    // An orthographic camera looking along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        /// <summary>
        /// Ignores the camera's rotation and always treats it as orthographic. Unity's version also
        /// handles rotation and perspective.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(p.x + (v.x * 2 - 1) * halfWidth, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }
    }

    public class Mesh
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
        }

        public void Optimize() { }

        /// <summary>
        /// Empty here, whereas Unity recomputes normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        Material m_Material;

        public Material material { get { return m_Material ?? (m_Material = new Material()); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] m_Positions = new Vector3[2];
        public Color startColor = Color.white;

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        /// <summary>
        /// The end color is dropped here, whereas Unity sets both ends.
        /// </summary>
        public void SetColors(Color start, Color end) { startColor = start; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets a flag: isPlaying stays true until Stop, whereas in Unity it turns false when
        /// the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 5;
        public int particleCount { get; private set; }

        public void Emit(int count) { particleCount += count; }
    }

    // Kept in memory; Save writes a file that the next start of the program reads.
    public static class PlayerPrefs
    {
        const string k_Path = "PlayerPrefs.txt";
        internal static Dictionary<string, int> s_Values;

        static Dictionary<string, int> Values()
        {
            if (s_Values == null)
            {
                s_Values = new Dictionary<string, int>();
                if (File.Exists(k_Path))
                {
                    foreach (string line in File.ReadAllLines(k_Path))
                    {
                        string[] pair = line.Split('=');
                        s_Values[pair[0]] = int.Parse(pair[1]);
                    }
                }
            }
            return s_Values;
        }

        public static int GetInt(string key)
        {
            return Values().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value) { Values()[key] = value; }

        public static void DeleteAll() { Values().Clear(); }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values())
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(k_Path, lines);
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
