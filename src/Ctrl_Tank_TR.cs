/*
 * Drives one tank unit, on either the player or the enemy side, in a company-based battle. Awake
 * finds the scene managers and marker points by name, randomizes the tank's spawn position,
 * formation offset and combat stats, and registers it in the combat manager's per-side arrays
 * under an ID handed out there. While the tank is alive, each Update settles it on terrain tagged
 * Land, runs Operation to choose between formation movement and engaging a target, handles death,
 * and steers the shared camera rig when this tank commands the selected company. Damage arrives
 * through trigger collisions, and OnGUI draws a screen marker over the tank.
 */
using UnityEngine;

/// <summary>
/// Per-tank behaviour; isEnemy picks which side's manager arrays, stat ranges, tactics and damage
/// tags apply.
/// </summary>
public class Ctrl_Tank_TR : MonoBehaviour {

	/// <summary>
	/// Gates all per-frame behaviour in Update and the marker in OnGUI; HP_Manager clears it at
	/// zero HP. Nothing here sets it true, so the value on the object decides whether the tank acts
	/// at all.
	/// </summary>
	public bool isLive;
	public bool isEnemy;
	/// <summary>
	/// Company number checked in Operation against 1, 2 and 3; any other value gets no formation or
	/// tactic movement.
	/// </summary>
	public int myCompany;
	/// <summary>
	/// Slot index into the combat manager's per-side arrays, assigned in Awake and overwriting any
	/// preset value.
	/// </summary>
	public int ID_Unit;
	/// <summary>
	/// Lowered by OnTriggerEnter; HP_Manager treats zero or below as death.
	/// </summary>
	public int myHP;
	/// <summary>
	/// Maximum distance to the target at which FireToEnemy is called.
	/// </summary>
	private float inFireRange;
	/// <summary>
	/// Search radius passed to Find_MyTarget_Player; the enemy-side search call takes no range.
	/// </summary>
	private float detectionRange;
	/// <summary>
	/// Set two seconds after Awake by the invoked ViewReady; until then no marker is drawn.
	/// </summary>
	private bool viewReady;

	/// <summary>
	/// Shell prefab spawned at the muzzle on each shot.
	/// </summary>
	public GameObject tank_HE;
	public GameObject explosionEffect;
	public GameObject burningEffect;
	public GameObject muzzleSmoke;

	/// <summary>
	/// Shell spawn point and aiming reference; firing needs its forward to be within 5 degrees of
	/// the target direction.
	/// </summary>
	public Transform point_Muzzle;
	public Transform axis_Turret;	
	/// <summary>
	/// The left and right probes on body and turret are compared by distance to a target to decide
	/// which way to rotate.
	/// </summary>
	public Transform point_BodyLeft;
	public Transform point_BodyRight;
	public Transform point_TurretLeft;
	public Transform point_TurretRight;
	/// <summary>
	/// Gun pivot that is moved between the rest point and the recoil point by BarrelFireAction.
	/// </summary>
	public Transform axis_Gun;
	public Transform point_BarrelInit;
	public Transform point_BarrelRetreat;
	public Texture image_TI;
	/// <summary>
	/// Scene marker points resolved by name in Awake and used as fallback headings.
	/// </summary>
	private Transform point_PlayerBase;
	private Transform point_PlayerEnd;
	private Transform point_EnemyBase;
	private Transform point_EnemyEnd;
	private Transform point_ForwardDirection;
	private Transform point_RightDirection;
	/// <summary>
	/// Transform of the current target from the combat manager; null or a dead target makes
	/// Operation drop the target.
	/// </summary>
	private Transform targetPosition;

	private MissionPlayManager_TR missionPlayManager;
	private MissionClientManager_TR missionClient;
	private CombatManager_TR combatManager;
	public AudioClip clip_Effect;
	/// <summary>
	/// Looping effect sound created at runtime in Awake.
	/// </summary>
	private AudioSource source_Effect;

	/// <summary>
	/// Reused buffer for the terrain-snap position in AttachToLand.
	/// </summary>
	private Vector3 landPosition = new Vector3();
	/// <summary>
	/// Random horizontal offset from the company or enemy commander, used for legion formation and
	/// for enemy members following their commander.
	/// </summary>
	private Vector3 targetAdvanced;

	private Transform m_transform;
	/// <summary>
	/// Camera rig moved by View_Manager and used by OnGUI to decide whether the marker is drawn.
	/// </summary>
	private Transform pos_View;
	private GUIStyle styleInfo;
	/// <summary>
	/// Marker size in pixels, screen height divided by 50 using integer division; 1080 pixels gives
	/// 21.
	/// </summary>
	private int size_TI;
	/// <summary>
	/// Arrival radius: followers stop calling MoveForward once within this distance of their slot.
	/// </summary>
	private float distance_Rally = 35;									
	/// <summary>
	/// Spacing per ID step in wedge and column formations.
	/// </summary>
	private float distance_Formation = 30;									
	/// <summary>
	/// Distances from points above each probe down to the ground hits, compared in AttachToLand to
	/// tilt the body.
	/// </summary>
	private float distanceFront;
	private float distanceBehind;
	private float distanceLeft;
	private float distanceRight;
	private RaycastHit hitLand;
	private RaycastHit hitFront;
	private RaycastHit hitBehind;
	private RaycastHit hitLeft;
	private RaycastHit hitRight;
	/// <summary>
	/// Set by Turn_TurretToTarget once the turret is within 10 degrees of the aim point, and
	/// cleared after a full volley or on death.
	/// </summary>
	private bool fireToEnemy;
	/// <summary>
	/// Seconds of aiming accumulated toward the next shot; compared against waitFire.
	/// </summary>
	private float timeFire;
	private float waitFire;
	/// <summary>
	/// Shots fired in the current volley; the volley ends after six player shots or three enemy
	/// shots.
	/// </summary>
	private int count_HE;
	/// <summary>
	/// True for two seconds after a shot while the gun slides to the recoil point.
	/// </summary>
	private bool barrelFireOn;	
	/// <summary>
	/// Current speed, which is originVelocity scaled by the 0-to-1 acceleration ramp.
	/// </summary>
	private float moveVelocity;
	private float originVelocity;
	private float acceleration_Movement;
	/// <summary>
	/// Keeps the counters, score and registry updates in HP_Manager to a single pass even if it
	/// runs again.
	/// </summary>
	private bool COT_Dead;

