/*
 * Drives one artillery unit, on the player or the enemy side as isEnemy selects. Awake scatters
 * it, registers it in the CombatManager_TR arrays under an ID and sets speeds and fire timing for
 * its side. Each Update while isLive runs terrain following, then Operation (move, aim, fire),
 * HP_Manager and View_Manager, in that order. Targeting is shared with the combat manager through
 * the haveOwnTarget flags: Operation sets or clears them, and FireToEnemy clears them after a
 * salvo. OnTriggerEnter only lowers myHP, and HP_Manager acts on it in the next Update.
 */
using UnityEngine;

public class Ctrl_Artillery_TR : MonoBehaviour {


	/// <summary>
	/// The marker size follows the screen height; for example a 1080 pixel screen gives 21 pixels.
	/// It is read once, in Init_GUI.
	/// </summary>
	private int size_TI;

	/// <summary>
	/// Gates Update's per-frame logic and OnGUI; the shown code only ever sets it to false (on
	/// death), so it has to start true in the inspector for the unit to act.
	/// </summary>
	public bool isLive;
	/// <summary>
	/// Read in Awake to pick the side, so it must be set before the object wakes.
	/// </summary>
	public bool isEnemy;
	/// <summary>
	/// In Operation only the value 4 gets player movement and aiming; OnGUI also draws it as the
	/// marker label.
	/// </summary>
	public int myCompany;
	/// <summary>
	/// Overwritten in Awake by the combat manager; it indexes the per-side arrays, and its parity
	/// and its distance from 30 set the formation slot.
	/// </summary>
	public int ID_Unit;
	/// <summary>
	/// Lowered in OnTriggerEnter; HP_Manager treats any value at or below zero as death.
	/// </summary>
	public int myHP;

	private float inFireRange;
	private float detectionRange;

	/// <summary>
	/// True while a player unit holds its own target; Update then skips AttachToLand, so a firing
	/// player unit stops following the ground.
	/// </summary>
	private bool onFire;

	/// <summary>
	/// Stays false for 2 seconds after Awake (the Invoke of ViewReady), so OnGUI draws no marker
	/// until then.
	/// </summary>
	private bool viewReady = false;

	public GameObject artillery_HE;
	public GameObject explosionEffect;
	public GameObject burningEffect;
	public GameObject muzzleSmoke;

	public Transform point_Muzzle;
	public Transform axis_Turret;
	public Transform point_BodyLeft;
	public Transform point_BodyRight;
	public Transform point_TurretLeft;
	public Transform point_TurretRight;
	public Transform axis_Gun;
	public Transform axis_Fire;
	public Transform axis_Base;
	public Transform axis_Barrel;
	public Transform point_BarrelInit;
	public Transform point_BarrelRetreat;

	public Texture image_TI;

	private Transform point_PlayerBase;
	private Transform point_PlayerEnd;
	private Transform point_EnemyBase;
	private Transform point_EnemyEnd;
	private Transform point_ForwardDirection;
	private Transform point_RightDirection;
	/// <summary>
	/// Enemy only; refetched each frame from the combat manager and may come back null, which
	/// Operation checks.
	/// </summary>
	private Transform targetPosition;

	private MissionPlayManager_TR missionPlayManager;
	private MissionClientManager_TR missionClient;
	private CombatManager_TR combatManager;

	public AudioClip clip_Effect;
	private AudioSource source_Effect;

	private Vector3 landPosition = new Vector3 ();
	/// <summary>
	/// Horizontal offset added to a commander's position so followers don't converge on one point.
	/// </summary>
	private Vector3 targetAdvanced;

	/// <summary>
	/// Arrival radius: movers stop once within 35 units of their goal.
	/// </summary>
	private float distance_Rally = 35f;
	/// <summary>
	/// Spacing per ID step; a follower's slot is this times (ID_Unit - 30).
	/// </summary>
	private float distance_Formation = 30f;

	private Transform m_transform;
	private Transform pos_View;

	private GUIStyle styleInfo;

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
	/// Set when the aim comes within 10 degrees of the aim point, cleared when a salvo ends or the
	/// unit dies.
	/// </summary>
	private bool fireToEnemy;
	private float timeFire;
	private float waitFire;

	/// <summary>
	/// Shells fired in the current salvo; compared with a per-side limit in FireToEnemy.
	/// </summary>
	private int count_HE;

	private float moveVelocity;
	private float originVelocity;
	/// <summary>
	/// Ramp factor from 0 to 1 that scales originVelocity, so a unit speeds up over its first
	/// second of movement.
	/// </summary>
	private float acceleration_Movement;

	/// <summary>
	/// Makes the unregister step run at most once, so totals and mission points change only once
	/// per unit.
	/// </summary>
	private bool COT_Dead = false;

