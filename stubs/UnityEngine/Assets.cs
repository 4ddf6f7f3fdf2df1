// Plain stand-in for the Unity engine: audio that makes no sound, cameras that render nothing,
// blank assets, and the attributes on the scripts.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public enum AudioRolloffMode { Logarithmic, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		public AudioClip lastPlayed;
		bool playing;
		float startTime;

		// From Play until Stop or, without loop, until the clip's length has passed
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			lastPlayed = clip;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			lastPlayed = oneShot;
		}
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;

		// The enabled camera tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		// For an orthographic camera
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			float x = (p.x / (orthographicSize * w / h) + 1) / 2, y = (p.y / orthographicSize + 1) / 2;
			return new Vector3(Screen.width * rect.x + x * w, Screen.height * rect.y + y * h, p.z);
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class ParticleSystem : Component
	{
		public int emitted;

		public void Emit(int count)
		{
			emitted += count;
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