	void Awake (){
		// Cached transform, used throughout instead of repeated lookups.
		m_transform = transform;
		// The looping sound is added at runtime at low volume, and only player tanks start playing
		// it.
		source_Effect = gameObject.AddComponent<AudioSource> ();
		source_Effect.clip = clip_Effect;
		source_Effect.loop = true;
		source_Effect.volume = 0.02f;	
		if (!isEnemy)
		source_Effect.Play ();	
		// GameObject.Find matches exact object names; if any of these objects is missing,
		// GetComponent is called on null and throws, so Awake stops before registration.
		missionPlayManager = GameObject.Find("MissionPlayManager_TR").GetComponent<MissionPlayManager_TR>();
		missionClient = GameObject.Find("MissionClientManager_TR").GetComponent<MissionClientManager_TR>();
		combatManager = GameObject.Find("CombatManager_TR").GetComponent<CombatManager_TR>();

		pos_View = GameObject.Find("MissionView_TR").GetComponent<Transform>();
		point_PlayerBase = GameObject.Find("point_PlayerBase").GetComponent<Transform>();
		point_PlayerEnd = GameObject.Find("point_PlayerEnd").GetComponent<Transform>();
		point_EnemyBase = GameObject.Find("point_EnemyBase").GetComponent<Transform>();
		point_EnemyEnd = GameObject.Find("point_EnemyEnd").GetComponent<Transform>();
		point_ForwardDirection = GameObject.Find("point_ForwardDirection").GetComponent<Transform>();
		point_RightDirection = GameObject.Find("point_RightDirection").GetComponent<Transform>();

		// Each offset component starts in -150..150 and is re-rolled up to six times while its
		// magnitude is under 75, pushing followers out of the commander's immediate area; for
		// example, an X of 20 re-rolls and a result of 110 stops further re-rolls. A small value
		// can still survive all six re-rolls.
		float value_X = Random.Range(-150f, 150f);
		float value_Z = Random.Range(-150f, 150f);
		if (Mathf.Abs(value_X) < 75){ value_X = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_X) < 75){ value_X = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_X) < 75){ value_X = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_Z) < 75){ value_Z = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_Z) < 75){ value_Z = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_Z) < 75){ value_Z = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_X) < 75){ value_X = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_X) < 75){ value_X = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_X) < 75){ value_X = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_Z) < 75){ value_Z = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_Z) < 75){ value_Z = Random.Range(-150f, 150f);}		
		if (Mathf.Abs(value_Z) < 75){ value_Z = Random.Range(-150f, 150f);}		
		// Y stays zero so the offset only shifts positions horizontally.
		targetAdvanced = new Vector3(value_X, 0, value_Z);	
		if (!isEnemy){
			// The spawn is scattered in the tank's own local axes from its placed position:
			// -350..50 along forward and -300..300 sideways.
			m_transform.position = m_transform.TransformPoint(Vector3.forward * Random.Range(-350f, 50) + Vector3.right * Random.Range(-300f, 300f));
			missionPlayManager.total_Player++;
			// The ID comes from the combat manager and marks the slot as used and alive. Slots 1,
			// 11 and 21 become the commanders of companies 1, 2 and 3, and the wedge and column
			// offsets in Operation subtract 10 and 20 from the ID for companies 2 and 3.
			ID_Unit = combatManager.Get_UnregisteredID_Player ();
			combatManager.unitOn_Player[ID_Unit] = true;
			combatManager.isLive_Player[ID_Unit] = true;
			combatManager.transform_Player[ID_Unit] = m_transform;
			if (ID_Unit == 1)
				combatManager.ID_Commander_1stCompany = ID_Unit;
			if (ID_Unit == 11)
				combatManager.ID_Commander_2ndCompany = ID_Unit;
			if (ID_Unit == 21)
				combatManager.ID_Commander_3rdCompany = ID_Unit;		
		}else{
			// Enemies scatter over a wider band and start 10 units lower; AttachToLand then eases
			// them onto the ground.
			m_transform.position = m_transform.TransformPoint(Vector3.forward * Random.Range(-550f, 550) + Vector3.right * Random.Range(-250f, 250f) +Vector3.up * -10);
			missionPlayManager.total_Enemy++;
			ID_Unit = combatManager.Get_UnregisteredID_Enemy ();
			combatManager.unitOn_Enemy[ID_Unit] = true;
			combatManager.isLive_Enemy[ID_Unit] = true;
			combatManager.transform_Enemy[ID_Unit] = m_transform;
			// The first enemy registered while no enemy commander exists becomes the commander.
			if (!combatManager.commanderIsExist_Enemy){
				combatManager.commanderIsExist_Enemy = true;
				combatManager.isCommander_Enemy[ID_Unit] = true;
				combatManager.ID_Commander_Enemy = ID_Unit;
			}
		}		
		// Stats are randomized after registration, the marker is delayed two seconds, and GUI
		// sizes are computed once from the screen height at spawn.
		Init_Value ();
		Invoke ("ViewReady", 2f);
		Init_GUI();
	}
				
	void ViewReady(){ viewReady = true;}	
	/// <summary>
	/// Randomizes per-tank stats by side. Player tanks detect at 1200-1400, fire every 6-8 seconds
	/// and have a top speed of 0.12-0.15. Enemies detect farther at 2000-2600 but fire every 7-9
	/// seconds and move more slowly at 0.08-0.11. originVelocity keeps the top speed so that
	/// MoveForward can scale it back up from zero.
	/// </summary>
	void Init_Value(){
		if (!isEnemy){
			detectionRange = Random.Range(1200f, 1400f);		
			waitFire = Random.Range(6f, 8f);							
			moveVelocity = Random.Range(0.12f, 0.15f);				
			inFireRange = Random.Range(1100f, 1200f);								
		}else{
			detectionRange = Random.Range(2000f, 2600f);		
			waitFire = Random.Range(7f, 9f);						
			moveVelocity = Random.Range(0.08f, 0.11f);				
			inFireRange = Random.Range(1000f, 1200f);											
		}
		originVelocity = moveVelocity;
	}
	void Init_GUI(){						
		// At a screen height of 1080, the marker is 21 pixels and the font is 16 pixels because of
		// integer division.
		size_TI = Screen.height/50;
		styleInfo = new GUIStyle();
		styleInfo.richText = true;
		styleInfo.fontSize = Screen.height/65;
		styleInfo.normal.textColor = Color.red;
		styleInfo.fontStyle = FontStyle.Bold;			
	}
	/// <summary>
	/// Draws a side-specific marker over the tank once it is alive, the mission is running, no menu
	/// is open and the two-second delay has passed.
	/// </summary>
	void OnGUI(){
		if (isLive && !missionPlayManager.missionFinished && !missionClient.menuOn && viewReady){
			Vector3 positionOnScreen = Camera.main.WorldToScreenPoint(m_transform.position);	
			// A dot product of the camera-minus-tank vector with the camera's forward that is zero
			// or below means the tank is in front of the camera; WorldToScreenPoint also returns
			// positions for points behind the camera, and this check skips those.
			Vector3 targetDir = pos_View.position - m_transform.position;						
			if (Vector3.Dot (targetDir, pos_View.forward) <= 0) {
				// Draws only when the whole marker fits on screen, allowing half a marker of
				// margin on each edge.
				if (positionOnScreen.x >= size_TI*0.5f && positionOnScreen.x <= Screen.width - (size_TI*0.5f) && 
				    positionOnScreen.y >= size_TI*0.5f && 	positionOnScreen.y <= Screen.height- (size_TI*0.5f)){
					if (!isEnemy){
						// Player markers are hidden within 50 units of the camera, and the company
						// number is drawn slightly above the icon. GUI y runs downward, hence
						// Screen.height minus the screen y.
						if (Vector3.Distance(m_transform.position, pos_View.position) > 50){
							GUI.DrawTexture(new Rect(positionOnScreen.x - (size_TI*0.5f), Screen.height- positionOnScreen.y - (size_TI*0.75f), size_TI, size_TI), image_TI, ScaleMode.StretchToFill, true, 0);
							GUI.Label(new Rect(positionOnScreen.x - (size_TI*0.5f), Screen.height- positionOnScreen.y - (size_TI*1f), size_TI, size_TI), myCompany.ToString(), styleInfo);														
						}
					}else{
						// In map view, enemy markers appear only between 50 and 2500 units from
						// the camera; otherwise they are always drawn while on screen.
						if (missionPlayManager.mapViewSelected){
							if (Vector3.Distance(m_transform.position, pos_View.position) < 2500 && 	Vector3.Distance(m_transform.position, pos_View.position) > 50){												
								GUI.DrawTexture(new Rect(positionOnScreen.x - (size_TI*0.5f), Screen.height- positionOnScreen.y - (size_TI*0.5f), size_TI, size_TI), image_TI, ScaleMode.StretchToFill, true, 0);							
							}			
						}else{
							GUI.DrawTexture(new Rect(positionOnScreen.x - (size_TI*0.5f), Screen.height- positionOnScreen.y - (size_TI*0.5f), size_TI, size_TI), image_TI, ScaleMode.StretchToFill, true, 0);							
						}																	
					}														
				}			
			}				
		}
	}
	/// <summary>
	/// Keeps the tank on terrain tagged Land: it eases the height toward the ground under the tank,
	/// then tilts pitch and roll a fixed 0.03 degrees per frame toward the slope measured by four
	/// probes.
	/// </summary>
	void AttachToLand(){	
		// Rays start 1550 units above points 3 units ahead of and behind the tank and are cast
		// along the tank's local down. Because of the short-circuit OR, the rear ray is cast only
		// if the front ray misses, and hitLand holds whichever ray hit.
		if (Physics.Raycast(m_transform.TransformPoint(Vector3.forward * 3f + Vector3.up*1550), m_transform.up * -1, out hitLand, 3500f) ||
		    Physics.Raycast(m_transform.TransformPoint(Vector3.forward * -3f + Vector3.up*1550), m_transform.up * -1, out hitLand, 3500f)){
			if (hitLand.collider.gameObject.CompareTag("Land")){				
				landPosition.x = m_transform.position.x;
				// Targets 0.1 below the hit point, reached by easing at deltaTime times 12 rather
				// than snapping.
				landPosition.y = hitLand.point.y - 0.1f;
				landPosition.z = m_transform.position.z;
				m_transform.position = Vector3.Lerp(m_transform.position, landPosition, Time.deltaTime*12f);
			}
		}	
		// Tilt is adjusted only when all four probes, 9 units to each side, hit Land. Distances
		// are measured from 550 above each probe, so higher ground under a probe gives a shorter
		// distance.
		if (Physics.Raycast(m_transform.TransformPoint(Vector3.forward * 9f + Vector3.up*150), m_transform.up * -1, out hitFront, 700f) &&
		    Physics.Raycast(m_transform.TransformPoint(Vector3.forward * -9f + Vector3.up*150), m_transform.up * -1, out hitBehind, 700f) &&
		    Physics.Raycast(m_transform.TransformPoint(Vector3.right * 9f + Vector3.up*150), m_transform.up * -1, out hitRight, 700f) &&
		    Physics.Raycast(m_transform.TransformPoint(Vector3.right * -9f + Vector3.up*150), m_transform.up * -1, out hitLeft, 700f) &&
		    hitFront.collider.gameObject.CompareTag("Land") && 
			hitBehind.collider.gameObject.CompareTag("Land") && 
			hitLeft.collider.gameObject.CompareTag("Land") && 
			hitRight.collider.gameObject.CompareTag("Land")){			
			distanceFront = Vector3.Distance(m_transform.TransformPoint(Vector3.forward * 9f+ Vector3.up*550), hitFront.point);
			distanceBehind = Vector3.Distance(m_transform.TransformPoint(Vector3.forward * -9f + Vector3.up*550), hitBehind.point);
			distanceRight = Vector3.Distance(m_transform.TransformPoint(Vector3.right * 9f + Vector3.up*550), hitRight.point);
			distanceLeft = Vector3.Distance(m_transform.TransformPoint(Vector3.right * -9f + Vector3.up*550), hitLeft.point);
			// Front ground higher than rear ground gives a shorter front distance and pitches by
			// -0.03 degrees; the left and right probes set roll the same way. The step is not
			// scaled by frame time.
			if( distanceFront < distanceBehind )
				m_transform.Rotate(-0.03f, 0f, 0f);		
			if( distanceFront > distanceBehind )
				m_transform.Rotate(0.03f, 0f, 0f);				
			if( distanceRight < distanceLeft )
				m_transform.Rotate(0f, 0f, 0.03f);
			if( distanceRight > distanceLeft )
				m_transform.Rotate(0f, 0f, -0.03f);				
		}				
	}
	/// <summary>
	/// Per-frame decision for this tank. Without a target it searches and then moves in formation;
	/// with a target it turns toward and closes on it according to its side's tactic code, and it
	/// fires when range, aim and readiness all hold. It ends by updating the gun recoil, except on
	/// frames that return early after dropping a target.
	/// </summary>
	void Operation(){	// Operation Action....		
		if (!isEnemy){			
			if (!combatManager.haveOwnTarget_Player[ID_Unit]){					// When the detection range is, look for the target...				
				// The search runs every frame until the combat manager reports a target, and this
				// frame still moves in formation.
				combatManager.Find_MyTarget_Player (ID_Unit, m_transform.position, detectionRange);										
				// Operation Action by tactic....
				if (myCompany == 1){					
					if (ID_Unit == combatManager.ID_Commander_1stCompany){	// If a unit is the commander....
						// The commander moves only once a rally point has been indicated. Tactics
						// 0 and 2 drive to within distance_Rally of the point, while tactic 1
						// turns toward it without moving.
						if (missionPlayManager.rallyPointIsIndicated_1stCompany){	// If rally point is indicated....
							if (missionPlayManager.tactics_1stCompany == 0){	// If tactic is legion...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_1stCompany);						
								if (Vector3.Distance(m_transform.position, missionPlayManager.point_PlayerRally_1stCompany) > distance_Rally)
									MoveForward();						
							}							
							if (missionPlayManager.tactics_1stCompany == 1){	// If tactic is wedge...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_1stCompany);											
							}								
							if (missionPlayManager.tactics_1stCompany == 2){	// If tactic is column...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_1stCompany);						
								if (Vector3.Distance(m_transform.position, missionPlayManager.point_PlayerRally_1stCompany) > distance_Rally)
									MoveForward();						
							}														
						}
					}else{
						if (combatManager.isLive_Player[combatManager.ID_Commander_1stCompany]){	// If the order-unit is live, follow it... 
							if (missionPlayManager.tactics_1stCompany == 0){	//	Formation - Legion....					
								// Legion: each member heads for the commander's position plus its
								// own random offset.
								Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_1stCompany].position + targetAdvanced);						
								if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_1stCompany].position + targetAdvanced) > distance_Rally)
									MoveForward();
							}							
							if (missionPlayManager.tactics_1stCompany == 1){	//	Formation - Wedge....					
								// Wedge: in company 1, even IDs take a slot to the commander's
								// right and odd IDs to the left, at 30 times the ID; for example,
								// ID 4 sits 120 units right. A member drives toward its slot and
								// faces the rally point once within distance_Rally of it.
								if (ID_Unit % 2 == 0){
									if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_1stCompany].TransformPoint(Vector3.right * distance_Formation * ID_Unit)) > distance_Rally){
										MoveForward();									
										Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_1stCompany].TransformPoint(Vector3.right * distance_Formation * ID_Unit));
									}else{
										Turn_BodyToTarget(missionPlayManager.point_PlayerRally_1stCompany);									
									}
								}else{
									if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_1stCompany].TransformPoint(Vector3.right * -1 * distance_Formation * ID_Unit)) > distance_Rally){
										MoveForward();									
										Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_1stCompany].TransformPoint(Vector3.right * -1 * distance_Formation * ID_Unit));
									}else{
										Turn_BodyToTarget(missionPlayManager.point_PlayerRally_1stCompany);									
									}
								}
							}							
							if (missionPlayManager.tactics_1stCompany == 2){	//	Formation - Column....					
								// Column: slots line up behind the commander at 30 times the ID;
								// ID 3 sits 90 units behind.
								Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_1stCompany].TransformPoint(Vector3.forward * -1 * distance_Formation * ID_Unit));	
								if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_1stCompany].TransformPoint(Vector3.forward * -1 * distance_Formation * ID_Unit)) > distance_Rally)								
									MoveForward();																
							}
						}else{																		// If the order-unit is not live, move to the point....
							// With the commander dead, the member only rotates toward the enemy
							// base at 5 degrees per second and does not call MoveForward.
							Turn_ToEnd(point_EnemyBase.position);		
						}							
						// Eases the turret back to the body heading while the tank has no target.
						axis_Turret.rotation = Quaternion.Lerp(axis_Turret.rotation, m_transform.rotation, Time.deltaTime * 1);					
					}
				}												
				if (myCompany == 2){					
					if (ID_Unit == combatManager.ID_Commander_2ndCompany){	// If a unit is the commander....
						if (missionPlayManager.rallyPointIsIndicated_2ndCompany){	// If rally point is indicated....
							if (missionPlayManager.tactics_2ndCompany == 0){	// If tactic is legion...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_2ndCompany);						
								if (Vector3.Distance(m_transform.position, missionPlayManager.point_PlayerRally_2ndCompany) > distance_Rally)
									MoveForward();						
							}							
							if (missionPlayManager.tactics_2ndCompany == 1){	// If tactic is wedge...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_2ndCompany);											
							}								
							if (missionPlayManager.tactics_2ndCompany == 2){	// If tactic is column...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_2ndCompany);						
								if (Vector3.Distance(m_transform.position, missionPlayManager.point_PlayerRally_2ndCompany) > distance_Rally)
									MoveForward();						
							}														
						}
					}else{											
						if (combatManager.isLive_Player[combatManager.ID_Commander_2ndCompany]){	// If the order-unit is live, follow it... 
							if (missionPlayManager.tactics_2ndCompany == 0){	//	Formation - Legion....					
								Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_2ndCompany].position + targetAdvanced);						
								if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_2ndCompany].position + targetAdvanced) > distance_Rally)
									MoveForward();
							}							
							if (missionPlayManager.tactics_2ndCompany == 1){	//	Formation - Wedge....					
								if (ID_Unit % 2 == 0){
									// Company 2 subtracts 10 from the ID before spacing, so ID 14
									// sits 120 units out. Here even IDs go left and odd IDs go
									// right, the reverse of company 1.
									if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_2ndCompany].TransformPoint(Vector3.right * -1 * distance_Formation * (ID_Unit - 10))) > distance_Rally){
										MoveForward();									
										Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_2ndCompany].TransformPoint(Vector3.right * -1 * distance_Formation * (ID_Unit - 10)));
									}else{
										Turn_BodyToTarget(missionPlayManager.point_PlayerRally_2ndCompany);									
									}
								}else{
									if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_2ndCompany].TransformPoint(Vector3.right * distance_Formation * (ID_Unit - 10))) > distance_Rally){
										MoveForward();									
										Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_2ndCompany].TransformPoint(Vector3.right * distance_Formation * (ID_Unit - 10)));
									}else{
										Turn_BodyToTarget(missionPlayManager.point_PlayerRally_2ndCompany);									
									}
								}
							}							
							if (missionPlayManager.tactics_2ndCompany == 2){	//	Formation - Column....					
								Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_2ndCompany].TransformPoint(Vector3.forward * -1 * distance_Formation * (ID_Unit - 10)));	
								if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_2ndCompany].TransformPoint(Vector3.forward * -1 * distance_Formation * (ID_Unit - 10))) > distance_Rally)								
									MoveForward();																
							}
						}else{															// If the order-unit is not live, move to the point....
							Turn_ToEnd(point_EnemyBase.position);		
						}	
						axis_Turret.rotation = Quaternion.Lerp(axis_Turret.rotation, m_transform.rotation, Time.deltaTime * 1);											
					}
				}					
				if (myCompany == 3){					
					if (ID_Unit == combatManager.ID_Commander_3rdCompany){	// If a unit is the commander....
						if (missionPlayManager.rallyPointIsIndicated_3rdCompany){	// If rally point is indicated....
							if (missionPlayManager.tactics_3rdCompany == 0){	// If tactic is legion...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_3rdCompany);						
								if (Vector3.Distance(m_transform.position, missionPlayManager.point_PlayerRally_3rdCompany) > distance_Rally)
									MoveForward();						
							}							
							if (missionPlayManager.tactics_3rdCompany == 1){	// If tactic is wedge...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_3rdCompany);											
							}								
							if (missionPlayManager.tactics_3rdCompany == 2){	// If tactic is column...
								Turn_BodyToTarget(missionPlayManager.point_PlayerRally_3rdCompany);						
								if (Vector3.Distance(m_transform.position, missionPlayManager.point_PlayerRally_3rdCompany) > distance_Rally)
									MoveForward();						
							}														
						}
					}else{								
						if (combatManager.isLive_Player[combatManager.ID_Commander_3rdCompany]){	// If the order-unit is live, follow it... 
							if (missionPlayManager.tactics_3rdCompany == 0){	// Legion...
								Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_3rdCompany].position + targetAdvanced);						
								if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_3rdCompany].position + targetAdvanced) > distance_Rally)
									MoveForward();
							}							
							if (missionPlayManager.tactics_3rdCompany == 1){	// Wedge...
								if (ID_Unit % 2 == 0){
									// Company 3 subtracts 20 and uses the same left and right
									// sides as company 2.
									if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_3rdCompany].TransformPoint(Vector3.right * -1 * distance_Formation * (ID_Unit - 20))) > distance_Rally){
										MoveForward();									
										Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_3rdCompany].TransformPoint(Vector3.right * -1 * distance_Formation * (ID_Unit - 20)));
									}else{
										Turn_BodyToTarget(missionPlayManager.point_PlayerRally_3rdCompany);									
									}
								}else{
									if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_3rdCompany].TransformPoint(Vector3.right * distance_Formation * (ID_Unit - 20))) > distance_Rally){
										MoveForward();									
										Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_3rdCompany].TransformPoint(Vector3.right * distance_Formation * (ID_Unit - 20)));
									}else{
										Turn_BodyToTarget(missionPlayManager.point_PlayerRally_3rdCompany);									
									}
								}
							}							
							if (missionPlayManager.tactics_3rdCompany == 2){	// Column...
								Turn_BodyToTarget(combatManager.transform_Player[combatManager.ID_Commander_3rdCompany].TransformPoint(Vector3.forward * -1 * distance_Formation * (ID_Unit - 20)));	
								if (Vector3.Distance(m_transform.position, combatManager.transform_Player[combatManager.ID_Commander_3rdCompany].TransformPoint(Vector3.forward * -1 * distance_Formation * (ID_Unit - 20))) > distance_Rally)
									MoveForward();															
							}
						}else{ // If the order-unit is not live, move to the point....
							Turn_ToEnd(point_EnemyBase.position);		
						}			
						axis_Turret.rotation = Quaternion.Lerp(axis_Turret.rotation, m_transform.rotation, Time.deltaTime * 1);								
					}
				}
				
			}else{																	// When the target is....
				// Target branch: the combat manager supplies the target's transform from this
				// unit's stored target ID.
				targetPosition = combatManager.Get_MyTargetTransform_Player(ID_Unit);						// Get target position...
				// A dead or missing target clears the flag so that the search runs again next
				// frame; the return also skips BarrelFireAction on this frame.
				if (!combatManager.isLive_Enemy[combatManager.myTargetID_Player[ID_Unit]] ||(targetPosition == null)){	// Check target's info.
					combatManager.haveOwnTarget_Player[ID_Unit] = false;
					return;
				}
				// Tactic Action....
				if (myCompany == 1){							
					// Tactics 0 and 2 aim, turn and close in, while tactic 1 aims and turns in
					// place. The same codes mean the same thing in all three companies.
					if (missionPlayManager.tactics_1stCompany == 0){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);
						MoveForward();	
					}
					if (missionPlayManager.tactics_1stCompany == 1){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);															
					}
					if (missionPlayManager.tactics_1stCompany == 2){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);
						MoveForward();	
					}					
				}
				if (myCompany == 2){							
					if (missionPlayManager.tactics_2ndCompany == 0){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);
						MoveForward();	
					}
					if (missionPlayManager.tactics_2ndCompany == 1){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);															
					}
					if (missionPlayManager.tactics_2ndCompany == 2){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);
						MoveForward();	
					}					
				}
				if (myCompany == 3){							
					if (missionPlayManager.tactics_3rdCompany == 0){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);
						MoveForward();	
					}
					if (missionPlayManager.tactics_3rdCompany == 1){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);															
					}
					if (missionPlayManager.tactics_3rdCompany == 2){
						Turn_TurretToTarget ();			
						Turn_BodyToTarget(targetPosition.position);
						MoveForward();	
					}					
				}	
				// Barrel Guide....	
				if (targetPosition != null && fireToEnemy && 
				    Vector3.Distance(m_transform.position, targetPosition.position) < inFireRange && 
				    Vector3.Angle(targetPosition.position - m_transform.position, point_Muzzle.forward) < 5) {					
					// Fires only when Turn_TurretToTarget has set fireToEnemy, the target is
					// inside inFireRange, and the muzzle points within 5 degrees of the target.
					FireToEnemy ();	
				}					
			}						
		}else{
			if (!combatManager.haveOwnTarget_Enemy[ID_Unit]){						// When the detection range is, look for the target...	
				// Enemies without a target keep driving and turning toward the player end point
				// while their search runs.
				combatManager.Find_MyTarget_Enemy (ID_Unit);
				// Operation Action....
				MoveForward();
				Turn_ToEnd(point_PlayerEnd.position);
				axis_Turret.rotation = Quaternion.Lerp(axis_Turret.rotation, m_transform.rotation, Time.deltaTime * 1);
			}else{																	// If target exist....
				targetPosition = combatManager.Get_MyTargetTransform_Enemy(ID_Unit);					// Get target position...
				if (!combatManager.isLive_Player[combatManager.myTargetID_Enemy[ID_Unit]]  || (targetPosition == null)){	// Check target's information. 
					combatManager.haveOwnTarget_Enemy[ID_Unit] = false;
					return;
				}
				// Operation Action....
				Turn_TurretToTarget ();														// Turrets follow targets.....
				// Once an enemy has a target, it always advances; only its heading depends on its
				// role and on the enemy tactic.
				MoveForward();																// Bodies follow targets.....								
				if (ID_Unit == combatManager.ID_Commander_Enemy){								// If a unit is the commander....
					// Enemy commander headings: tactic 0 goes straight at the target, tactic 1
					// goes to a point 150 units behind it in the target's own axes, and tactic 2
					// goes to a point 150 units to its right.
					if (missionPlayManager.enemyTactics == 0){
						Turn_BodyToTarget(targetPosition.position);	
					}							
					if (missionPlayManager.enemyTactics == 1){
						Turn_BodyToTarget(targetPosition.TransformPoint(Vector3.forward * -150));									
					}								
					if (missionPlayManager.enemyTactics == 2){
						Turn_BodyToTarget(targetPosition.TransformPoint(Vector3.right * 150));												
					}														
				}else{																				// If a unit is not the commander....											
					// Enemy members converge on their commander's position plus their random
					// offset, or steer toward the player base when no commander exists.
					if (combatManager.commanderIsExist_Enemy){										// If other unit is the commander of enemy, he move toward commander...
						Turn_BodyToTarget(combatManager.Get_MyCommanderTransform_Enemy().position + targetAdvanced);						
					}else{
						Turn_ToEnd(point_PlayerBase.position);		
					}
				}					
				// Barrel Guide....	
				if (targetPosition != null && fireToEnemy && 
				    Vector3.Distance(m_transform.position, targetPosition.position) < inFireRange && 
				    Vector3.Angle(targetPosition.position - m_transform.position, point_Muzzle.forward) < 5) {					
					FireToEnemy ();	
					// After an enemy shot check, the muzzle is re-aimed at a point one unit above
					// the target's origin, overriding the aim point set by Turn_TurretToTarget.
					point_Muzzle.LookAt(targetPosition.TransformPoint(Vector3.up));
				}					
			}
		}
			// Recoil easing runs every frame that reaches this line, whatever branch was taken.
			BarrelFireAction ();
	}


	/// <summary>
	/// Counts time only on frames when the aim conditions in Operation hold; for example, with
	/// waitFire 7 a shell leaves after 7 seconds of continuous aiming. Each shot spawns a shell and
	/// smoke, starts the two-second recoil, and increments the volley count.
	/// </summary>
	void FireToEnemy(){	// Fire to target...	
		timeFire += Time.deltaTime;
		if (timeFire > waitFire){
			Instantiate(tank_HE, point_Muzzle.position, point_Muzzle.rotation);
			Instantiate(muzzleSmoke, point_Muzzle.position, point_Muzzle.rotation);
			barrelFireOn = true;
			Invoke("BarrelReady", 2f);
			timeFire = 0;
			count_HE++;
		}				
		if (!isEnemy){												// Fire count for each fire mode...
			// After the sixth player shot, or the third enemy shot, the volley resets, the target
			// is dropped for a new search, and the movement ramp is zeroed 8 seconds later.
			if (count_HE > 5){
				count_HE = 0;	
				fireToEnemy = false;
				combatManager.haveOwnTarget_Player[ID_Unit] = false;
				Invoke("Deactivate_DefenseTactic", 8f);
			}
		}else{
			if (count_HE > 2){
				count_HE = 0;
				fireToEnemy = false;
				combatManager.haveOwnTarget_Enemy[ID_Unit] = false;
				Invoke("Deactivate_DefenseTactic", 8f);
			}			
		}
	}
	/// <summary>
	/// The gun slides to the recoil point quickly at rate 8 and returns to rest more slowly at rate
	/// 3.
	/// </summary>
	void BarrelFireAction(){ // Barrel Action....
		if (!barrelFireOn){
			axis_Gun.position = Vector3.Lerp(axis_Gun.position, point_BarrelInit.position, Time.deltaTime * 3);
		}else{
			axis_Gun.position = Vector3.Lerp(axis_Gun.position, point_BarrelRetreat.position, Time.deltaTime * 8);		
		}			
	}
	void BarrelReady(){ barrelFireOn = false;}
	/// <summary>
	/// Speeds up over about one second: the ramp grows by the frame time until it is capped at 1.
	/// Movement eases toward a point 150 units ahead at a rate of deltaTime times moveVelocity, so
	/// a top speed of 0.12 gives about 150 × 0.12 = 18 units per second.
	/// </summary>
	void MoveForward(){	// Move Forward....
		if (acceleration_Movement < 1 && acceleration_Movement >= 0)
			acceleration_Movement += Time.deltaTime;
		if (acceleration_Movement > 1) acceleration_Movement = 1;
		if (acceleration_Movement <= 0) acceleration_Movement = 0;
		moveVelocity = originVelocity * acceleration_Movement;
		m_transform.position = Vector3.Lerp(m_transform.position, m_transform.TransformPoint(Vector3.forward * 150f), Time.deltaTime * moveVelocity);
	}

	/// <summary>
	/// Yaws the body at 35 degrees per second toward whichever side probe is closer to the target,
	/// and stops inside 30 units. Equal distances, as with a target dead ahead or straight behind,
	/// give no turn.
	/// </summary>
	void Turn_BodyToTarget(Vector3 target){	// Body Rotation If target is Existed....	 
		if (Vector3.Distance(m_transform.position, target) > 30){
			if (Vector3.Distance(point_BodyLeft.position, target) > Vector3.Distance(point_BodyRight.position, target))
				m_transform.Rotate(0f, Time.deltaTime * 35f, 0f);
			if (Vector3.Distance(point_BodyLeft.position, target) < Vector3.Distance(point_BodyRight.position, target))
				m_transform.Rotate(0f, Time.deltaTime *-35f, 0f);				
		}
	}	
	/// <summary>
	/// Yaws the turret at 25 degrees per second toward an aim point 10 units forward and 2 units up
	/// in the target's own axes. The 10-degree readiness check measures from the body position, not
	/// the turret.
	/// </summary>
	void Turn_TurretToTarget(){	// Turret Rotation If target is Existed....
		if (targetPosition != null){
			if (Vector3.Distance(point_TurretLeft.position, targetPosition.TransformPoint(Vector3.forward * 10 + Vector3.up * 2)) > 
				Vector3.Distance(point_TurretRight.position, targetPosition.TransformPoint(Vector3.forward * 10 + Vector3.up * 2)))
				axis_Turret.Rotate(0f, Time.deltaTime * 25f, 0f);
			if (Vector3.Distance(point_TurretLeft.position, targetPosition.TransformPoint(Vector3.forward * 10 + Vector3.up * 2)) < 
				Vector3.Distance(point_TurretRight.position, targetPosition.TransformPoint(Vector3.forward * 10 + Vector3.up * 2)))
				axis_Turret.Rotate(0f, Time.deltaTime * -25f, 0f);
			if (Vector3.Angle(targetPosition.TransformPoint(Vector3.forward * 10 + Vector3.up * 2) - m_transform.position, axis_Turret.forward) < 10){
				fireToEnemy = true;
				// Once the turret is within 10 degrees, the muzzle snaps onto the aim point, which
				// lets the 5-degree firing check in Operation pass.
				point_Muzzle.LookAt(targetPosition.TransformPoint(Vector3.forward * 10 + Vector3.up * 2));
			}
		}
	}
	/// <summary>
	/// Slow 5-degrees-per-second heading correction toward a fixed point, with no minimum distance.
	/// </summary>
	void Turn_ToEnd(Vector3 endPosition){	// Body Rotation to Enemy End Point....
		if (Vector3.Distance(point_BodyLeft.position, endPosition) > Vector3.Distance(point_BodyRight.position, endPosition))
			m_transform.Rotate(0f, Time.deltaTime * 5f, 0f);
		if (Vector3.Distance(point_BodyLeft.position, endPosition) < Vector3.Distance(point_BodyRight.position, endPosition))
			m_transform.Rotate(0f, Time.deltaTime * -5f, 0f);				
	}
	/// <summary>
	/// Invoked 8 seconds after a volley; zeroing the ramp makes the next MoveForward accelerate
	/// from standstill.
	/// </summary>
	void Deactivate_DefenseTactic(){	// Defense....
		acceleration_Movement = 0;
	}		
	/// <summary>
	/// Death handling for a tank at zero HP or below. The box collider is shrunk and moved 5000
	/// units up so hits and triggers stop landing on the wreck during the three seconds before
	/// Destroy. Explosion and fire effects spawn at the tank. Side totals, the opponent's score and
	/// the registry flags update once.
	/// </summary>
	void HP_Manager(){	// When My HP is zero....
		if (myHP <= 0){	
			isLive = false;
			fireToEnemy = false;
			gameObject.GetComponent<BoxCollider>().size = new Vector3(0.0001f, 0.0001f, 0.0001f);
			gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 5000, 0);
			Instantiate(explosionEffect, m_transform.position, m_transform.rotation);
			Instantiate(burningEffect, m_transform.position, m_transform.rotation);
			if (!COT_Dead){
				if (!isEnemy){
					missionPlayManager.total_Player--;									// Substract my information...
					missionPlayManager.Add_MissionPoint_Player();						// Add point to my opponenet...
					combatManager.unitOn_Player[ID_Unit] = false;
					combatManager.isLive_Player[ID_Unit] = false;
					// If a company commander dies, the combat manager is asked to appoint the next
					// commander for that company.
					if (ID_Unit == combatManager.ID_Commander_1stCompany)				// If I am the order-unit for my own company, change to other unit..
						combatManager.Set_Next1stCommander_Player();
					if (ID_Unit == combatManager.ID_Commander_2ndCompany)
						combatManager.Set_Next2ndCommander_Player();
					if (ID_Unit == combatManager.ID_Commander_3rdCompany)
						combatManager.Set_Next3rdCommander_Player();
				}else{
					missionPlayManager.total_Enemy--;									// Substract my information...
					missionPlayManager.Add_MissionPoint_Enemy();					// Add point to my opponenet...
					combatManager.unitOn_Enemy[ID_Unit] = false;
					combatManager.isLive_Enemy[ID_Unit] = false;
					// An enemy commander's death clears both commander flags; members then fall
					// back to steering toward the player base.
					if (combatManager.isCommander_Enemy[ID_Unit]){						// If I am the order-unit, change to other unit..
						combatManager.isCommander_Enemy[ID_Unit] = false;
						combatManager.commanderIsExist_Enemy = false;
					}
				}				
				COT_Dead = true;									
			}	
			Destroy (gameObject, 3f);
		}		
	}
	/// <summary>
	/// Moves the shared camera rig, and reads turret touch input, only for the commander of the
	/// company the player has selected.
	/// </summary>
	void View_Manager(){	// View Manager...
		if (!isEnemy){
			if (missionPlayManager.selected_Company == 1 && ID_Unit == combatManager.ID_Commander_1stCompany){
				if (!missionPlayManager.mapViewSelected){							// If a player select third-person view.... 
					// Third-person view: the rig eases to a point 700 units behind and 300 units
					// above the turret and looks at a point 100 units ahead of the body.
					pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * -700 + Vector3.up * 300), Time.deltaTime * 8);				
					pos_View.LookAt(m_transform.TransformPoint(Vector3.forward * 100));				
				}else{																// If a player select map view....
					// Map view: the rig eases onto the turret, 35 units up while farther than 50
					// units away and 3 units up once closer, and slowly matches the turret's
					// rotation.
					if(Vector3.Distance(m_transform.position, pos_View.position) > 50){
						pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * 0.5f + Vector3.up * 35f + Vector3.right * 0.7f), Time.deltaTime * 8);				
						pos_View.rotation = Quaternion.Lerp(pos_View.rotation, axis_Turret.rotation, Time.deltaTime * 1);
					}else{
						pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * 0.5f + Vector3.up * 3f + Vector3.right * 0.7f), Time.deltaTime * 8);				
						pos_View.rotation = Quaternion.Lerp(pos_View.rotation, axis_Turret.rotation, Time.deltaTime * 1);
					}
				}
				// A horizontal drag of the first touch in the lower half of the screen turns the
				// turret at 35 degrees per second; movements within 0.1 pixels are ignored.
				if (Input.touchCount > 0){					// If a player use to touch device....
					Touch touch = Input.GetTouch(0);
					if (touch.phase == TouchPhase.Moved){
						if (touch.position.y < Screen.height * 0.5f){
							if (touch.deltaPosition.x > 0.1f)
								axis_Turret.Rotate(0f, Time.deltaTime * 35f, 0f);
							if (touch.deltaPosition.x < -0.1f)
								axis_Turret.Rotate(0f, Time.deltaTime * -35f, 0f);	
						}
					}						
				}
			}			
			if (missionPlayManager.selected_Company == 2 && ID_Unit == combatManager.ID_Commander_2ndCompany){
				if (!missionPlayManager.mapViewSelected){							// If a player select third-person view.... 
					pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * -700 + Vector3.up * 300), Time.deltaTime * 8);				
					pos_View.LookAt(m_transform.TransformPoint(Vector3.forward * 100));				
				}else{																// If a player select map view....
					if(Vector3.Distance(m_transform.position, pos_View.position) > 50){
						pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * 0.5f + Vector3.up * 35f + Vector3.right * 0.7f), Time.deltaTime * 8);				
						pos_View.rotation = Quaternion.Lerp(pos_View.rotation, axis_Turret.rotation, Time.deltaTime * 1);
					}else{
						pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * 0.5f + Vector3.up * 3f + Vector3.right * 0.7f), Time.deltaTime * 8);				
						pos_View.rotation = Quaternion.Lerp(pos_View.rotation, axis_Turret.rotation, Time.deltaTime * 1);
					}
				}
				if (Input.touchCount > 0){					// If a player use to touch device....
					Touch touch = Input.GetTouch(0);
					if (touch.phase == TouchPhase.Moved){
						if (touch.position.y < Screen.height * 0.5f){
							if (touch.deltaPosition.x > 0.1f)
								axis_Turret.Rotate(0f, Time.deltaTime * 35f, 0f);
							if (touch.deltaPosition.x < -0.1f)
								axis_Turret.Rotate(0f, Time.deltaTime * -35f, 0f);	
						}
					}						
				}
			}	
			if (missionPlayManager.selected_Company == 3 && ID_Unit == combatManager.ID_Commander_3rdCompany){
				if (!missionPlayManager.mapViewSelected){							// If a player select third-person view.... 
					pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * -700 + Vector3.up * 300), Time.deltaTime * 8);				
					pos_View.LookAt(m_transform.TransformPoint(Vector3.forward * 100));				
				}else{																// If a player select map view....
					if(Vector3.Distance(m_transform.position, pos_View.position) > 50){
						pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * 0.5f + Vector3.up * 35f + Vector3.right * 0.7f), Time.deltaTime * 8);				
						pos_View.rotation = Quaternion.Lerp(pos_View.rotation, axis_Turret.rotation, Time.deltaTime * 1);
					}else{
						pos_View.position = Vector3.Lerp(pos_View.position, axis_Turret.TransformPoint(Vector3.forward * 0.5f + Vector3.up * 3f + Vector3.right * 0.7f), Time.deltaTime * 8);				
						pos_View.rotation = Quaternion.Lerp(pos_View.rotation, axis_Turret.rotation, Time.deltaTime * 1);
					}
				}
				if (Input.touchCount > 0){					// If a player use to touch device....
					Touch touch = Input.GetTouch(0);
					if (touch.phase == TouchPhase.Moved){
						if (touch.position.y < Screen.height * 0.5f){
							if (touch.deltaPosition.x > 0.1f)
								axis_Turret.Rotate(0f, Time.deltaTime * 35f, 0f);
							if (touch.deltaPosition.x < -0.1f)
								axis_Turret.Rotate(0f, Time.deltaTime * -35f, 0f);	
						}
					}						
				}
			}			
		}
	}	

	/// <summary>
	/// Damage by collider tag and side. Unity's integer Random.Range excludes its upper bound, so
	/// light hits remove 1-4 HP, enemy shells remove 50-54, and Bullet-tagged hits remove 35-44.
	/// Player shells, and Bomb-tagged objects on either side, set HP to zero.
	/// </summary>
	void OnTriggerEnter (Collider other) { // If I hit with other....	
		if (!isEnemy){
			if (other.gameObject.CompareTag ("Enemy")) 								
				myHP-=Random.Range (1, 5);										// If I hit by enemy bullets....
			if (other.gameObject.CompareTag ("EnemyHE"))
				myHP-=Random.Range (50, 55);									// If I hit by enemy missile...
		}else{
			if (other.gameObject.CompareTag ("Player")) 
				myHP-=Random.Range (1, 5);										// If I hit by player bullets....
			if (other.gameObject.CompareTag ("PlayerHE")) 
				myHP = 0;														// If I hit by player missile...	
		}
		if (other.gameObject.CompareTag("Bomb"))								// If I am hitted at a bomb...
			myHP = 0;																
		if (other.gameObject.CompareTag ("Bullet"))
			myHP-=Random.Range (35, 45);									// If I hit by guns...
	}
	
	/// <summary>
	/// Update order matters: the terrain snap comes before movement, and HP_Manager runs after
	/// Operation so a killed tank still finishes this frame's movement and firing. Key input is
	/// read whether or not the tank is alive.
	/// </summary>
	void Update (){	// I am always living and connection with other units.
		if (isLive){
			AttachToLand ();
			Operation();
			HP_Manager();
			View_Manager();
		}
		// Each player tank reading Equals gains 9999999 HP, and each enemy tank reading Delete
		// drops to zero HP.
		if (Input.GetKeyDown (KeyCode.Equals) && !isEnemy)
			myHP+=9999999;
		if (Input.GetKeyDown (KeyCode.Delete) && isEnemy)
			myHP = 0;
		// Arrow keys turn the turret of the selected company's commander at 35 degrees per second.
		if(Input.GetKey(KeyCode.LeftArrow)){
			if (missionPlayManager.selected_Company == 1 && ID_Unit == combatManager.ID_Commander_1stCompany)
				axis_Turret.Rotate(0f, Time.deltaTime * -35f, 0f);			
			if (missionPlayManager.selected_Company == 2 && ID_Unit == combatManager.ID_Commander_2ndCompany)
				axis_Turret.Rotate(0f, Time.deltaTime * -35f, 0f);			
			if (missionPlayManager.selected_Company == 3 && ID_Unit == combatManager.ID_Commander_3rdCompany)
				axis_Turret.Rotate(0f, Time.deltaTime * -35f, 0f);			
		}
		if(Input.GetKey(KeyCode.RightArrow)){
			if (missionPlayManager.selected_Company == 1 && ID_Unit == combatManager.ID_Commander_1stCompany)
				axis_Turret.Rotate(0f, Time.deltaTime * 35f, 0f);			
			if (missionPlayManager.selected_Company == 2 && ID_Unit == combatManager.ID_Commander_2ndCompany)
				axis_Turret.Rotate(0f, Time.deltaTime * 35f, 0f);			
			if (missionPlayManager.selected_Company == 3 && ID_Unit == combatManager.ID_Commander_3rdCompany)
				axis_Turret.Rotate(0f, Time.deltaTime * 35f, 0f);			
		}
	}	
}