	void Awake()
	{
		m_transform = transform;

		// The looped audio source is created at runtime; only player units start it.
		source_Effect = gameObject.AddComponent<AudioSource>();
		source_Effect.clip = clip_Effect;
		source_Effect.loop = true;
		source_Effect.volume = 0.01f;

		if (!isEnemy) 
		{
			source_Effect.Play ();
		}

		// Scene objects are found by exact name; if one is absent, Find returns null and the
		// GetComponent call throws a NullReferenceException.
		missionPlayManager = GameObject.Find ("MissionPlayManager_TR").GetComponent<MissionPlayManager_TR>();
		missionClient = GameObject.Find ("MissionClientManager_TR").GetComponent<MissionClientManager_TR>();
		combatManager = GameObject.Find ("CombatManager_TR").GetComponent<CombatManager_TR>();

		pos_View = GameObject.Find ("MissionView_TR").GetComponent<Transform> ();

		point_PlayerBase = GameObject.Find ("point_PlayerBase").GetComponent<Transform> ();
		point_PlayerEnd = GameObject.Find ("point_PlayerEnd").GetComponent<Transform> ();
		point_EnemyBase = GameObject.Find ("point_EnemyBase").GetComponent<Transform> ();
		point_EnemyEnd = GameObject.Find ("point_EnemyEnd").GetComponent<Transform> ();
		point_ForwardDirection = GameObject.Find ("point_ForwardDirection").GetComponent<Transform> ();
		point_RightDirection = GameObject.Find ("point_RightDirection").GetComponent<Transform> ();

		// Each axis starts in [-75, 75] and is redrawn at most three times while its magnitude is
		// under 30; e.g. a first draw of 12 is redrawn, and a draw of 48 is kept.
		float randomValue_X = Random.Range (-75f, 75f);
		float randomValue_Z = Random.Range (-75f, 75f);

		if (Mathf.Abs (randomValue_X) < 30f) 
		{
			randomValue_X = Random.Range (-75f, 75f);
		}

		if (Mathf.Abs (randomValue_X) < 30f) 
		{
			randomValue_X = Random.Range (-75f, 75f);
		}

		if (Mathf.Abs (randomValue_X) < 30f) 
		{
			randomValue_X = Random.Range (-75f, 75f);
		}
			
		if (Mathf.Abs (randomValue_Z) < 30f) 
		{
			randomValue_Z = Random.Range (-75f, 75f);
		}

		if (Mathf.Abs (randomValue_Z) < 30f) 
		{
			randomValue_Z = Random.Range (-75f, 75f);
		}

		if (Mathf.Abs (randomValue_Z) < 30f) 
		{
			randomValue_Z = Random.Range (-75f, 75f);
		}

		targetAdvanced = new Vector3 (randomValue_X, 0f, randomValue_Z);

		if (!isEnemy) 
		{
			// Scatter is relative to the spawn's own axes: -350 to 50 along forward and ±300 along
			// right.
			m_transform.position = m_transform.TransformPoint (Vector3.forward * Random.Range (-350f, 50f) + Vector3.right * Random.Range (-300f, 300f));

			missionPlayManager.total_Player++;
			// The combat manager hands out a free slot; only the unit that receives ID 31 becomes
			// the 4th company commander here.
			ID_Unit = combatManager.Get_UnregisteredID_Artillery_Player ();
			combatManager.unitOn_Player[ID_Unit] = true;
			combatManager.isLive_Player[ID_Unit] = true;
			combatManager.transform_Player [ID_Unit] = m_transform;


			if (ID_Unit == 31) 
			{
				combatManager.ID_Commander_4thCompany = ID_Unit;
			}
		}
		else 
		{
			// Enemies spread wider and start 10 units low; AttachToLand then eases them up onto
			// ground tagged Land.
			m_transform.position = m_transform.TransformPoint (Vector3.forward * Random.Range (-550f, 550f) + Vector3.right * Random.Range (-250f, 250f) + Vector3.up * -10f);

			missionPlayManager.total_Enemy++;
			ID_Unit = combatManager.Get_UnregisteredID_Enemy ();
			combatManager.unitOn_Enemy[ID_Unit] = true;
			combatManager.isLive_Enemy [ID_Unit] = true;
			combatManager.transform_Enemy [ID_Unit] = m_transform;

			// The first enemy to register becomes the commander; later ones only follow it.
			if (combatManager.commanderIsExist_Enemy == false) 
			{
				combatManager.commanderIsExist_Enemy = true;
				combatManager.isCommander_Enemy [ID_Unit] = true;
				combatManager.ID_Commander_Enemy = ID_Unit;
			}
		}

		Init_Value ();

		Invoke ("ViewReady", 2f);
		Init_GUI ();
	}

	void ViewReady()
	{
		viewReady = true;
	}

	/// <summary>
	/// Player units fire every 15–17 s and move slightly faster, enemies every 5–12 s;
	/// originVelocity stores the base speed that MoveForward scales.
	/// </summary>
	private void Init_Value()
	{
		if (!isEnemy)
		{
			detectionRange = 7000f;
			waitFire = Random.Range (15f, 17f);
			moveVelocity = Random.Range (0.12f, 0.15f);
			inFireRange = 7000f;
		}
		else 
		{
			detectionRange = 7000f;
			waitFire = Random.Range (5f, 12f);
			moveVelocity = Random.Range (0.08f, 0.11f);
			inFireRange = 7000f;
		}

		originVelocity = moveVelocity;
	}

