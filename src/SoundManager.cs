/*
 * Passes the clip and position on to AudioSource.PlayClipAtPoint.
 */
using UnityEngine;

public class SoundManager {
	public enum SoundType { GameSound }

	public static void PlaySoundAtPosition(AudioClip clip, Vector3 position, SoundType type) {
		AudioSource.PlayClipAtPoint(clip, position);
	}
}
