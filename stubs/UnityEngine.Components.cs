// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.UI,
// UnityEngine.EventSystems): the members src/ uses, kept as data; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal Sprite(string name) => this.name = name;
	}

	public sealed class Material
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// Unity's Material has no constructor without a shader or source material. Here new
		/// Material() gives an empty one, and a copy takes only the stored values.
		/// </summary>
		public Material(Material source = null)
		{
			if (source != null) foreach (var v in source.values) values[v.Key] = v.Value;
		}

		public void SetFloat(string name, float value) => values[name] = value;
		public void SetFloat(int nameID, float value) => SetFloat(Shader.names[nameID], value);
		public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;
		public void SetVector(string name, Vector4 value) => values[name] = value;
		public void SetVectorArray(string name, Vector4[] values) => this.values[name] = values.ToArray();

		public override string ToString() =>
			string.Join(" ", values.Select(v => v.Key + "=" + (v.Value is Vector4[] a ? string.Join("", a) : v.Value)));
	}

	public static class Shader
	{
		internal static readonly List<string> names = new List<string>();

		public static int PropertyToID(string name)
		{
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
	}

	public class Renderer : Component
	{
		Material copy;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		/// <summary>This renderer's own copy of sharedMaterial, made on first read.</summary>
		public Material material => copy ??= new Material(sharedMaterial);
		internal Material shown => copy ?? sharedMaterial;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1;
	}

	public class Animator : Behaviour { }

	public enum ForceMode { VelocityChange }

	public class Rigidbody : Component
	{
		public float maxAngularVelocity { get; set; } = 7;
		public Vector3 angularVelocity { get; set; }

		/// <summary>Adds the torque, turned into world space, to angularVelocity, capped by maxAngularVelocity.</summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			var v = angularVelocity + transform.rotation * torque;
			angularVelocity = v.magnitude > maxAngularVelocity ? v * (maxAngularVelocity / v.magnitude) : v;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1;
	}

	public class RawImage : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