	private void Init_GUI()
	{
		size_TI = Screen.height / 50;
		styleInfo = new GUIStyle();
		styleInfo.richText = true;
		// Font scales with the screen; a 1080 pixel screen gives 16.
		styleInfo.fontSize = Screen.height / 65;
		styleInfo.normal.textColor = Color.red;
		styleInfo.fontStyle = FontStyle.Bold;
	}

	void OnGUI()
	{
		if (isLive == true && missionPlayManager.missionFinished == false && missionClient.menuOn == false && viewReady == true)
		{
			// Screen points have y measured from the bottom, while GUI rects measure from the top,
			// hence the Screen.height - y in the rects below.
			Vector3 positionOnScreen = Camera.main.WorldToScreenPoint (m_transform.position);

			Vector3 targetDir = pos_View.position - m_transform.position;
		
			// targetDir runs from the unit to the view, so a non-positive dot with the view's
			// forward means the unit is ahead of the camera; points behind it would otherwise
			// project to mirrored positions.
			if (Vector3.Dot (targetDir, pos_View.forward) <= 0f) 
			{
				// Keeps the whole marker on screen with a half-size margin on every edge.
				if (positionOnScreen.x >= size_TI * 0.5f && positionOnScreen.x <= Screen.width - size_TI * 0.5f && positionOnScreen.y >= size_TI * 0.5f && positionOnScreen.y <= Screen.height - size_TI * 0.5f)
				{
					if (!isEnemy) 
					{
						// Player markers are hidden within 50 units of the view, i.e. while the
						// camera rides on this unit; the label sits a quarter size above the
						// texture.
						if (Vector3.Distance (m_transform.position, pos_View.position) > 50f) 
						{
							GUI.DrawTexture (new Rect (positionOnScreen.x - size_TI * 0.5f, Screen.height - positionOnScreen.y - size_TI * 0.75f, size_TI, size_TI), image_TI, ScaleMode.StretchToFill);
							GUI.Label (new Rect (positionOnScreen.x - size_TI * 0.5f, Screen.height - positionOnScreen.y - size_TI * 1f, size_TI, size_TI), myCompany.ToString (), styleInfo);
						}
					}
					else 
					{
						// In map view enemy markers are drawn only within 2500 units of the view.
						if (missionPlayManager.mapViewSelected) 
						{
							if (Vector3.Distance (m_transform.position, pos_View.position) < 2500f) 
							{
								GUI.DrawTexture (new Rect (positionOnScreen.x - size_TI * 0.5f, Screen.height - positionOnScreen.y - size_TI * 0.5f, size_TI, size_TI), image_TI, ScaleMode.StretchToFill);
							}
						}
						else 
						{
							GUI.DrawTexture (new Rect (positionOnScreen.x - size_TI * 0.5f, Screen.height - positionOnScreen.y - size_TI * 0.5f, size_TI, size_TI), image_TI, ScaleMode.StretchToFill);
						}
					}
				}
			}
		}
	}

