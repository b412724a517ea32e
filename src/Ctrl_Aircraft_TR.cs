/*
 * Drives one AI aircraft, bomber or Yak, on either side. Awake places it relative to its spawn
 * transform, adds it to its side's count and sets speed and detection range by type. Each frame
 * while alive, Update first pitches away from land ahead. Operation then picks a random live
 * opponent from the combat manager's arrays, yaws toward it until it is within detection range,
 * and fires volleys until a volley count sends it home, while FlyToTarget moves it forward. Once
 * dismissed it steers back to a point above its spawn and is destroyed there, or sooner on hitting
 * land, and a flag shared by both exits lowers the side count only once.
 */
using UnityEngine;

public class Ctrl_Aircraft_TR : MonoBehaviour 
{
	/// <summary>
	/// Gates Update and OnGUI; the shown code only ever clears it, on a land collision.
	/// </summary>
	public bool isLive;
	public bool isEnemy;

	/// <summary>
	/// Set by AttackTarget once the volley count passes the type's limit; from then on Update only
	/// runs ReturnToBase.
	/// </summary>
	private bool dismiss;

	/// <summary>
	/// These choose speed, detection range and weapon. If neither is set, moveVelocity and
	/// range_Detect stay 0, so FlyToTarget does not move the aircraft and DetectAttackRange never
	/// triggers.
	/// </summary>
	public bool  isBomber;
	public bool  isYak;

	public GameObject  explosion;
	public GameObject  bomb;
	public GameObject  bullet;
	public GameObject  yakSoundEffect;

	/// <summary>
	/// Reference points on the airframe; the Control_ methods compare their world heights, or their
	/// distances to a goal, to decide which way to roll, pitch or yaw.
	/// </summary>
	public Transform   point_GunL;
	public Transform   point_GunR;
	public Transform   point_Detect;
	public Transform   point_Left;
	public Transform   point_Right;
	public Transform   point_Up;
	public Transform   point_Down;
	public Transform   point_Front;
	public Transform   point_Behind;

	public Texture  image_TI;

	/// <summary>
	/// Set in Init_GUI from the screen height at spawn. At 1080 pixels high it is 21 pixels.
	/// </summary>
	private int	   size_TI;
	private float  moveVelocity;
	private float  range_Detect;

	/// <summary>
	/// Multiplier on every Lever_ rotation.
	/// </summary>
	private float  pilotage = 1.0f;
	/// <summary>
	/// Ramp factors, one per control direction. Each grows by deltaTime per frame of use until it
	/// reaches about 1 and drops to 0.01 when the opposite direction is used, so a sustained input
	/// builds to full rate over roughly one second.
	/// </summary>
	private float  accelerationPull = 0.05f;
	private float  accelerationPush = 0.05f;
	private float  accelerationTiltL = 0.05f;
	private float  accelerationTiltR = 0.05f;
	private float  accelerationTurnL = 0.05f;
	private float  accelerationTurnR = 0.05f;
	/// <summary>
	/// Angles in degrees between the nose and the goal that choose GeneralFlight's coarse, medium
	/// or fine steering.
	/// </summary>
	private float  angleHigh   = 10.0f;
	private float  angleLow    = 2.0f;
	/// <summary>
	/// Seconds between volleys in AttackTarget.
	/// </summary>
	private float  waitAttack  = 0.2f;

	private bool   haveOwnTarget;
	/// <summary>
	/// Set by DetectAttackRange and never cleared here, so once in range the aircraft keeps
	/// attacking until dismissed, even if its target's slot goes inactive.
	/// </summary>
	private bool   inAttack;
	/// <summary>
	/// Index of the current target in the combat manager's opponent arrays, kept so that its active
	/// flag can be rechecked each frame.
	/// </summary>
	private int    numRandom;
	private Transform  targetPosition;
	private Vector3    originPosition;

