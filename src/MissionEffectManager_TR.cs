using UnityEngine;

public class MissionEffectManager_TR : MonoBehaviour
{   // 미션 진행간 화면 효과, 연출 설정

    public AudioClip clip_GunfireBGM;
    private AudioSource source_MissionBGM;

    /// <summary>
    /// Needs an AudioSource on the same GameObject. The battle music loops at 30% volume.
    /// </summary>
    private void Start()
    {
        source_MissionBGM = gameObject.GetComponent<AudioSource>();
        source_MissionBGM.clip = clip_GunfireBGM;
        source_MissionBGM.loop = true;
        source_MissionBGM.volume = 0.3f;
        source_MissionBGM.Play();   // 전투 BGM 설정 및 재생
    }
}