	private void AttachToLand()
	{
		// Casts down from 1550 units above points 8 ahead and 8 behind; the || stops after a first
		// hit, so hitLand comes from whichever cast hit first. Only the height is eased toward the
		// hit, at rate 12 per second.
		if (Physics.Raycast (m_transform.TransformPoint (Vector3.forward * 8f + Vector3.up * 1550f), m_transform.up * -1f, out hitLand, 3500f) ||
			Physics.Raycast (m_transform.TransformPoint (Vector3.forward * -8f + Vector3.up * 1550f), m_transform.up * -1f, out hitLand, 3500f))
		{
			if (hitLand.collider.gameObject.CompareTag("Land")) 
			{
				landPosition.x = m_transform.position.x;
				landPosition.y = hitLand.point.y;
				landPosition.z = m_transform.position.z;

				m_transform.position = Vector3.Lerp (m_transform.position, landPosition, Time.deltaTime * 12f);
			}
		}

		// All four casts, from 150 units above points 9 ahead, behind, right and left, must hit
		// Land before the body tilts.
		if (Physics.Raycast (m_transform.TransformPoint (Vector3.forward * 9f + Vector3.up * 150f), m_transform.up * -1f, out hitFront, 700f) &&
			Physics.Raycast (m_transform.TransformPoint (Vector3.forward * -9f + Vector3.up * 150f), m_transform.up * -1f, out hitBehind, 700f) &&
			Physics.Raycast (m_transform.TransformPoint (Vector3.right * 9f + Vector3.up * 150f), m_transform.up * -1f, out hitRight, 700f) &&
			Physics.Raycast (m_transform.TransformPoint (Vector3.right * -9f + Vector3.up * 150f), m_transform.up * -1f, out hitLeft, 700f) &&
			hitFront.collider.gameObject.CompareTag("Land") &&
			hitBehind.collider.gameObject.CompareTag("Land") &&
			hitLeft.collider.gameObject.CompareTag("Land") &&
			hitRight.collider.gameObject.CompareTag("Land"))
		{

			// Distances are measured from 550 units up rather than from the cast origins; every
			// point shares that height, so comparing them still shows which side is lower.
			distanceFront = Vector3.Distance (m_transform.TransformPoint (Vector3.forward * 9f + Vector3.up * 550f), hitFront.point);
			distanceBehind = Vector3.Distance (m_transform.TransformPoint (Vector3.forward * -9f + Vector3.up * 550f), hitBehind.point);
			distanceRight = Vector3.Distance (m_transform.TransformPoint (Vector3.right * 9f + Vector3.up * 550f), hitRight.point);
			distanceLeft = Vector3.Distance (m_transform.TransformPoint (Vector3.right * -9f + Vector3.up * 550f), hitLeft.point);

			// Pitch and roll step by a fixed 0.03 degrees per frame toward the lower side; e.g.
			// ground 2 units lower ahead makes distanceFront larger, and Rotate(+0.03, 0, 0) tips
			// the nose down. Equal distances leave the body as it is.
			if (distanceFront < distanceBehind) 
			{
				m_transform.Rotate (-0.03f, 0f, 0f);
			}

			if (distanceFront > distanceBehind) 
			{
				m_transform.Rotate (0.03f, 0f, 0f);
			}

			if (distanceRight < distanceLeft) 
			{
				m_transform.Rotate (0f, 0f, 0.03f);
			}

			if (distanceRight > distanceLeft) 
			{
				m_transform.Rotate (0f, 0f, -0.03f);
			}
		}
	}

