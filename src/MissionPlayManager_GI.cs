using UnityEngine;

/// <summary>
/// The GI mission's state, as the scene and the mission's own units set it. MissionIntro_GI and
/// MissionClientManager_GI read it by the object name "MissionPlayManager_GI".
/// </summary>
public class MissionPlayManager_GI : MonoBehaviour
{
	public		int		thisMissionNum;
	public		bool	isFinalMission;
	public		bool	missionFinished;
	/// <summary>1 victory, -1 defeat.</summary>
	public		int		missionStatus;

	// The totals that the result screen counts up to.
	public		int		num_Commitment;
	public		int		num_ArtilleryFire;
	public		int		num_FlightsNumber;
	public		int		num_DeadSoldiers;
	public		int		num_DestroyedTanks;
	public		int		num_EnemyTroopsKilled;
	public		int		num_EnemyVehiclesDestroyed;
}
