// A plain stand-in for the Unity 4 engine, written from how the game's scripts use it: what is
// drawn and heard, kept as values for the host to print, and the immediate-mode GUI.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A blank placeholder that carries only its name.
	/// </summary>
	public class Texture : Object
	{
		public Texture(string name)
		{
			this.name = name;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		internal override Component Clone()
		{
			var copy = (Renderer)base.Clone();
			copy.material = new Material { color = material.color, mainTexture = material.mainTexture };
			return copy;
		}
	}

	public class TrailRenderer : Renderer
	{
	}

	/// <summary>
	/// pixelInset is its rectangle on screen, in pixels from the bottom left.
	/// </summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 1);
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			return gameObject.activeInHierarchy && pixelInset.Contains(screenPosition);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		internal override Component Clone()
		{
			var copy = (Animator)base.Clone();
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}
	}

	/// <summary>
	/// A sound is noted in the log by its clip's name.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void PlayOneShot(AudioClip sound)
		{
			Engine.log("[sound] " + sound.name);
		}

		public void Play()
		{
			PlayOneShot(clip);
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class GUIStyle
	{
	}

	public class GUISkin
	{
		public GUIStyle window = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle toggle = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
	}

	/// <summary>
	/// Each control is listed in Engine.controls; the one that Engine.clickControl names is
	/// clicked in this pass.
	/// </summary>
	public static class GUILayout
	{
		static bool Control(string description)
		{
			Engine.controls.Add(description);
			return Engine.controls.Count - 1 == Engine.clickControl;
		}

		public static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style)
		{
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal()
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void Label(GUIContent content, GUIStyle style)
		{
			Control("Label \"" + content.text + "\"");
		}

		public static bool Toggle(bool value, GUIContent content, GUIStyle style)
		{
			return Control("Toggle " + (value ? "on" : "off")) ? !value : value;
		}

		public static bool Button(string text)
		{
			return Control("Button \"" + text + "\"");
		}
	}
}
