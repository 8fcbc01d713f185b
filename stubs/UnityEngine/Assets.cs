// Stand-in for the Unity engine's assets and their components: Resources.Load (a .wav clip or a
// .txt text out of the Resources folder that the game ships; FindObjectsOfTypeAll, the objects of
// the scenes, inactive ones too), TextAsset, AudioClip, AudioSource,
// Sprite, SpriteRenderer, Texture2D, Material, CanvasRenderer, Animator (its parameters and the
// state it plays) and Collider2D (a circle of that radius).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
                asset = new AudioClip(Path.GetFileName(path), WaveLength(File.ReadAllBytes(file + ".wav")));
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt"))
                asset = new TextAsset(File.ReadAllText(file + ".txt"));
            return (T)asset;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.objects.SelectMany(go => go.components.Cast<Object>().Prepend(go)).OfType<T>().ToArray();
        }

        // Seconds of sound: the size of the data chunk over the format's bytes a second.
        static float WaveLength(byte[] wave)
        {
            int byteRate = 0;
            int dataSize = 0;
            for (int i = 12; i + 8 <= wave.Length; )
            {
                string chunk = Encoding.ASCII.GetString(wave, i, 4);
                int size = BitConverter.ToInt32(wave, i + 4);
                if (chunk == "fmt ")
                    byteRate = BitConverter.ToInt32(wave, i + 16);
                if (chunk == "data")
                    dataSize = size;
                i += 8 + size + (size & 1);
            }
            return (float)dataSize / byteRate;
        }
    }

    public class TextAsset : Object
    {
        public readonly string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // The flag stays true until Stop, even for a clip that does not loop, unlike Unity,
            // where isPlaying turns false when such a clip ends.
            isPlaying = true;
        }

        // The delay is in samples at 44.1 kHz.
        public void Play(ulong delay)
        {
            // The delay is ignored here, unlike Unity, which starts the sound only after that many
            // samples.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public static readonly Texture2D whiteTexture = new Texture2D();
    }

    public class Material : Object
    {
    }

    public class CanvasRenderer : Component
    {
        Material material;

        public void SetMaterial(Material material, Texture texture)
        {
            // The texture is dropped and only the material is kept, unlike Unity, which renders
            // the material with that texture.
            this.material = material;
        }

        public Material GetMaterial()
        {
            return material;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public float speed = 1f;

        public AnimatorControllerParameter[] parameters
        {
            get { return values.Keys.Select(key => new AnimatorControllerParameter { name = key }).ToArray(); }
        }

        public void Play(string stateName, int layer = -1)
        {
            // Only logs and changes no state, and the layer is ignored, unlike Unity, which
            // switches the animator to that state.
            Debug.Log("Animator " + name + " plays " + stateName);
        }

        public void SetInteger(string id, int value)
        {
            values[id] = value;
        }

        public int GetInteger(string id)
        {
            return (int)GetFloat(id);
        }

        public void SetFloat(string id, float value)
        {
            values[id] = value;
        }

        public float GetFloat(string id)
        {
            float value;
            values.TryGetValue(id, out value);
            return value;
        }
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }
}