	private MissionPlayManager_TR  missionPlayManager;
	private MissionClientManager_TR  missionClient;
	private CombatManager_TR  combatManager;
	public AudioClip clip_Effect;
	private AudioSource  source_Effect;
	private Transform  pos_View;
	private Transform  m_transform;
	private GUIStyle   styleInfo;
	private int attackCount;
	private float timeAttack;
	/// <summary>
	/// One-shot guards: the Yak firing sound spawns once per aircraft, and the side count is
	/// lowered once, whichever exit comes first.
	/// </summary>
	private bool COT_YakEffect;
	private bool COT_Dismiss;

	void Awake ()
	{
		m_transform = transform;
		// Added here rather than fetched, so the prefab needs no AudioSource; it loops clip_Effect
		// quietly for the aircraft's lifetime.
		source_Effect = gameObject.AddComponent<AudioSource>();
		source_Effect.clip = clip_Effect;
		source_Effect.loop = true;
		source_Effect.volume = 0.1f;
		source_Effect.Play();
		missionPlayManager = GameObject.Find("MissionPlayManager_TR").GetComponent<MissionPlayManager_TR>();
		missionClient = GameObject.Find("MissionClientManager_TR").GetComponent<MissionClientManager_TR>();
		combatManager = GameObject.Find("CombatManager_TR").GetComponent<CombatManager_TR>();
		pos_View = GameObject.Find("MissionView_TR").GetComponent<Transform>();
	
		if(isBomber)
		{
			moveVelocity = Random.Range(0.65f, 0.80f);
			range_Detect = 250.0f;
		}

		if(isYak)
		{
			moveVelocity = Random.Range(0.80f, 0.95f);
			m_transform.position += new Vector3(0,200,0);
			range_Detect = 2550.0f;
		}

		if(!isEnemy)
		{
			// The offset is in the spawn transform's local axes: player aircraft start 32 to 40
			// units behind it and enemies 320 to 400 units behind, each up to 550 units to either
			// side and 32 up.
			m_transform.position = m_transform.TransformPoint(
			Vector3.forward * Random.Range(-40f,-32f) + 
			Vector3.right * Random.Range(-550f,550f) + 
			Vector3.up * 32);
			missionPlayManager.total_Player ++;
		}
		else
		{
			m_transform.position = m_transform.TransformPoint(
			Vector3.forward * Random.Range(-400f,-320f) + 
			Vector3.right * Random.Range(-550f,550f) + 
			Vector3.up * 32);	
			missionPlayManager.total_Enemy ++;
		}

		// With the earlier 200 for Yaks, a Yak ends 285 world units above the local offset and a
		// bomber 85.
		if(isBomber || isYak)
			m_transform.position += new Vector3(0,85,0);
		
		originPosition = m_transform.position + new Vector3(0,200,0);

		Init_GUI();
	}

	void Init_GUI ()
	{
		size_TI = Screen.height/50;
		styleInfo = new GUIStyle();
		styleInfo.richText = true;
		// At 1080 pixels high the font is 16 pixels.
		styleInfo.fontSize = Screen.height/65;
		styleInfo.normal.textColor = Color.red;
		styleInfo.fontStyle = FontStyle.Bold;
	}

	void OnGUI ()
	{
		if(isLive && !missionPlayManager.missionFinished && !missionClient.menuOn)
		{
			// WorldToScreenPoint also projects points behind the view. targetDir points from the
			// aircraft to pos_View, and its dot with the view's forward is zero or negative only
			// when the aircraft is in front, so only those aircraft are marked.
			Vector3 positionOnScreen = Camera.main.WorldToScreenPoint(m_transform.position);
			Vector3 targetDir = pos_View.position - m_transform.position;
			if (Vector3.Dot(targetDir,pos_View.forward) <= 0)
			{
				// Skips the marker if any part of it would cross a screen edge; size_TI/2 uses
				// integer division.
				if(positionOnScreen.x < size_TI/2 || positionOnScreen.x > Screen.width-size_TI/2 ||
				   positionOnScreen.y < size_TI/2 || positionOnScreen.y > Screen.height-size_TI/2)
				   	return;

				// GUI coordinates grow downward while screen coordinates grow upward, hence
				// Screen.height minus y; the rectangle is centred on the projected point.
				GUI.DrawTexture(new Rect(positionOnScreen.x-size_TI*0.5f, 
				                         Screen.height-positionOnScreen.y-size_TI*0.5f, size_TI, size_TI), image_TI);
			}	
		}
	}

