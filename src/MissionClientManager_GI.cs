/*
 * Runs the in-mission menu and the end-of-mission results screen with immediate-mode GUI, and
 * switches scenes from both. OnGUI draws the screens and sets integer flags; Update acts on the
 * flags, pausing time while the menu is open, loading the main menu, or ending the process.
 * Mission state, totals and the mission number are read each frame from the MissionPlayManager_GI
 * object in the scene. When the mission finishes, the results count up towards the manager's
 * totals, and the confirm button picks the next scene through LoadMissionScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MissionClientManager_GI : MonoBehaviour

{
	/// <summary>
	/// 1 while the pause menu is open and 0 otherwise; Update turns it into the time scale, and it
	/// is public because MissionIntro_GI hides its caption while it is 1.
	/// </summary>
	public		int		signal_MenuOn;
	private		int		signal_MoveToMainMenu;
	private		int		signal_Exit;

	public		Texture	image_Menu;

	public		Texture	image_MainTitle;
	public		Texture	image_ReturnButton;
	public		Texture	image_RestartButton;
	public		Texture	image_HomeButton;
	public		Texture	image_ExitButton;
	public		Texture	image_ConfirmButton;

	public		Texture	image_Victory;
	public		Texture	image_Defeat;

	/// <summary>
	/// Shown values that rise by one per OnGUI call until they reach the manager's totals; they
	/// never go down, even if a total drops.
	/// </summary>
	private		int		num_Commitment;
	private		int		num_ArtilleryFire;
	private		int		num_FlightsNumber;
	private		int		num_DeadSoldiers;
	private		int		num_DestroyedTanks;
	private		int		num_EnemyTroopsKilled;
	private		int		num_EnemyVehiclesDestroyed;
	
	private		MissionPlayManager_GI				missionPlayManager;
	private		GUIStyle				styleButton;

	/// <summary>
	/// Scale factor for the confirm button, starting at 0 so the button grows in.
	/// </summary>
	private		float	confirmButtonEffect;

	private		float	menuButtonSize;
	private		float	buttonSize;



    void Awake()
    {
		// The manager must exist in the scene under this exact name, or GetComponent is called on
		// null and Awake throws.
		missionPlayManager = GameObject.Find("MissionPlayManager_GI").GetComponent<MissionPlayManager_GI>();
		Init_GUI();
		// A scene loaded from the paused menu (Restart) would otherwise start with time still
		// stopped at 0.
		Time.timeScale = 1;
	}

	void Init_GUI()
    {
		// Screen.width is an int, so these divide as integers before becoming floats: at 1920
		// wide, menuButtonSize is 128 and buttonSize is 274, not 274.29.
		menuButtonSize = Screen.width / 15;
		buttonSize = Screen.width / 7;
		styleButton = new GUIStyle();
		styleButton.richText = true;
		styleButton.fontSize = Screen.height / 45;
		styleButton.normal.textColor = Color.white;
		styleButton.fontStyle = FontStyle.BoldAndItalic;
	}

	void OnGUI()
    {
		// OnGUI runs several times per frame, at least once for layout and once for repaint, so
		// anything it changes per call changes more than once a frame.
		if (missionPlayManager.missionFinished == false)
        {
			if (signal_MenuOn == 0)
			{
				if (GUI.Button(new Rect(Screen.width * 14 / 15 - menuButtonSize * 0.5f , Screen.height / 30  , menuButtonSize * 2, menuButtonSize), image_Menu   ,styleButton))
				{
					signal_MenuOn = 1;
				}
			}
			else
			{
				GUI.DrawTexture(new Rect(Screen.width * 0.5f - buttonSize * 0.65f, Screen.height * 0.045f  , buttonSize * 1.3f, buttonSize * 1.3f), image_MainTitle, ScaleMode.StretchToFill);

				// Resumes at once rather than waiting for Update, which would also set the time
				// scale back to 1 on its next run.
				if (GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.75f, Screen.height * 0.22f   , buttonSize * 1.5f, buttonSize * 0.75f), image_ReturnButton  ,styleButton))
				{
					Time.timeScale = 1;
					signal_MenuOn = 0;
				}

				if (GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.75f, Screen.height * 0.37f  , buttonSize * 1.5f, buttonSize * 0.75f), image_RestartButton,styleButton))
				{
					LoadMissionScene(missionPlayManager.thisMissionNum);
				}

				// Only raises a flag; Update loads the scene after restoring the time scale.
				if (GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.75f, Screen.height * 0.52f, buttonSize * 1.5f, buttonSize * 0.75f), image_HomeButton  ,styleButton))
				{
					signal_MenuOn = 0;
					signal_MoveToMainMenu = 1;
				}

				// Exit is drawn on Android and in the Windows editor, but Update ends the process
				// only on an Android build, so in the editor the click just clears the flag.
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
                {
					if (GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.75f, Screen.height * 0.67f  , buttonSize * 1.5f, buttonSize * 0.75f), image_ExitButton    ,styleButton))
					{
						signal_Exit = 1;
					}
				}
			}
		}
		else  //임무종료상황
        {
			// Status 1 shows victory; every other value, including -1, shows defeat.
			if (missionPlayManager.missionStatus == 1)
			{
				GUI.DrawTexture(new Rect(Screen.width * 0.5f - buttonSize * 1.5f, Screen.height * 0.1f, buttonSize * 3, buttonSize * 3), image_Victory, ScaleMode.StretchToFill);
			}
			else
			{
				GUI.DrawTexture(new Rect(Screen.width * 0.5f - buttonSize * 1.5f, Screen.height * 0.1f, buttonSize * 3, buttonSize * 3), image_Defeat, ScaleMode.StretchToFill);
			}

			GUI.Label(new Rect(Screen.width * 0.6f - buttonSize * 1.2f, Screen.height * 0.35f  , buttonSize * 3, buttonSize * 3), "Commitment: "			 + num_Commitment				,styleButton);
			GUI.Label(new Rect(Screen.width * 0.6f - buttonSize * 1.2f, Screen.height * 0.385f , buttonSize * 3, buttonSize * 3), "Artillery Fire: "		 + num_ArtilleryFire			,styleButton);
			GUI.Label(new Rect(Screen.width * 0.6f - buttonSize * 1.2f, Screen.height * 0.42f  , buttonSize * 3, buttonSize * 3), "Flight Number: "		 + num_FlightsNumber			,styleButton);
			GUI.Label(new Rect(Screen.width * 0.6f - buttonSize * 1.2f, Screen.height * 0.49f  , buttonSize * 3, buttonSize * 3), "Dead Soldiers: "		 + num_DeadSoldiers				,styleButton);
			GUI.Label(new Rect(Screen.width * 0.6f - buttonSize * 1.2f, Screen.height * 0.525f , buttonSize * 3, buttonSize * 3), "Tanks Destroyed: "		 + num_DestroyedTanks			,styleButton);
			GUI.Label(new Rect(Screen.width * 0.6f - buttonSize * 1.2f, Screen.height * 0.595f , buttonSize * 3, buttonSize * 3), "Enemy Troops Killed: "   + num_EnemyTroopsKilled		,styleButton);
			GUI.Label(new Rect(Screen.width * 0.6f - buttonSize * 1.2f, Screen.height * 0.63f  , buttonSize * 3, buttonSize * 3), "Enemy Vehicles Destroyed: "  + num_EnemyVehiclesDestroyed	,styleButton);

			// A total of 50 takes at least 50 OnGUI calls to show in full; since there are several
			// calls per frame, the speed of the count depends on how many GUI events occur.
			if (num_Commitment < missionPlayManager.num_Commitment)
			{
				num_Commitment++;
			}
			if (num_ArtilleryFire < missionPlayManager.num_ArtilleryFire)
			{
				num_ArtilleryFire++;
			}
			if (num_FlightsNumber < missionPlayManager.num_FlightsNumber)
			{
				num_FlightsNumber++;
			}
			if (num_DeadSoldiers < missionPlayManager.num_DeadSoldiers)
			{
				num_DeadSoldiers++;
			}
			if (num_DestroyedTanks < missionPlayManager.num_DestroyedTanks)
			{
				num_DestroyedTanks++;
			}
			if (num_EnemyTroopsKilled < missionPlayManager.num_EnemyTroopsKilled)
			{
				num_EnemyTroopsKilled++;
			}
			if (num_EnemyVehiclesDestroyed < missionPlayManager.num_EnemyVehiclesDestroyed)
			{
				num_EnemyVehiclesDestroyed++;
			}
			// Grows the confirm button from zero to full size in about 0.4 seconds (1 / 2.5), once
			// per frame at its repaint; it can overshoot 1 by one frame's step.
			if (confirmButtonEffect < 1 && Event.current.type == EventType.Repaint)
            {
				confirmButtonEffect += Time.deltaTime * 2.5f;
			}
			if (GUI.Button(new Rect(Screen.width * 0.5f - buttonSize * 0.5f * confirmButtonEffect, Screen.height * 0.7f, buttonSize * confirmButtonEffect, buttonSize * confirmButtonEffect), image_ConfirmButton  ,styleButton))
			{
				// Status 1 goes to the ending scene after the final mission and to the next
				// mission number otherwise; -1 returns to the main menu; any other status loads
				// nothing.
				if (missionPlayManager.missionStatus == 1)
                {
					if (missionPlayManager.isFinalMission == true)
                    {
						LoadMissionScene(-1);
					}
					else
                    {
						LoadMissionScene(missionPlayManager.thisMissionNum + 1);
                    }
				}
				if (missionPlayManager.missionStatus == -1)
                {
					LoadMissionScene(0);
                }
			}
		}
	}

	/// <summary>
	/// Maps -1 to the ending scene, 0 to the main menu and 1 to 15 to the mission scenes; any other
	/// number loads nothing.
	/// </summary>
	public void LoadMissionScene (int sceneNum)
	{
		if (sceneNum == -1) SceneManager.LoadScene("MissionEnding_GI");
		if (sceneNum ==  0) SceneManager.LoadScene("MainMenu_GI");
		if (sceneNum ==  1) SceneManager.LoadScene("Mission_01_GI");
		if (sceneNum ==  2) SceneManager.LoadScene("Mission_02_GI");
		if (sceneNum ==  3) SceneManager.LoadScene("Mission_03_GI");
		if (sceneNum ==  4) SceneManager.LoadScene("Mission_04_GI");
		if (sceneNum ==  5) SceneManager.LoadScene("Mission_05_GI");
		if (sceneNum ==  6) SceneManager.LoadScene("Mission_06_GI");
		if (sceneNum ==  7) SceneManager.LoadScene("Mission_07_GI");
		if (sceneNum ==  8) SceneManager.LoadScene("Mission_08_GI");
		if (sceneNum ==  9) SceneManager.LoadScene("Mission_09_GI");
		if (sceneNum == 10) SceneManager.LoadScene("Mission_10_GI");
		if (sceneNum == 11) SceneManager.LoadScene("Mission_11_GI");
		if (sceneNum == 12) SceneManager.LoadScene("Mission_12_GI");
		if (sceneNum == 13) SceneManager.LoadScene("Mission_13_GI");
		if (sceneNum == 14) SceneManager.LoadScene("Mission_14_GI");
		if (sceneNum == 15) SceneManager.LoadScene("Mission_15_GI");
	}

	void Update()
    {
		if (signal_MoveToMainMenu == 1)
		{
			// Restored before loading so the main menu does not open with time paused.
			Time.timeScale = 1;
			SceneManager.LoadScene("MainMenu_GI");
			signal_MoveToMainMenu = 0;
		}

		// Runs every frame, so the time scale stays at 0 for as long as the menu flag is 1.
		if (signal_MenuOn == 1)
		{
			Time.timeScale = 0;
		}
		else if (Time.timeScale != 1)
		{
			Time.timeScale = 1;
		}

		if (signal_Exit == 1)
		{
			// Cleared first so the exit request is handled once per click.
			signal_Exit = 0;

			if (Application.platform == RuntimePlatform.Android && Application.isEditor == false)
			{
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			}
		}
	}
}