	private void Operation()
	{
		if (!isEnemy) 
		{
			// No target yet: a rally point with tactics 0 sets the flag, and the next frame takes
			// the firing branch below.
			if (combatManager.haveOwnTarget_Player [ID_Unit] == false) 
			{
				if (missionPlayManager.rallyPointIsIndicated_4thCompany == true && missionPlayManager.tactics_4thCompany == 0) 
				{
					combatManager.haveOwnTarget_Player [ID_Unit] = true;
				}

				axis_Gun.rotation = Quaternion.Lerp (axis_Gun.rotation, axis_Base.rotation, Time.deltaTime * 5f);
				axis_Gun.position = axis_Base.position;

				if (myCompany == 4)
				{
					if (ID_Unit == combatManager.ID_Commander_4thCompany) 
					{
						if(missionPlayManager.rallyPointIsIndicated_4thCompany == true)
						{
							if(missionPlayManager.tactics_4thCompany == 0)
							{
								// The commander heads for the rally point; tactics 0 and 2 move it
								// until within distance_Rally, tactics 1 only turns it.
								Turn_BodyToTarget (missionPlayManager.point_PlayerRally_4thCompany);

								if (Vector3.Distance (m_transform.position, missionPlayManager.point_PlayerRally_4thCompany) > distance_Rally) 
								{
									MoveForward ();
								}
							}

							if(missionPlayManager.tactics_4thCompany == 1)
							{
								Turn_BodyToTarget (missionPlayManager.point_PlayerRally_4thCompany);
							}

							if(missionPlayManager.tactics_4thCompany == 2)
							{
								Turn_BodyToTarget (missionPlayManager.point_PlayerRally_4thCompany);

								if (Vector3.Distance (m_transform.position, missionPlayManager.point_PlayerRally_4thCompany) > distance_Rally) 
								{
									MoveForward ();
								}
							}
						}
					}
					else 
					{
						// Followers act only while the commander's slot is alive; otherwise they
						// slowly turn toward the enemy base.
						if (combatManager.isLive_Player [combatManager.ID_Commander_4thCompany] == true) 
						{
							if(missionPlayManager.tactics_4thCompany == 0)
							{
								if (Vector3.Distance (m_transform.position, combatManager.transform_Player [combatManager.ID_Commander_4thCompany].position + targetAdvanced) > distance_Rally) 
								{
									Turn_BodyToTarget (combatManager.transform_Player [combatManager.ID_Commander_4thCompany].position + targetAdvanced);
									MoveForward ();
								}
								else 
								{
									Turn_BodyToTarget (missionPlayManager.point_PlayerRally_4thCompany);
								}
							}

							if(missionPlayManager.tactics_4thCompany == 1)
							{
								// Line abreast: even IDs take the commander's right, odd IDs the
								// left; e.g. ID 32 goes 30 × 2 = 60 right, ID 33 goes 90 left.
								if (ID_Unit % 2 == 0) 
								{
									if (Vector3.Distance (m_transform.position, combatManager.transform_Player [combatManager.ID_Commander_4thCompany].TransformPoint (Vector3.right * distance_Formation * (ID_Unit - 30))) > distance_Rally) 
									{
										MoveForward ();
										Turn_BodyToTarget (combatManager.transform_Player [combatManager.ID_Commander_4thCompany].TransformPoint (Vector3.right * distance_Formation * (ID_Unit - 30)));
									}
									else 
									{
										Turn_BodyToTarget (missionPlayManager.point_PlayerRally_4thCompany);
									}
								}
								else 
								{
									if (Vector3.Distance (m_transform.position, combatManager.transform_Player [combatManager.ID_Commander_4thCompany].TransformPoint (Vector3.right * -1f * distance_Formation * (ID_Unit - 30))) > distance_Rally) 
									{
										MoveForward ();
										Turn_BodyToTarget (combatManager.transform_Player [combatManager.ID_Commander_4thCompany].TransformPoint (Vector3.right * -1f * distance_Formation * (ID_Unit - 30)));
									}
									else 
									{
										Turn_BodyToTarget (missionPlayManager.point_PlayerRally_4thCompany);
									}
								}
							}

							if(missionPlayManager.tactics_4thCompany == 2)
							{
								// Column: each follower trails 30 × (ID_Unit - 30) behind the
								// commander, e.g. ID 33 sits 90 units back.
								Turn_BodyToTarget (combatManager.transform_Player [combatManager.ID_Commander_4thCompany].TransformPoint (Vector3.forward * -1f * distance_Formation * (ID_Unit - 30)));

								if (Vector3.Distance (m_transform.position, combatManager.transform_Player [combatManager.ID_Commander_4thCompany].TransformPoint (Vector3.forward * -1f * distance_Formation * (ID_Unit - 30))) > distance_Rally) 
								{
									MoveForward ();
								}
							}

						} 
						else 
						{
							Turn_ToEnd (point_EnemyBase.position);
						}

						axis_Turret.rotation = Quaternion.Lerp (axis_Turret.rotation, m_transform.rotation, Time.deltaTime * 1f);
					}
				}

				onFire = false;
			} 
			else 
			{
				// Turning off terrain following (via Update) holds the unit steady while it aims.
				onFire = true;

				axis_Gun.rotation = Quaternion.Lerp (axis_Gun.rotation, axis_Fire.rotation, Time.deltaTime * 2f);
				axis_Gun.position = axis_Base.position;

				// Any tactic other than 0 drops the target and returns before
				// Initialize_BarrelPosition runs, so the barrel isn't eased back that frame.
				if (missionPlayManager.tactics_4thCompany != 0) 
				{
					combatManager.haveOwnTarget_Player [ID_Unit] = false;
					return;
				}

				if (myCompany == 4) 
				{
					if(missionPlayManager.tactics_4thCompany == 0)
					{
						Turn_ArtilleryTurretToTarget ();
					}

					if(missionPlayManager.tactics_4thCompany == 1)
					{
						Turn_ArtilleryTurretToTarget ();
					}

					if(missionPlayManager.tactics_4thCompany == 2)
					{
						Turn_ArtilleryTurretToTarget ();
					}
				}

				// Player artillery fires at the rally point itself, and only while it lies within
				// 45 degrees of the turret's forward.
				if (fireToEnemy == true && Vector3.Distance (m_transform.position, missionPlayManager.point_PlayerRally_4thCompany) < inFireRange && Vector3.Angle (missionPlayManager.point_PlayerRally_4thCompany - m_transform.position, axis_Turret.forward) < 45f) 
				{
					FireToEnemy ();
				}
			}
		} 
		else 
		{
			if (combatManager.haveOwnTarget_Enemy [ID_Unit] == false) 
			{
				// The combat manager picks a target; until it does, the enemy advances toward the
				// player end with turret and gun straightened.
				combatManager.Find_MyTarget_Enemy (ID_Unit);

				MoveForward ();
				Turn_ToEnd (point_PlayerEnd.position);
				axis_Turret.rotation = Quaternion.Lerp (axis_Turret.rotation, m_transform.rotation, Time.deltaTime * 1f);

				axis_Gun.rotation = Quaternion.Lerp (axis_Gun.rotation, axis_Base.rotation, Time.deltaTime * 5f);
				axis_Gun.position = axis_Base.position;
			} 
			else 
			{
				targetPosition = combatManager.Get_MyTargetTransform_Enemy (ID_Unit);

				axis_Gun.rotation = Quaternion.Lerp (axis_Gun.rotation, axis_Fire.rotation, Time.deltaTime * 5f);
				axis_Gun.position = axis_Base.position;

				// A dead or missing target clears the flag, so the next frame searches again.
				if (combatManager.isLive_Player [combatManager.myTargetID_Enemy [ID_Unit]] == false || targetPosition == null) 
				{
					combatManager.haveOwnTarget_Enemy [ID_Unit] = false;
					return;
				}

				Turn_TurretToTarget ();

				// The enemy commander keeps its heading; followers steer at the commander plus
				// their offset, or at the player base once no commander exists.
				if (ID_Unit == combatManager.ID_Commander_Enemy)
				{
				} 
				else if (combatManager.commanderIsExist_Enemy == true) 
				{
					Turn_BodyToTarget (combatManager.Get_MyCommanderTransform_Enemy().position + targetAdvanced);
				} 
				else 
				{
					Turn_ToEnd (point_PlayerBase.position);
				}

				// Enemy fire needs a tighter 30 degree cone than the player's 45.
				if (targetPosition != null &&
					fireToEnemy == true &&
					Vector3.Distance (m_transform.position, targetPosition.position) < inFireRange &&
					Vector3.Angle (targetPosition.position - m_transform.position, axis_Turret.forward) < 30f) 
				{
					FireToEnemy ();
				}
			}
		}

		Initialize_BarrelPosition ();
	}

