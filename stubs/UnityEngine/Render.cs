// Stand-in for what Unity draws or sounds, as plain data: renderers, materials, particles, camera, gizmos, audio.
using System.Linq;

namespace UnityEngine {
	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		Material instance;
		public Material material { get => instance ??= new Material(); set => instance = value; }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[0];
		public int positionCount {
			get => positions.Length;
			set => System.Array.Resize(ref positions, value);
		}
		public void SetPositions(Vector3[] values) { System.Array.Copy(values, positions, System.Math.Min(values.Length, positions.Length)); }
		public void SetPosition(int index, Vector3 value) { positions[index] = value; }
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class ParticleSystem : Component {
		public Color color = Color.white;
		public MainModule main => new MainModule { system = this };
		public struct MainModule {
			internal ParticleSystem system;
			public Color startColor { get => system.color; set => system.color = value; }
		}
	}

	public class Camera : Behaviour {
		public float aspect = 16f / 9;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
	}

	public static class Gizmos {
		/// <summary>
		/// DrawWireSphere draws nothing in this stub, unlike Unity, which draws a wire sphere gizmo
		/// in the Scene view.
		/// </summary>
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class AudioClip : Object {
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	// Plays nothing: it is playing from Play until Stop, or until its clip's length has passed.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		float startedAt = float.NaN;
		public bool isPlaying => clip != null && Time.unscaledTime - startedAt < clip.length;
		public void Play() { startedAt = Time.unscaledTime; }
		public void Stop() { startedAt = float.NaN; }
	}
}
