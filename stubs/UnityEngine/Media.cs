// Stand-in for UnityEngine (Unity engine) media: AudioClip, AudioSource, legacy Animation, Texture2D with PNG encoding.
using System;
using System.Collections.Generic;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        /// <summary>
        /// Nothing here ever sets length, so every clip reports 0, unlike Unity, where it is the
        /// clip's duration in seconds; a non-looping AudioSource therefore stops playing after its
        /// first Update.
        /// </summary>
        public float length { get; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public float spatialBlend;

        // What PlayOneShot was given, in order (no sound device here).
        [NonSerialized]
        public List<AudioClip> playedOneShots = new List<AudioClip>();
        [NonSerialized]
        private bool playing;
        [NonSerialized]
        private float playedTime;

        public bool isPlaying => playing;

        public void Play()
        {
            playing = clip != null;
            playedTime = 0f;
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        /// <summary>
        /// volumeScale is ignored and no sound is played; in Unity it scales the volume of that one
        /// shot.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                playedOneShots.Add(clip);
            }
        }

        private void Update()
        {
            if (playing && !loop && clip != null)
            {
                playedTime += Time.deltaTime;
                playing = playedTime < clip.length;
            }
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
    }

    public class AnimationClip
    {
        public string name = "";
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    // Legacy Animation: plays its clip for the clip's length and sends the clip's events as messages.
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        [NonSerialized]
        private bool playing;
        [NonSerialized]
        private float clipTime;
        [NonSerialized]
        private int plays;
        private const float Epsilon = 1e-4f;

        public bool Play()
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return false;
            }
            clipTime = 0f;
            playing = true;
            plays++;
            return true;
        }

        private void OnEnable()
        {
            if (playAutomatically)
            {
                Play();
            }
        }

        private void OnDisable() => playing = false;

        private void Update()
        {
            if (!playing || clip == null)
            {
                return;
            }
            int play = plays;
            float from = clipTime + (clipTime == 0f ? -Epsilon : Epsilon);
            clipTime += Time.deltaTime;
            foreach (AnimationEvent e in (clip.events ?? new AnimationEvent[0]).Where(e => e != null).OrderBy(e => e.time).ToList())
            {
                if (e.time > from && e.time <= clipTime + Epsilon && playing && play == plays && isActiveAndEnabled)
                {
                    gameObject.SendMessage(e.functionName);
                }
            }
            if (play == plays && clipTime + Epsilon >= clip.length)
            {
                playing = false;
            }
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        // RGBA bytes, row 0 at the bottom as in Unity.
        private readonly byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new byte[width * height * 4];
        }

        public TextureFormat format { get; }

        // There is no renderer, so the screen read is blank: opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, height); y++)
            {
                for (int x = Math.Max(destX, 0); x < Math.Min(destX + (int)source.width, width); x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
                    pixels[i + 3] = 255;
                }
            }
        }

        /// <summary>
        /// An empty body in this stub: nothing is uploaded and no mipmaps are built, and
        /// makeNoLongerReadable has no effect, unlike Unity.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        /// <summary>
        /// An empty body in this stub: format stays unchanged, whereas Unity converts the texture
        /// to a compressed format.
        /// </summary>
        public void Compress(bool highQuality)
        {
        }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            PngBuilder png = PngBuilder.Create(width, height, alpha);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    png.SetPixel(new Pixel(pixels[i], pixels[i + 1], pixels[i + 2], alpha ? pixels[i + 3] : (byte)255, false), x, height - 1 - y);
                }
            }
            return png.Save();
        }
    }
}