	/// <summary>
	/// timeFire accumulates only on frames when firing conditions hold. Each shot snaps the barrel
	/// back to point_BarrelRetreat, which Initialize_BarrelPosition then eases forward. A salvo
	/// ends after 6 player shots (count &gt; 5) or 3 enemy shots (count &gt; 2); then the target
	/// flag clears and the unit must acquire a target again. With waitFire 16, a player salvo needs
	/// about 96 s of aiming.
	/// </summary>
	private void FireToEnemy()
	{
		timeFire += Time.deltaTime;

		if (timeFire > waitFire) 
		{
			Instantiate (artillery_HE, point_Muzzle.position, point_Muzzle.rotation);
			Instantiate (muzzleSmoke, point_Muzzle.position, point_Muzzle.rotation);

			axis_Barrel.position = point_BarrelRetreat.position;

			timeFire = 0f;
			count_HE += 1;
		}

		if (isEnemy == false) 
		{
			if (count_HE > 5)
			{
				count_HE = 0;
				fireToEnemy = false;
				combatManager.haveOwnTarget_Player [ID_Unit] = false;
			}
		}
		else 
		{
			if (count_HE > 2) 
			{
				count_HE = 0;
				fireToEnemy = false;
				combatManager.haveOwnTarget_Enemy [ID_Unit] = false;
			}
		}
	}

	private void Initialize_BarrelPosition()
	{
		axis_Barrel.position = Vector3.Lerp (axis_Barrel.position, point_BarrelInit.position, Time.deltaTime * 1f);
	}

	/// <summary>
	/// acceleration_Movement rises by deltaTime up to 1, and nothing shown resets it, so the ramp
	/// happens once. The Lerp toward a point 150 ahead moves 150 × deltaTime × velocity; at 0.13
	/// that is 19.5 units per second.
	/// </summary>
	private void MoveForward()
	{		
		if (acceleration_Movement < 1f && acceleration_Movement >= 0f) 
		{
			acceleration_Movement += Time.deltaTime;
		}
		if (acceleration_Movement > 1f) 
		{
			acceleration_Movement = 1f;
		}
		if (acceleration_Movement <= 0f)
		{
			acceleration_Movement = 0f;
		}

		moveVelocity = originVelocity * acceleration_Movement;

		m_transform.position = Vector3.Lerp (m_transform.position, m_transform.TransformPoint (Vector3.forward * 150f), Time.deltaTime * moveVelocity);
	}

	/// <summary>
	/// Within 30 units it doesn't turn. Otherwise it yaws at 35 degrees per second toward whichever
	/// side marker is nearer the target, and equal distances give no turn.
	/// </summary>
	private void Turn_BodyToTarget(Vector3 target)
	{
		if (Vector3.Distance (m_transform.position, target) > 30f) 
		{
			if (Vector3.Distance (point_BodyLeft.position, target) > Vector3.Distance (point_BodyRight.position, target)) 
			{
				m_transform.Rotate (0f, Time.deltaTime * 35f, 0f);
			}

			if (Vector3.Distance (point_BodyLeft.position, target) < Vector3.Distance (point_BodyRight.position, target)) 
			{
				m_transform.Rotate (0f, Time.deltaTime * -35f, 0f);
			}
		}
	}

	/// <summary>
	/// Aims at a point 10 ahead and 2 up in the target's own frame, turning the turret at 25
	/// degrees per second. The 10 degree firing check measures from the body position, not from the
	/// turret.
	/// </summary>
	private void Turn_TurretToTarget()
	{
		if (targetPosition != null) 
		{
			if (Vector3.Distance (point_TurretLeft.position, targetPosition.TransformPoint (Vector3.forward * 10f + Vector3.up * 2f)) > Vector3.Distance (point_TurretRight.position, targetPosition.TransformPoint (Vector3.forward * 10f + Vector3.up * 2f))) 
			{
				axis_Turret.Rotate (0f, Time.deltaTime * 25f, 0f);
			}

			if (Vector3.Distance (point_TurretLeft.position, targetPosition.TransformPoint (Vector3.forward * 10f + Vector3.up * 2f)) < Vector3.Distance (point_TurretRight.position, targetPosition.TransformPoint (Vector3.forward * 10f + Vector3.up * 2f))) 
			{
				axis_Turret.Rotate (0f, Time.deltaTime * -25f, 0f);
			}

			if (Vector3.Angle (targetPosition.TransformPoint (Vector3.forward * 10f + Vector3.up * 2f) - m_transform.position, axis_Turret.forward) < 10f) 
			{
				fireToEnemy = true;
			}
		}
	}

