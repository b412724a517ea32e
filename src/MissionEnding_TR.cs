using UnityEngine;
using UnityEngine.SceneManagement;

public class MissionEnding_TR : MonoBehaviour
{   // 모든 미션을 마친 경우 등장하는 엔딩 씬 세부 설정

    private float timeEnding;
    private float waitEnding = 3.0f;

    /// <summary>
    /// Returns to the main menu once the delay is exceeded. The timer uses scaled time, so a time
    /// scale of 0 carried over would stop it.
    /// </summary>
    private void Update()
    {
        timeEnding += Time.deltaTime;
        if(timeEnding > waitEnding)
        {   // 위에서 설정한 시간 이후 자동으로 메인 씬으로 복귀
            timeEnding = 0;
            // After the first return, the timer restarts with a 6-second wait.
            waitEnding = 6.0f;
            SceneManager.LoadScene("MainMenu_Kursk");
        }
    }
}
