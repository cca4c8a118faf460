// Stand-in for the Unity engine, which no registry serves: only the members that the scripts and the
// example call. It simulates no physics, draws nothing and plays nothing; the host sets velocities,
// wheel rpm and input axes, GUI.Box and AudioSource.PlayClipAtPoint write to standard output and
// Debug.LogError to standard error.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only a null test here; Unity's conversion also gives false for an object that has been
		/// destroyed.
		/// </summary>
		public static implicit operator bool(Object o) {
			return o != null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {}

	public class GameObject : Object {
		private readonly List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			// Only Awake runs here; Unity would also call Start by itself before the first update,
			// which this stub leaves to the host.
			Call(component, "Awake", null);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found) return found;
			}
			return null;
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		// Calls the method, public or private, on each component that has it: the engine's messages.
		public void SendMessage(string methodName, object value = null) {
			// A name no component defines does nothing here, whereas Unity's default logs an error
			// for a message with no receiver.
			foreach (Component component in components.ToArray()) {
				Call(component, methodName, value);
			}
		}

		private static void Call(Component component, string methodName, object value) {
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method != null) {
				object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 forward = new Vector3(0, 0, 1);
		public Vector3 right = new Vector3(1, 0, 0);
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collider : Component {}

	public class WheelCollider : Collider {
		public float rpm;
		public float motorTorque;
		public float steerAngle;
		public float brakeTorque;
	}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		public float pitch = 1;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("Play " + clip.name + " at " + position);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public override string ToString() {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Rect {
		public Rect(float x, float y, float width, float height) {}
	}

	public struct Color {
		public float r, g, b, a;
		public static Color blue { get { return new Color { b = 1, a = 1 }; } }
		public static Color red { get { return new Color { r = 1, a = 1 }; } }
	}

	public static class GUI {
		public static Color color;

		public static void Box(Rect position, string text) {
			Console.WriteLine(text);
		}
	}

	public struct Keyframe {
		public float time, value;

		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}
	}

	// Evaluates linearly between keys and holds the end values outside them.
	public class AnimationCurve {
		public Keyframe[] keys;
		public int length { get { return keys.Length; } }

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		public float Evaluate(float time) {
			// Unity's Keyframe(time, value) has zero tangents, so Unity would ease between keys
			// instead of following this straight line.
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Debug {
		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Input {
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		// Set by the host, as the engine's input system would.
		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static float GetAxis(string axisName) {
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		// The upper bound is excluded.
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}
}