	/// <summary>
	/// Pitches the nose up (negative X in Unity) at angle × pilotage × 40 × ramp degrees per
	/// second. For example, angle 0.5 at full ramp over a 0.02 s frame rotates 0.4 degrees.
	/// Resetting the push ramp means a reversal restarts slowly.
	/// </summary>
	void Lever_Pull(float angle)
	{
		accelerationPush = 0.01f;
		
		if(accelerationPull < 1.0f)
			accelerationPull += Time.deltaTime;
		transform.Rotate(-angle * pilotage *Time.deltaTime*40*accelerationPull, 0, 0);
	}

	void Lever_Push(float angle)
	{
		accelerationPull = 0.01f;
		
		if(accelerationPush < 1.0f)
			accelerationPush += Time.deltaTime;		
		transform.Rotate(angle * pilotage *Time.deltaTime*40*accelerationPush, 0, 0);
	}
	
	/// <summary>
	/// Roll uses a factor of 70 instead of 40; TiltL rolls about positive Z and TiltR about
	/// negative Z.
	/// </summary>
	void Lever_TiltL(float angle)
	{
		accelerationTiltR = 0.01f;
		
		if(accelerationTiltL < 1.0f)
			accelerationTiltL += Time.deltaTime;
		transform.Rotate(0, 0, angle * pilotage *Time.deltaTime*70*accelerationTiltL);
	}
	
	void Lever_TiltR(float angle)
	{
		accelerationTiltL = 0.01f;
		
		if(accelerationTiltR < 1.0f)
			accelerationTiltR += Time.deltaTime;
		transform.Rotate(0, 0,-angle * pilotage *Time.deltaTime*70*accelerationTiltR);
	}

	/// <summary>
	/// Same roll as Lever_TiltL, but the rotation happens only while point_Up is above point_Down.
	/// The ramp still builds, but rolling stops before that height order flips.
	/// </summary>
	void Lever_TiltL_Max(float angle)
	{
		accelerationTiltR = 0.01f;

		if(accelerationTiltL < 1.0f)
			accelerationTiltL += Time.deltaTime;
		if(point_Up.position.y > point_Down.position.y)
			transform.Rotate(0, 0, angle * pilotage *Time.deltaTime*70*accelerationTiltL);
	}

	void Lever_TiltR_Max(float angle)
	{		
		accelerationTiltL = 0.01f;

		if(accelerationTiltR < 1.0f)
			accelerationTiltR += Time.deltaTime;
		if(point_Up.position.y > point_Down.position.y)
			transform.Rotate(0, 0,-angle * pilotage *Time.deltaTime*70*accelerationTiltR);
	}

	/// <summary>
	/// Yaw uses a factor of 30; TurnL rotates about negative Y and TurnR about positive Y.
	/// </summary>
	void Lever_TurnL(float angle)
	{
		accelerationTurnR = 0.01f;
		
		if(accelerationTurnL < 1.0f)
			accelerationTurnL += Time.deltaTime;
		transform.Rotate(0, -angle * pilotage *Time.deltaTime*30*accelerationTurnL, 0);
	}
	
	void Lever_TurnR(float angle)
	{	
		accelerationTurnL = 0.01f;
		
		if(accelerationTurnR < 1.0f)
			accelerationTurnR += Time.deltaTime;
		transform.Rotate(0, angle * pilotage *Time.deltaTime*30*accelerationTurnR, 0);
	}

	void Control_WingToHorizontality(float angle)
	{
		// Heights are rounded to tenths of a unit, which gives a dead band: a wing difference
		// under about 0.05 compares equal, and no roll is applied.
		if(Mathf.Round(point_Left.position.y*10) > Mathf.Round(point_Right.position.y*10))
			Lever_TiltL(angle);
		if(Mathf.Round(point_Left.position.y*10) < Mathf.Round(point_Right.position.y*10))
			Lever_TiltR(angle);
	}
	
