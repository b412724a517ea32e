/*
 * Shows a one-line mission caption near the top of the screen during play. Awake finds the play
 * and client managers by object name, picks the caption from the play manager's mission number,
 * and captures the screen size and a text style once. OnGUI then measures and draws the caption on
 * each GUI event until the mission finishes, hiding it while the pause menu is open.
 */
using UnityEngine;

public class MissionIntro_TR : MonoBehaviour
{   // 미션별로 돌입시 미션 설명을 보여주는 스크립트.

    private string str_MissionIntro;
    private string str_Mission_01 = "Mission 1";
    private string str_Mission_02 = "Mission 2";
    private string str_Mission_03 = "Mission 3";
    private string str_Mission_04 = "Mission 4";
    private string str_Mission_05 = "Mission 5";
    private string str_Mission_06 = "Mission 6";
    private string str_Mission_07 = "Mission 7";
    private string str_Mission_08 = "Mission 8";
    private string str_Mission_09 = "Mission 9";
    private string str_Mission_10 = "Mission 10";
    private string str_Mission_11 = "Mission 11";
    private string str_Mission_12 = "Mission 12";
    private string str_Mission_13 = "Mission 13";
    private string str_Mission_14 = "Mission 14";
    private string str_Mission_15 = "Mission 15";

    /// <summary>
    /// Both are found by object name in Awake; if either object is missing, Awake throws before the
    /// caption is chosen.
    /// </summary>
    private MissionPlayManager_TR missionPlay;
    private MissionClientManager_TR missionClient;
    private GUIStyle styleInfo;
    private GUIContent contentInfo;
    private Vector2 sizeInfo;
    /// <summary>
    /// Screen size is captured once, in Init_GUI.
    /// </summary>
    private float infoSize;
    private float screenWidth;
    private float screenHeight;


    private void Awake()
    {
        missionPlay = GameObject.Find("MissionPlayManager_TR").GetComponent<MissionPlayManager_TR>();
        missionClient = GameObject.Find("MissionClientManager_TR").GetComponent<MissionClientManager_TR>();
        // Reads thisMissionNum during Awake, so that value must already be set when this component
        // wakes.
        Init_MissionInfo();
        Init_GUI();
    }

    private void Init_MissionInfo()
    {
        // Each number from 1 to 15 picks its own string; any other number leaves str_MissionIntro
        // null.
        if(missionPlay.thisMissionNum == 1)
        {
            str_MissionIntro = str_Mission_01;
        }
        if(missionPlay.thisMissionNum == 2)
        {
            str_MissionIntro = str_Mission_02;
        }
        if(missionPlay.thisMissionNum == 3)
        {
            str_MissionIntro = str_Mission_03;
        }
        if(missionPlay.thisMissionNum == 4)
        {
            str_MissionIntro = str_Mission_04;
        }
        if(missionPlay.thisMissionNum == 5)
        {
            str_MissionIntro = str_Mission_05;
        }
        if(missionPlay.thisMissionNum == 6)
        {
            str_MissionIntro = str_Mission_06;
        }
        if(missionPlay.thisMissionNum == 7)
        {
            str_MissionIntro = str_Mission_07;
        }
        if(missionPlay.thisMissionNum == 8)
        {
            str_MissionIntro = str_Mission_08;
        }
        if(missionPlay.thisMissionNum == 9)
        {
            str_MissionIntro = str_Mission_09;
        }
        if(missionPlay.thisMissionNum == 10)
        {
            str_MissionIntro = str_Mission_10;
        }
        if(missionPlay.thisMissionNum == 11)
        {
            str_MissionIntro = str_Mission_11;
        }
        if(missionPlay.thisMissionNum == 12)
        {
            str_MissionIntro = str_Mission_12;
        }
        if(missionPlay.thisMissionNum == 13)
        {
            str_MissionIntro = str_Mission_13;
        }
        if(missionPlay.thisMissionNum == 14)
        {
            str_MissionIntro = str_Mission_14;
        }
        if(missionPlay.thisMissionNum == 15)
        {
            str_MissionIntro = str_Mission_15;
        }

        

    }

    private void Init_GUI()
    {
        // Integer divisions: a 1080-pixel height gives an infoSize of 108 and, below, a font size
        // of 27.
        infoSize = Screen.height / 10;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        styleInfo = new GUIStyle();
        styleInfo.richText = true;
        styleInfo.fontSize = Screen.height / 40;
        styleInfo.normal.textColor = Color.white;
        styleInfo.fontStyle = FontStyle.Bold;
    }

    private void OnGUI()
    {
        // The caption is measured and drawn only while the mission is running and the menu is
        // closed, centred where MissionIntro_GI draws its own.
        if(!missionPlay.missionFinished && !missionClient.menuOn)
        {
            // Rebuilt and re-measured on every OnGUI call, so the measured width always matches
            // the current caption text.
            contentInfo = new GUIContent(str_MissionIntro);
            sizeInfo = styleInfo.CalcSize(contentInfo);
            // The caption's centre sits at 51.5% of the width: at 1920 wide, a 200-pixel caption
            // starts at x 888.8, with its top at 0.16 of the height, 172.8 for 1080.
            GUI.Label(new Rect(screenWidth * 0.515f - sizeInfo.x * 0.5f, screenHeight * 0.16f, infoSize, infoSize), str_MissionIntro, styleInfo);
        }
    }

}
