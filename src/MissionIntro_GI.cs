/*
 * Shows the mission's intro caption near the top of the screen while the mission runs and the
 * pause menu is closed. Awake finds the play and client managers by GameObject name, so both must
 * be in the scene. Init_GUI measures the text once so OnGUI can center it.
 */
using UnityEngine;

public class MissionIntro_GI : MonoBehaviour
{
	public		string	str_MissionIntro;

	private		MissionPlayManager_GI		missionPlay;
	private		MissionClientManager_GI		missionClient;
	private		GUIStyle					styleInfo;
	private		GUIContent					contentInfo;
	private		Vector2						sizeInfo;

	/// <summary>
	/// Init_GUI reads Screen once, so the caption box does not follow later resolution changes.
	/// </summary>
	private		float		infoSize;

	void Awake ()
    {
		missionPlay = GameObject.Find("MissionPlayManager_GI").GetComponent<MissionPlayManager_GI>();
		missionClient = GameObject.Find("MissionClientManager_GI").GetComponent<MissionClientManager_GI>();
		Init_GUI();
	}

	void Init_GUI()
    {
		infoSize = Screen.height / 10;
		styleInfo = new GUIStyle();
		styleInfo.richText = true;
		styleInfo.fontSize = Screen.height / 40;
		styleInfo.normal.textColor = Color.white;
		styleInfo.fontStyle = FontStyle.Bold;

		contentInfo = new GUIContent(str_MissionIntro);
		// The measured width is used in OnGUI to center the text horizontally, offsetting the
		// label left by half its width.
		sizeInfo = styleInfo.CalcSize(contentInfo);
	}

	void OnGUI()
    {
		// The caption hides while the pause menu is open and disappears once the mission finishes.
		if (missionPlay.missionFinished == false && missionClient.signal_MenuOn == 0)
		{
			GUI.Label(new Rect(Screen.width * 0.515f - sizeInfo.x * 0.5f , Screen.height * 0.16f , infoSize, infoSize), str_MissionIntro, styleInfo);
		}
	}
}