	void Control_MainBodyToHorizontally(float angle)
	{
		// A higher front pushes the nose down and a lower one pulls it up, with the same
		// tenth-of-a-unit dead band.
		if(Mathf.Round(point_Front.position.y*10) > Mathf.Round(point_Behind.position.y*10))
			Lever_Push(angle);
		if(Mathf.Round(point_Front.position.y*10) < Mathf.Round(point_Behind.position.y*10))
			Lever_Pull(angle);
	}
	
	void Control_WingToTargetVertically(Vector3 target, float angle)
	{
		// Multiplying by 5 before rounding compares distances in 0.2-unit steps, coarser than the
		// ×10 and ×50 tests elsewhere; the aircraft rolls toward the wing nearer the target.
		if(Mathf.Round(Vector3.Distance(point_Left.position, target)*5) > Mathf.Round(Vector3.Distance(point_Right.position, target)*5))
			Lever_TiltR(angle);
		if(Mathf.Round(Vector3.Distance(point_Left.position, target)*5) < Mathf.Round(Vector3.Distance(point_Right.position, target)*5))
			Lever_TiltL(angle);
	}

	void Control_WingToTarget(Vector3 target, float angle)
	{
		// Multiplying by 50 gives 0.02-unit resolution. When both wings are equally far, the
		// target lies in the plane of symmetry, so only a pull is applied.
		if(Mathf.Round(Vector3.Distance(point_Left.position, target)*50) > Mathf.Round(Vector3.Distance(point_Right.position, target)*50))
			Lever_TiltR_Max(angle);
		else if(Mathf.Round(Vector3.Distance(point_Left.position, target)*50) < Mathf.Round(Vector3.Distance(point_Right.position, target)*50))
			Lever_TiltL_Max(angle);
		else
			Lever_Pull(angle);
	}
	
	void Control_HeadToTarget(Vector3 target, float angle)
	{
		// Nose up when the upper point is nearer the target, nose down when the lower one is; no
		// change when they round equal.
		if(Mathf.Round(Vector3.Distance(point_Up.position, target)*5) < Mathf.Round(Vector3.Distance(point_Down.position, target)*5))
			Lever_Pull(angle);
		if(Mathf.Round(Vector3.Distance(point_Up.position, target)*5) > Mathf.Round(Vector3.Distance(point_Down.position, target)*5))
			Lever_Push(angle);
	}

	void Control_WingToTargetByTurning(Vector3 target, float angle)
	{
		// Yaws toward the wing nearer the target, in 0.1-unit steps.
		if(Mathf.Round(Vector3.Distance(point_Left.position, target)*10) > Mathf.Round(Vector3.Distance(point_Right.position, target)*10))
			Lever_TurnR(angle);
		if(Mathf.Round(Vector3.Distance(point_Left.position, target)*10) < Mathf.Round(Vector3.Distance(point_Right.position, target)*10))
			Lever_TurnL(angle);
	}

