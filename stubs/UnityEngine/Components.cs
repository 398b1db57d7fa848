// Stand-in for the Unity engine: Camera, colliders, renderers, materials, textures, Animator, audio (values only, no output).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// What `show` prints for a component (NGUI widgets implement it).
	public partial interface IDescribable { string Describe(); }

	public partial class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first enabled camera.
		public static Camera main
		{
			// Any active, enabled camera qualifies here, taken in the order objects were
			// registered; Unity's Camera.main returns only an enabled camera tagged MainCamera.
			get
			{
				foreach (GameObject go in Engine.LiveObjects())
				{
					var c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		// No projection: screen coordinates are the camera's local coordinates.
		public Vector3 WorldToScreenPoint(Vector3 p) { return transform.InverseTransformPoint(p); }
	}

	// Colliders only mark an object as reachable by pointer events (see NGUI's UICamera).
	public partial class Collider : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}
	public partial class BoxCollider : Collider { }
	public partial class Collider2D : Behaviour { }

	public partial class Renderer : Component
	{
		Material[] m_Shared = new Material[0];
		[NonSerialized] bool m_Instanced;
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material[] sharedMaterials { set { m_Shared = (Material[])value.Clone(); m_Instanced = false; } }
		// As Unity: the first access gives this renderer its own copies of the materials.
		public Material material { get { Instance(); return m_Shared[0]; } }
		public Material[] materials { get { Instance(); return (Material[])m_Shared.Clone(); } }
		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			if (m_Shared.Length == 0) m_Shared = new[] { new Material((Shader)null) };
			for (int i = 0; i < m_Shared.Length; i++)
				if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
		}
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer { }

	public partial class Shader : Object { }

	public partial class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; m_Name = shader != null ? shader.name : "Material"; }
		public Material(Material source)
		{
			shader = source.shader;
			m_Name = source.m_Name;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return m_Props.TryGetValue("_MainTex", out object v) ? (Texture)v : null; } set { m_Props["_MainTex"] = value; } }
		public Color GetColor(string name) { return m_Props.TryGetValue(name, out object v) ? (Color)v : Color.white; }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
	}

	public partial class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		// Reads the size from a PNG or JPEG header (pixels are not kept).
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P')
			{
				m_Width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				m_Height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			for (int i = 2; data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
			{
				if (data[i] != 0xFF) break;
				byte m = data[i + 1];
				if (m >= 0xC0 && m <= 0xC3)
				{
					m_Height = data[i + 5] << 8 | data[i + 6];
					m_Width = data[i + 7] << 8 | data[i + 8];
					return true;
				}
				i += 2 + (data[i + 2] << 8 | data[i + 3]);
			}
			return false;
		}
	}

	public partial class Animator : Behaviour
	{
		readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		/// <summary>
		/// StopPlayback does nothing here, and SetInteger only stores the value, so no state
		/// machine reacts to parameters as one would in Unity's Animator.
		/// </summary>
		public void StopPlayback() { }
		public void SetInteger(string name, int value) { m_Ints[name] = value; }
	}

	public partial class AudioClip : Object { }
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip c) { }
	}
}
