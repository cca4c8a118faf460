/*
 * Plays a randomly chosen crash clip at this object's position through SoundManager whenever a
 * collider enters its trigger.
 */
using UnityEngine;

public class CrashSoundController : MonoBehaviour {
	public AudioClip[] CrashSounds;
	
	public void PlayChrashSound() {
		int index = UnityEngine.Random.Range(0, CrashSounds.Length);
		SoundManager.PlaySoundAtPosition(CrashSounds[index],transform.position,SoundManager.SoundType.GameSound);
	}

	void OnTriggerEnter(Collider other) {
		PlayChrashSound();
	}
}
