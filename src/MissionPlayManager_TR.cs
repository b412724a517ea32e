using UnityEngine;

/// <summary>
/// The TR mission's state and the player's orders. Every TR script finds it by the object name
/// "MissionPlayManager_TR". The units count themselves in and out of the totals; once both sides
/// have had units, the mission ends when one side has none left.
/// </summary>
public class MissionPlayManager_TR : MonoBehaviour {

	public int thisMissionNum;
	public bool isFinalMission;
	public int enemyTactics;						// 0, 1 or 2: how the enemy commander closes on its target.

	public int total_Player;
	public int total_Enemy;
	public bool missionFinished;
	public int missionStatus;						// 1 victory, -1 defeat.
	public int missionPoint_Player;
	public int missionPoint_Enemy;

	// The player's orders, read by the units every frame. Tactics: 0 legion, 1 wedge, 2 column.
	public int selected_Company = 1;
	public int tactics_1stCompany;
	public int tactics_2ndCompany;
	public int tactics_3rdCompany;
	public int tactics_4thCompany;
	public Vector3 point_PlayerRally_1stCompany;
	public Vector3 point_PlayerRally_2ndCompany;
	public Vector3 point_PlayerRally_3rdCompany;
	public Vector3 point_PlayerRally_4thCompany;
	public bool rallyPointIsIndicated_1stCompany;
	public bool rallyPointIsIndicated_2ndCompany;
	public bool rallyPointIsIndicated_3rdCompany;
	public bool rallyPointIsIndicated_4thCompany;
	public bool mapViewSelected;

	private MissionClientManager_TR missionClient;
	private RaycastHit hitLand;
	private string[] str_Tactics = { "Legion", "Wedge", "Column" };
	private bool COT_BothSidesIn;

	void Awake (){
		missionClient = GameObject.Find("MissionClientManager_TR").GetComponent<MissionClientManager_TR>();
	}

	public void Add_MissionPoint_Player(){ missionPoint_Enemy++;}	// A player unit is lost: a point to the enemy.
	public void Add_MissionPoint_Enemy(){ missionPoint_Player++;}	// An enemy unit is lost: a point to the player.

	void Update (){
		if (total_Player > 0 && total_Enemy > 0)
			COT_BothSidesIn = true;
		if (COT_BothSidesIn && !missionFinished && (total_Enemy <= 0 || total_Player <= 0)){
			missionFinished = true;
			missionStatus = (total_Enemy <= 0) ? 1 : -1;
		}
		// A tap on the ground sets the selected company's rally point. Taps in the bottom tenth,
		// where the order buttons are, and in the top fifth, where the menu button is, are left to
		// the buttons.
		if (!missionFinished && !missionClient.menuOn && Input.GetMouseButtonDown(0) &&
		    Input.mousePosition.y > Screen.height * 0.1f && Input.mousePosition.y < Screen.height * 0.8f){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray.origin, ray.direction, out hitLand, 100000f) && hitLand.collider.gameObject.CompareTag("Land")){
				if (selected_Company == 1){ point_PlayerRally_1stCompany = hitLand.point; rallyPointIsIndicated_1stCompany = true;}
				if (selected_Company == 2){ point_PlayerRally_2ndCompany = hitLand.point; rallyPointIsIndicated_2ndCompany = true;}
				if (selected_Company == 3){ point_PlayerRally_3rdCompany = hitLand.point; rallyPointIsIndicated_3rdCompany = true;}
				if (selected_Company == 4){ point_PlayerRally_4thCompany = hitLand.point; rallyPointIsIndicated_4thCompany = true;}
			}
		}
	}

	/// <summary>
	/// The order buttons along the bottom of the screen: the four companies, the selected
	/// company's three tactics and the view toggle. Hidden while the menu is open or the mission
	/// is over.
	/// </summary>
	void OnGUI(){
		if (missionFinished || missionClient.menuOn)
			return;
		float width = Screen.width / 8f;
		float height = Screen.height / 10f;
		for (int company = 1; company <= 4; company++){
			if (GUI.Button(new Rect(width * (company - 1), Screen.height - height, width, height), "Company " + company))
				selected_Company = company;
		}
		for (int tactic = 0; tactic <= 2; tactic++){
			if (GUI.Button(new Rect(width * (tactic + 4), Screen.height - height, width, height), str_Tactics[tactic])){
				if (selected_Company == 1) tactics_1stCompany = tactic;
				if (selected_Company == 2) tactics_2ndCompany = tactic;
				if (selected_Company == 3) tactics_3rdCompany = tactic;
				if (selected_Company == 4) tactics_4thCompany = tactic;
			}
		}
		if (GUI.Button(new Rect(width * 7, Screen.height - height, width, height), mapViewSelected ? "Third-Person View" : "Map View"))
			mapViewSelected = !mapViewSelected;
	}
}
