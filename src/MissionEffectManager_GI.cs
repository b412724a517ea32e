/*
 * Plays the assigned gunfire clip on loop at 0.3 volume through the AudioSource on the same
 * GameObject, which must exist.
 */
using UnityEngine;

public class MissionEffectManager_GI : MonoBehaviour
{
	public		AudioClip		clip_GunfireBGM;
	private		AudioSource		source_MissionBGM;

	void Start ()
    {
		source_MissionBGM = this.gameObject.GetComponent<AudioSource>();
		source_MissionBGM.clip = clip_GunfireBGM;
		source_MissionBGM.loop = true;
		source_MissionBGM.volume = 0.3f;
		source_MissionBGM.Play();
	}
}
