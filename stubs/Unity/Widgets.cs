// Stands in for Unity's media and UI pieces that only keep state: textures, sprites, audio, animation, particles, cursor, UI widgets, events, EventSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGB24, RGBA32, ARGB32, DXT1 }
	public enum CursorMode { Auto }
	public enum AudioRolloffMode { Logarithmic }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int pWidth, int pHeight) => resize(pWidth, pHeight);
		public Texture2D(int pWidth, int pHeight, TextureFormat pFormat, bool pMipmap) : this(pWidth, pHeight) { }

		void resize(int pWidth, int pHeight)
		{
			width = pWidth;
			height = pHeight;
			pixels = new Color[pWidth * pHeight];
			Array.Fill(pixels, Color.white);
		}

		/// <summary>
		/// Only a PNG's width and height are read from its header and the pixels stay white; other
		/// data becomes a blank 8 by 8 texture, whereas Unity decodes the image.
		/// </summary>
		internal static Texture2D decode(byte[] pBytes)
		{
			bool lPng = pBytes.Length >= 24 && pBytes[1] == 'P' && pBytes[2] == 'N' && pBytes[3] == 'G';
			int lSize(int pAt) => pBytes[pAt] << 24 | pBytes[pAt + 1] << 16 | pBytes[pAt + 2] << 8 | pBytes[pAt + 3];
			return lPng ? new Texture2D(lSize(16), lSize(20)) : new Texture2D(8, 8);
		}

		internal void load(Texture2D pSource)
		{
			resize(pSource.width, pSource.height);
			pSource.pixels.CopyTo(pixels, 0);
		}

		bool inside(int pX, int pY) => pX >= 0 && pY >= 0 && pX < width && pY < height;
		public Color GetPixel(int pX, int pY) => inside(pX, pY) ? pixels[pY * width + pX] : default;
		public void SetPixel(int pX, int pY, Color pColor) { if (inside(pX, pY)) pixels[pY * width + pX] = pColor; }
		public void Apply() { }
		/// <summary>
		/// The texture is filled with black, ignoring the source rect and offsets, where Unity
		/// copies pixels from the screen.
		/// </summary>
		public void ReadPixels(Rect pSource, int pX, int pY) => Array.Fill(pixels, Color.black);

		public byte[] EncodeToPNG()
		{
			// The output is the PNG signature followed by raw RGBA bytes, with no chunks or
			// compression, unlike Unity's PNG encoding.
			List<byte> lBytes = new List<byte> { 137, 80, 78, 71, 13, 10, 26, 10 };
			foreach (Color lColor in pixels)
				lBytes.AddRange(new[] { (byte)(lColor.r * 255), (byte)(lColor.g * 255), (byte)(lColor.b * 255), (byte)(lColor.a * 255) });
			return lBytes.ToArray();
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D pTexture, Rect pRect, Vector2 pPivot, float pPixelsPerUnit) => new Sprite { texture = pTexture, rect = pRect, name = pTexture?.name ?? "" };
	}

	public static class Cursor
	{
		public static Texture2D texture;
		public static void SetCursor(Texture2D pTexture, Vector2 pHotspot, CursorMode pMode) => texture = pTexture;
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, playOnAwake = true;
		public float pitch = 1;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		public string lastName;
		public void CrossFade(string pName) => lastName = pName;
	}

	public class Animator : Behaviour
	{
		public string lastName;
		public void SetTrigger(string pName) => lastName = pName;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T>(T pValue);

	public class UnityEvent<T>
	{
		readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
		public void AddListener(UnityAction<T> pListener) => listeners.Add(pListener);
		public void Invoke(T pValue) => Array.ForEach(listeners.ToArray(), l => l(pValue));
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; } = new EventSystem();
		public bool IsPointerOverGameObject() => false;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
		[NonSerialized] public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
	}

	public class Scrollbar : MonoBehaviour { }

	public class LayoutElement : MonoBehaviour
	{
		public float minHeight;
	}

	public class Canvas : Behaviour { }
}