	/// <summary>
	/// The tests are not exclusive, and each one re-evaluates the angle after the rotations already
	/// made in this call. At 130 degrees, the 0.90 pull, the 0.50 pull and the coarse block all run
	/// in one frame. Under angleLow, only small corrections and wing levelling run.
	/// </summary>
	void GeneralFlight(Vector3 targetAdvanced)
	{
		if(Vector3.Angle(targetAdvanced - m_transform.position, m_transform.forward) > 120)
			Lever_Pull(0.90f);

		if(Vector3.Angle(targetAdvanced - m_transform.position, m_transform.forward) > 90)
			Lever_Pull(0.50f);

		if(Vector3.Angle(targetAdvanced - m_transform.position, m_transform.forward) > angleHigh)
		{
			// Pulls up if the target is on the upper side, otherwise pitches toward it, then rolls
			// and yaws strongly toward it.
			if(Vector3.Distance(point_Up.position, targetAdvanced) < Vector3.Distance(point_Down.position, targetAdvanced))
				Lever_Pull(0.30f);
			else
				Control_HeadToTarget(targetAdvanced , 0.30f);

			Control_WingToTarget(targetAdvanced , 1.70f);
			Control_WingToTargetVertically(targetAdvanced, 1.20f);
			Control_WingToTargetByTurning(targetAdvanced, 2.1f);
		}

		if(Vector3.Angle(targetAdvanced - m_transform.position, m_transform.forward) <= angleHigh && 
		   Vector3.Angle(targetAdvanced - m_transform.position, m_transform.forward) > angleLow)
		{
			if(Vector3.Distance(point_Up.position, targetAdvanced) < Vector3.Distance(point_Down.position, targetAdvanced))
			{
				Control_WingToTargetVertically(targetAdvanced, 0.5f);
				Lever_Pull(0.55f);
			}
			else
			{
				Control_WingToTargetVertically(targetAdvanced, 0.5f);
				Control_HeadToTarget(targetAdvanced , 0.3f);				
			}
			Control_WingToTargetByTurning(targetAdvanced, 0.15f);
		}

		if(Vector3.Angle(targetAdvanced - m_transform.position, m_transform.forward) <= angleLow)
		{
			Control_WingToTargetVertically(targetAdvanced, 0.10f);
			Control_WingToTargetByTurning(targetAdvanced, 0.15f);
			Control_HeadToTarget(targetAdvanced , 0.10f);
			Control_WingToHorizontality(0.9f);
		}

	}

	void DetectLand ()
	{
		RaycastHit hit;
		// Casts 25 units ahead of point_Detect; a hit on Land pitches the nose up at 160 degrees
		// per second for as long as the ray keeps hitting.
		if(Physics.Raycast(point_Detect.position, point_Detect.forward, out hit, 25.0f))
		{
			if(hit.collider.gameObject.CompareTag("Land"))
				transform.Rotate(Time.deltaTime * -160,0,0);
		}
	}

	void AttackTarget ()
	{
		// The timer runs only while attacking, so the first volley comes once more than waitAttack
		// has passed.
		timeAttack += Time.deltaTime;

		if(timeAttack > waitAttack)
		{
			timeAttack = 0;
			if(isBomber)
				Instantiate(bomb, point_GunL.position, point_GunL.rotation);
			if(isYak)
			{
				Instantiate(bullet, point_GunL.position, point_GunL.rotation);
				Instantiate(bullet, point_GunR.position, point_GunR.rotation);

				if(!COT_YakEffect)
				{
					Instantiate(yakSoundEffect, m_transform.position, m_transform.rotation);
					COT_YakEffect = true;
				}
			}

			// Each volley adds 2, whatever the type. A bomber is dismissed after 4 volleys (count
			// 8 > 7), having dropped 4 bombs; a Yak is dismissed after 8 volleys (16 > 15), having
			// fired 16 bullets.
			attackCount += 2;
		}

		if(isBomber && attackCount > 7)
			dismiss = true;

		if(isYak && attackCount > 15)
			dismiss = true;
	}

