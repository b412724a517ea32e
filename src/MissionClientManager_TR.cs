/*
 * Draws the in-mission IMGUI: a corner menu button while a mission runs, a pause menu with return,
 * restart, home and exit buttons, and a victory or defeat screen with a growing confirm button
 * once MissionPlayManager_TR reports the mission finished. OnGUI only records presses in menuOn
 * and the two signal fields, and Update acts on them each frame by pausing through Time.timeScale,
 * loading the main menu or ending the process. Scene changes go through LoadMissionScene, which
 * maps a number to a scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MissionClientManager_TR : MonoBehaviour
{   // UI 생성, MissionPlayManager에서 인식되지 않는 일반화된 플레이어의 행동 구현

    /// <summary>
    /// Public so MissionIntro_TR can hide its caption; while true, Update holds Time.timeScale at
    /// 0.
    /// </summary>
    public bool menuOn;
    private int signal_MoveToMainMenu;
    private int signal_Exit;

    public Texture image_Menu, image_MainTitle, image_ReturnButton, image_RestartButton, image_HomeButton, image_ExitButton, image_ConfirmButton,
                            image_Victory, image_Defeat;
    /// <summary>
    /// Computed once in Init_GUI, so a later change of resolution does not resize the buttons.
    /// </summary>
    private float menuButtonSize;
    
    private MissionPlayManager_TR missionPlayManager;
    private float buttonSize;
    private GUIStyle styleButton;
    /// <summary>
    /// Scale factor for the confirm button; it starts at 0 and is only ever increased.
    /// </summary>
    private float confirmButtonEffect;

    private void Awake()
    {
        // The scene must hold an object with exactly this name carrying MissionPlayManager_TR, or
        // this lookup throws before Init_GUI runs.
        missionPlayManager = GameObject.Find("MissionPlayManager_TR").GetComponent<MissionPlayManager_TR>();
        Init_GUI();
        // Time.timeScale is global and survives scene loads, so restarting from the open menu,
        // which leaves it at 0, would otherwise start the new scene paused.
        Time.timeScale = 1;
    }

    private void Init_GUI()
    {
        // Integer division happens before the conversion to float: a 1920-pixel width gives 128,
        // and a 1000-pixel width gives 66 rather than 66.67.
        menuButtonSize = Screen.width / 15;
        buttonSize = Screen.width / 7;
        styleButton = new GUIStyle();
        styleButton.richText = true;
        styleButton.fontSize = Screen.height / 45;
        styleButton.normal.textColor = Color.white;
        styleButton.fontStyle = FontStyle.Bold;
    }

    private void OnGUI()
    {   // 메뉴, 미션승리·패배로 인해 화면에 나타나는 버튼 설치

        if(!missionPlayManager.missionFinished)
        {   // 미션 진행 중 화면에 출현하는 버튼

            if(!menuOn)
            {   // 미션 진행 중 필드가 보여지는 화면에서 출현

                // A press only opens the menu; Update applies the pause on its next run.
                if(GUI.Button(new Rect(Screen.width * 14 / 15 - menuButtonSize * 0.5f, Screen.height/30, // << 메뉴돌아가기 버튼 좌표 >>
                                       menuButtonSize * 2, menuButtonSize), image_Menu, styleButton)) // << 메뉴돌아가기 버튼 크기 >>
                {
                    menuOn = true;
                }
            }
            else
            {   // 메뉴버튼을 누르면 출현

                GUI.DrawTexture(new Rect(Screen.width * 0.5f - buttonSize * 0.65f, Screen.height * 0.045f, buttonSize * 1.3f, buttonSize * 1.3f), image_MainTitle);

                
                // The menu buttons share x and size, centred on the screen and 1.5 buttonSize
                // wide, stepping down by 0.15 of the height from 0.22.
                if(GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.75f, Screen.height * 0.22f, buttonSize * 1.5f, buttonSize * 0.75f), 
                                        image_ReturnButton, styleButton)
                    )
                {
                    Time.timeScale = 1.0f;
                    menuOn = false;
                }

                if(GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.75f, Screen.height * 0.37f, buttonSize * 1.5f, buttonSize * 0.75f),
                               image_RestartButton, styleButton)
                   )
                {
                    // Reloads the current mission without touching Time.timeScale; the new scene's
                    // Awake sets it back to 1.
                    LoadMissionScene(missionPlayManager.thisMissionNum);
                }

                if(GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.75f, Screen.height * 0.52f, buttonSize * 1.5f, buttonSize * 0.75f),
                               image_HomeButton, styleButton)
                   )
                {
                    menuOn = false;
                    // The load is left to Update, which resets the time scale before loading the
                    // main menu.
                    signal_MoveToMainMenu = 1;
                }

                // In the editor the button shows, but Update only clears the signal there, because
                // ending the process needs Android outside the editor.
                if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) // 모바일과 에디터에서만 종료버튼 생성
                {
                    if(GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.75f, Screen.height * 0.67f, buttonSize * 1.5f, buttonSize * 0.75f),
                                   image_ExitButton, styleButton)
                       )
                    {
                        signal_Exit = 1;
                    }
                }
            }
        }
        else
        {   // 미션 종료 시 화면에 출현하는 버튼

            // Only a status of 1 shows the victory image; any other value shows defeat.
            if(missionPlayManager.missionStatus == 1)
                GUI.DrawTexture(new Rect(Screen.width * 0.5f - buttonSize * 1.5f, Screen.height * 0.1f, buttonSize * 3, buttonSize * 3), image_Victory);    // 승리 표시
            else
                GUI.DrawTexture(new Rect(Screen.width * 0.5f - buttonSize * 1.5f, Screen.height * 0.1f, buttonSize * 3, buttonSize * 3), image_Defeat);     // 패배 표시


            // Grows from 0 to about 1 in 0.4 seconds, since it rises 2.5 per second, once per frame
            // at its repaint. The last step can take it slightly past 1.
            if(confirmButtonEffect < 1.0f && Event.current.type == EventType.Repaint)
            {
                confirmButtonEffect += Time.deltaTime * 2.5f;
            }

            // Stays centred at any scale: with buttonSize 274 and an effect of 0.5, the button is
            // 137 wide and starts 68.5 left of the middle.
            if(GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.5f * confirmButtonEffect, Screen.height * 0.7f,
                                   buttonSize * confirmButtonEffect, buttonSize * confirmButtonEffect),
                                   image_ConfirmButton, styleButton)
               )
            {
                // The else belongs to the inner isFinalMission test, so a win goes to the ending
                // (-1) or to the next number; a status other than 1 or -1 makes the click do
                // nothing.
                if(missionPlayManager.missionStatus == 1)
                    if(missionPlayManager.isFinalMission)
                    {   // 마지막 미션의 경우 모든 미션을 수행한것을 확인시켜주는 엔딩 씬으로 돌입
                        LoadMissionScene(-1); 
                    }
                    else
                    {   // 그 외에는 다음 미션으로 이동
                        LoadMissionScene(missionPlayManager.thisMissionNum + 1);
                    }

                if(missionPlayManager.missionStatus == -1)
                    LoadMissionScene(0);
            }
        }   
    }


    /// <summary>
    /// Numbers from -1 to 10 each select one scene, -1 the ending and 0 the main menu; any other
    /// number loads nothing and returns silently.
    /// </summary>
    public void LoadMissionScene(int sceneNum)
    {   // 주어진 씬 번호에 맞는 씬으로 이동

        if(sceneNum == -1)
            SceneManager.LoadScene("MissionEnding_Kursk");

        if(sceneNum == 0)
            SceneManager.LoadScene("MainMenu_Kursk");

        if(sceneNum == 1)
            SceneManager.LoadScene("Mission_01_Kursk");

        if(sceneNum == 2)
            SceneManager.LoadScene("Mission_02_Kursk");

        if(sceneNum == 3)
            SceneManager.LoadScene("Mission_03_Kursk");

        if(sceneNum == 4)
            SceneManager.LoadScene("Mission_04_Kursk");

        if(sceneNum == 5)
            SceneManager.LoadScene("Mission_05_Kursk");

        if(sceneNum == 6)
            SceneManager.LoadScene("Mission_06_Kursk");

        if(sceneNum == 7)
            SceneManager.LoadScene("Mission_07_Kursk");

        if(sceneNum == 8)
            SceneManager.LoadScene("Mission_08_Kursk");

        if(sceneNum == 9)
            SceneManager.LoadScene("Mission_09_Kursk");

        if(sceneNum == 10)
            SceneManager.LoadScene("Mission_10_Kursk");
        
    }
 
    private void Update()
    {   // 이벤트
        if(signal_MoveToMainMenu == 1)
        {
            Time.timeScale = 1.0f;
            SceneManager.LoadScene("MainMenu_Kursk");
            signal_MoveToMainMenu = 0;
        }

        // Re-applied every frame: 0 while the menu is open, otherwise restored to 1 whenever
        // anything else has changed it.
        if(menuOn)
        {
            Time.timeScale = 0.0f;
        }
        else
        if(Time.timeScale != 1)
        {
            Time.timeScale = 1.0f;
        }

        if(signal_Exit == 1)
        {
            // Cleared first so one press is handled once; only an Android player outside the
            // editor ends its own process.
            signal_Exit = 0;
            if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();  // Android platform 종료버튼 클릭시 실행
            }

        }



    }






}