	/// <summary>
	/// Rotates the whole body (m_transform), not axis_Turret, at 25 degrees per second, using the
	/// turret side markers to choose the direction, until the turret faces the rally point within
	/// 10 degrees.
	/// </summary>
	private void Turn_ArtilleryTurretToTarget()
	{
		if (Vector3.Distance (point_TurretLeft.position, missionPlayManager.point_PlayerRally_4thCompany) > Vector3.Distance (point_TurretRight.position, missionPlayManager.point_PlayerRally_4thCompany)) 
		{
			m_transform.Rotate (0f, Time.deltaTime * 25f, 0f);
		}

		if (Vector3.Distance (point_TurretLeft.position, missionPlayManager.point_PlayerRally_4thCompany) < Vector3.Distance (point_TurretRight.position, missionPlayManager.point_PlayerRally_4thCompany)) 
		{
			m_transform.Rotate (0f, Time.deltaTime * -25f, 0f);
		}

		if (Vector3.Angle (missionPlayManager.point_PlayerRally_4thCompany - m_transform.position, axis_Turret.forward) < 10f) 
		{
			fireToEnemy = true;
		}
	}

	/// <summary>
	/// A slow 5 degrees per second turn with no dead zone, used for long headings toward base or
	/// end points.
	/// </summary>
	private void Turn_ToEnd(Vector3 endPosition)
	{
		if (Vector3.Distance (point_BodyLeft.position, endPosition) > Vector3.Distance (point_BodyRight.position, endPosition)) 
		{
			m_transform.Rotate (0f, Time.deltaTime * 5f, 0f);
		}

		if (Vector3.Distance (point_BodyLeft.position, endPosition) < Vector3.Distance (point_BodyRight.position, endPosition)) 
		{
			m_transform.Rotate (0f, Time.deltaTime * -5f, 0f);
		}
	}

	/// <summary>
	/// Shrinks the collider and moves it 5000 units up, so nothing else enters it while the object
	/// lingers for the 3 second Destroy delay.
	/// </summary>
	private void HP_Manager()
	{
		if (myHP <= 0) 
		{
			isLive = false;
			fireToEnemy = false;

			gameObject.GetComponent<BoxCollider>().size = new Vector3(0.0001f, 0.0001f, 0.0001f);
			gameObject.GetComponent<BoxCollider>().center = new Vector3(0f, 5000f, 0f);

			Instantiate (explosionEffect, m_transform.position, m_transform.rotation);
			Instantiate (burningEffect, m_transform.position, m_transform.rotation);

			if (COT_Dead == false) 
			{
				if (!isEnemy) 
				{
					// Frees the slot and updates totals and mission points; a dead 4th company
					// commander is replaced through Set_Next4thCommander_Player.
					missionPlayManager.total_Player--;
					missionPlayManager.Add_MissionPoint_Player ();

					combatManager.unitOn_Player [ID_Unit] = false;
					combatManager.isLive_Player [ID_Unit] = false;

					if (ID_Unit == combatManager.ID_Commander_4thCompany) 
					{
						combatManager.Set_Next4thCommander_Player ();
					}
				} 
				else 
				{
					missionPlayManager.total_Enemy--;
					missionPlayManager.Add_MissionPoint_Enemy ();

					combatManager.unitOn_Enemy [ID_Unit] = false;
					combatManager.isLive_Enemy [ID_Unit] = false;

					// Clearing commanderIsExist_Enemy sends the other enemies' Operation branch
					// toward the player base, since no new enemy commander is chosen here.
					if (combatManager.isCommander_Enemy [ID_Unit] == true) 
					{
						combatManager.isCommander_Enemy [ID_Unit] = false;
						combatManager.commanderIsExist_Enemy = false;
					}
				}

				COT_Dead = true;
			}

			Destroy (gameObject, 3f);
		}
	}

