// Stand-in for the sample assets' cross-platform input: reads the engine's input axes.
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		public static float GetAxis(string name) {
			return Input.GetAxis(name);
		}
	}
}
