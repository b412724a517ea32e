using UnityEngine;

/// <summary>
/// The registry of the units of both sides, indexed by unit ID; index 0 is never used. Player
/// tanks hold IDs 1 to 30 in company blocks (1st 1-10, 2nd 11-20, 3rd 21-30) and the 4th
/// company's artillery holds 31 to 40. Units register in their own Awake, so the arrays are made
/// with the manager.
/// </summary>
public class CombatManager_TR : MonoBehaviour {

	/// <summary>How far an enemy unit looks for a player unit to target.</summary>
	public float detectionRange_Enemy = 2300f;

	public bool[] unitOn_Player = new bool[41];
	public bool[] isLive_Player = new bool[41];
	public Transform[] transform_Player = new Transform[41];
	public bool[] haveOwnTarget_Player = new bool[41];
	public int[] myTargetID_Player = new int[41];

	public bool[] unitOn_Enemy = new bool[41];
	public bool[] isLive_Enemy = new bool[41];
	public Transform[] transform_Enemy = new Transform[41];
	public bool[] haveOwnTarget_Enemy = new bool[41];
	public int[] myTargetID_Enemy = new int[41];
	public bool[] isCommander_Enemy = new bool[41];

	public int ID_Commander_1stCompany;
	public int ID_Commander_2ndCompany;
	public int ID_Commander_3rdCompany;
	public int ID_Commander_4thCompany;
	public int ID_Commander_Enemy;
	public bool commanderIsExist_Enemy;

	private int lastID_Player;
	private int lastID_Artillery_Player = 30;
	private int lastID_Enemy;

	public int Get_UnregisteredID_Player(){ return ++lastID_Player;}
	public int Get_UnregisteredID_Artillery_Player(){ return ++lastID_Artillery_Player;}
	public int Get_UnregisteredID_Enemy(){ return ++lastID_Enemy;}

	/// <summary>
	/// The nearest live enemy within range becomes the player unit's target. With none in range,
	/// the target and its flag stay as they are.
	/// </summary>
	public void Find_MyTarget_Player(int ID, Vector3 position, float range){
		int nearest = Find_Nearest(isLive_Enemy, transform_Enemy, position, range);
		if (nearest > 0){
			myTargetID_Player[ID] = nearest;
			haveOwnTarget_Player[ID] = true;
		}
	}
	public void Find_MyTarget_Enemy(int ID){
		int nearest = Find_Nearest(isLive_Player, transform_Player, transform_Enemy[ID].position, detectionRange_Enemy);
		if (nearest > 0){
			myTargetID_Enemy[ID] = nearest;
			haveOwnTarget_Enemy[ID] = true;
		}
	}
	int Find_Nearest(bool[] isLive, Transform[] units, Vector3 position, float range){
		int nearest = 0;
		for (int i = 1; i < isLive.Length; i++){
			if (!isLive[i]) continue;
			float distance = Vector3.Distance(position, units[i].position);
			if (distance <= range){
				range = distance;
				nearest = i;
			}
		}
		return nearest;
	}

	public Transform Get_MyTargetTransform_Player(int ID){ return transform_Enemy[myTargetID_Player[ID]];}
	public Transform Get_MyTargetTransform_Enemy(int ID){ return transform_Player[myTargetID_Enemy[ID]];}
	public Transform Get_MyCommanderTransform_Enemy(){ return transform_Enemy[ID_Commander_Enemy];}

	/// <summary>
	/// A live player unit picked at random for an enemy shell, or 0 while there is none.
	/// </summary>
	public int Find_MyArtilleryTarget_Enemy(){
		int count = 0;
		for (int i = 1; i < isLive_Player.Length; i++)
			if (isLive_Player[i]) count++;
		if (count == 0) return 0;
		int pick = Random.Range(0, count);
		for (int i = 1; i < isLive_Player.Length; i++){
			if (isLive_Player[i] && pick-- == 0) return i;
		}
		return 0;
	}

	// When a company commander is lost, the first live unit of that company's ID block takes
	// command. With none left the ID stays, and its isLive stays false.
	public void Set_Next1stCommander_Player(){ ID_Commander_1stCompany = Find_NextCommander(1, 10, ID_Commander_1stCompany);}
	public void Set_Next2ndCommander_Player(){ ID_Commander_2ndCompany = Find_NextCommander(11, 20, ID_Commander_2ndCompany);}
	public void Set_Next3rdCommander_Player(){ ID_Commander_3rdCompany = Find_NextCommander(21, 30, ID_Commander_3rdCompany);}
	public void Set_Next4thCommander_Player(){ ID_Commander_4thCompany = Find_NextCommander(31, isLive_Player.Length - 1, ID_Commander_4thCompany);}
	int Find_NextCommander(int first, int last, int current){
		for (int i = first; i <= last; i++)
			if (isLive_Player[i]) return i;
		return current;
	}
}