	private void View_Manager()
	{
		// Applies only to the player's 4th company commander while company 4 is selected.
		if (!isEnemy && missionPlayManager.selected_Company == 4 && ID_Unit == combatManager.ID_Commander_4thCompany) 
		{
			if (missionPlayManager.mapViewSelected == false) 
			{
				// Chase view: the camera eases to 700 behind and 250 above the turret and looks
				// 100 ahead of the body.
				pos_View.position = Vector3.Lerp (pos_View.position, axis_Turret.TransformPoint (Vector3.forward * -700f + Vector3.up * 250f), Time.deltaTime * 8f);
				pos_View.LookAt (m_transform.TransformPoint (Vector3.forward * 100f));
			} 
			else 
			{
				// Map view comes in two stages: first 35 units above the turret, then 3 above once
				// within 50 units.
				if (Vector3.Distance (m_transform.position, pos_View.position) > 50f) 
				{
					pos_View.position = Vector3.Lerp (pos_View.position, axis_Turret.TransformPoint (Vector3.forward * 1.5f + Vector3.up * 35f + Vector3.right * 0.2f), Time.deltaTime * 8f);
					pos_View.rotation = Quaternion.Lerp (pos_View.rotation, axis_Turret.rotation, Time.deltaTime * 1f);
				} 
				else 
				{
					pos_View.position = Vector3.Lerp (pos_View.position, axis_Turret.TransformPoint (Vector3.forward * 1.5f + Vector3.up * 3f + Vector3.right * 0.2f), Time.deltaTime * 8f);
					pos_View.rotation = Quaternion.Lerp (pos_View.rotation, axis_Turret.rotation, Time.deltaTime * 1f);
				}
			}

			// Only the first touch counts: a horizontal drag in the lower half of the screen turns
			// the turret at 35 degrees per second, and drags under 0.1 pixels are ignored.
			if (Input.touchCount > 0) 
			{
				Touch touch_Control = Input.GetTouch (0);

				if (touch_Control.phase == TouchPhase.Moved) 
				{
					if (touch_Control.position.y < Screen.height * 0.5f) 
					{
						if (touch_Control.deltaPosition.x > 0.1f) 
						{
							axis_Turret.Rotate (0f, Time.deltaTime * 35f, 0f);
						}

						if (touch_Control.deltaPosition.x < -0.1f) 
						{
							axis_Turret.Rotate (0f, Time.deltaTime * -35f, 0f);
						}
					}
				}

			}

		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (!isEnemy) 
		{
			if (other.gameObject.CompareTag ("Enemy")) 
			{
				// Random.Range with ints excludes the maximum, so this takes 1–4, the EnemyHE hit
				// 50–54 and a Bullet hit 35–44.
				myHP -= Random.Range (1, 5);
			}

			if (other.gameObject.CompareTag ("EnemyHE")) 
			{
				myHP -= Random.Range (50, 55);
			}
		}
		else 
		{
			if (other.gameObject.CompareTag ("Player")) 
			{
				myHP -= Random.Range (1, 5);
			}

			if (other.gameObject.CompareTag ("PlayerHE")) 
			{
				// PlayerHE destroys an enemy outright, and Bomb does so on either side.
				myHP = 0;
			}
		}

		if (other.gameObject.CompareTag ("Bomb")) 
		{
			myHP = 0;
		}

		if (other.gameObject.CompareTag ("Bullet")) 
		{
			myHP -= Random.Range (35, 45);
		}
	}

	void Update () 
	{
		if (isLive) 
		{
			if (!isEnemy)
			{
				if (!onFire) 
				{
					AttachToLand ();
				}
			}
			else 
			{
				AttachToLand ();
			}

			Operation ();
			HP_Manager ();
			View_Manager ();
		}

		// These key checks and the arrow keys below run even when isLive is false.
		if (Input.GetKeyDown (KeyCode.Equals) && !isEnemy) 
		{
			myHP += 9999999;
		}

		if (Input.GetKeyDown (KeyCode.Delete) && isEnemy) 
		{
			myHP = 0;
		}
			
		// Arrow keys turn the turret when the selected company is 1–3 and this unit's ID equals
		// that company's commander ID.
		if (Input.GetKey (KeyCode.LeftArrow))
		{
			if (missionPlayManager.selected_Company == 1 && ID_Unit == combatManager.ID_Commander_1stCompany) 
			{
				axis_Turret.Rotate (0f, Time.deltaTime * -35f, 0f);
			}

			if (missionPlayManager.selected_Company == 2 && ID_Unit == combatManager.ID_Commander_2ndCompany) 
			{
				axis_Turret.Rotate (0f, Time.deltaTime * -35f, 0f);
			}

			if (missionPlayManager.selected_Company == 3 && ID_Unit == combatManager.ID_Commander_3rdCompany) 
			{
				axis_Turret.Rotate (0f, Time.deltaTime * -35f, 0f);
			}
		}

		if (Input.GetKey (KeyCode.RightArrow))
		{
			if (missionPlayManager.selected_Company == 1 && ID_Unit == combatManager.ID_Commander_1stCompany) 
			{
				axis_Turret.Rotate (0f, Time.deltaTime * 35f, 0f);
			}

			if (missionPlayManager.selected_Company == 2 && ID_Unit == combatManager.ID_Commander_2ndCompany) 
			{
				axis_Turret.Rotate (0f, Time.deltaTime * 35f, 0f);
			}

			if (missionPlayManager.selected_Company == 3 && ID_Unit == combatManager.ID_Commander_3rdCompany) 
			{
				axis_Turret.Rotate (0f, Time.deltaTime * 35f, 0f);
			}
		}
	}
}