	void Operation ()
	{
		if(!isEnemy)
		{
			if(!haveOwnTarget)
			{
				// The int overload of Random.Range excludes the upper bound, so indices run from 1
				// to Length − 1 and slot 0 is never picked.
				numRandom = Random.Range(1, combatManager.unitOn_Enemy.Length);
				
				if(combatManager.unitOn_Enemy[numRandom])
					targetPosition = combatManager.transform_Enemy[numRandom];
				
				// While targetPosition is still null, drawing an inactive slot leaves
				// haveOwnTarget false and the draw repeats next frame.
				if(targetPosition != null)
					haveOwnTarget = true;
			}
			else
			{
				// A target whose slot goes inactive is dropped for a new draw only before the
				// attack starts.
				if(!combatManager.unitOn_Enemy[numRandom] && !inAttack)
					haveOwnTarget = false;

				if(!inAttack && targetPosition != null)
				{
					TurnToTarget();
					DetectAttackRange();
				}
				else
					AttackTarget();

				// Yaks also pitch toward the target every frame once they hold one, including
				// while attacking.
				if(isYak)
					Control_HeadToTarget(targetPosition.position, 0.9f);
			}
		}
		else
		{
			if(!haveOwnTarget)
			{
				// Mirrors the player branch against the player arrays, without the Yak pitch
				// correction.
				numRandom = Random.Range(1, combatManager.unitOn_Player.Length);
				
				if(combatManager.unitOn_Player[numRandom])
					targetPosition = combatManager.transform_Player[numRandom];
				
				if(targetPosition != null)
					haveOwnTarget = true;
			}
			else
			{
				if(!combatManager.unitOn_Player[numRandom] && !inAttack)
					haveOwnTarget = false;

				if(!inAttack && targetPosition != null)
				{
					TurnToTarget();
					DetectAttackRange();
				}
				else
					AttackTarget();
			}
		}
	}

	void DetectAttackRange ()
	{
		// Bombers commit at 250 units and Yaks at 2550.
		if(Vector3.Distance(m_transform.position, targetPosition.position) < range_Detect)
			inAttack = true;
	}

	void FlyToTarget ()
	{	
		// Lerping by deltaTime × moveVelocity toward a point 150 units ahead covers 150 ×
		// moveVelocity units per second: a bomber at 0.7 moves 105, a Yak at 0.9 moves 135.
		transform.position = Vector3.Lerp(transform.position,
		                                  transform.TransformPoint(Vector3.forward * 150), Time.deltaTime*moveVelocity);
	}

	void TurnToTarget ()
	{
		if(targetPosition != null)
		{
			// Fixed yaw of 20 degrees per second toward the nearer wing's side, with no dead band.
			if(Vector3.Distance(point_Left.position, targetPosition.position) > Vector3.Distance(point_Right.position, targetPosition.position))
				m_transform.Rotate(0, Time.deltaTime * 20, 0);
			if(Vector3.Distance(point_Left.position, targetPosition.position) < Vector3.Distance(point_Right.position, targetPosition.position))
				m_transform.Rotate(0, Time.deltaTime * -20, 0);
		}
	}

	void ReturnToBase ()
	{
		GeneralFlight(originPosition);
		
		if(isBomber)
			Control_WingToHorizontality(0.05f);
		
		m_transform.position = Vector3.Lerp(m_transform.position,m_transform.TransformPoint(Vector3.forward * 150), Time.deltaTime * moveVelocity);
		
		// The count is lowered when the return starts, not on arrival, and COT_Dismiss stops a
		// later land crash in OnTriggerEnter from lowering it again.
		if(!COT_Dismiss)
		{
			if(!isEnemy)
				missionPlayManager.total_Player --;
			else
				missionPlayManager.total_Enemy --;

			COT_Dismiss = true;
		}

		// Within 150 units of the return point, the object is scheduled for destruction one second
		// later.
		if(Vector3.Distance(m_transform.position, originPosition) < 150)
			Destroy(gameObject, 1.0f);
	}

	void OnTriggerEnter (Collider other) 
	{
		// Clearing isLive stops the collision from repeating for further colliders before the
		// delayed Destroy, and also stops Update and the screen marker.
		if(other.gameObject.CompareTag("Land") && isLive)
		{
			isLive = false;
			Instantiate(explosion, transform.position, transform.rotation);

			if(!COT_Dismiss)
			{
				if(!isEnemy)
					missionPlayManager.total_Player --;
				else
					missionPlayManager.total_Enemy --;
				
				COT_Dismiss = true;
			}

			Destroy(gameObject, 0.1f);
		}
	}

	void Update ()
	{
		if(isLive)
		{
			if(!dismiss)
			{
				// Land avoidance runs before targeting and movement, so its pitch affects this
				// frame's forward step.
				DetectLand();
				Operation();
				FlyToTarget();
			}
			else
				ReturnToBase();
		}
	}
}
