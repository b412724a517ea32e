/*
 * Flies one high-explosive artillery shell toward a scattered aim point and detonates it on
 * contact. Player shells aim at the mission manager's 4th company rally point. Enemy shells ask
 * the combat manager for a player target and take that unit's position once. OnTriggerEnter only
 * sets a flag, which FixedUpdate turns into a single explosion, damage zone and decal before
 * destroying the shell.
 */
using UnityEngine;

public class Ctrl_ArtilleryHE_TR : MonoBehaviour 
{
	public bool  isEnemy;
	public GameObject explosion;
	public GameObject deathZone;
	public GameObject explosionDecal;

	private int myTargetID;
	public AudioClip clip_Effect;
	private AudioSource  source_Effect;

	private MissionPlayManager_TR  missionPlay;
	private CombatManager_TR combat;

	private Vector3 pos_Origin;
	private Vector3 pos_Advanced;

	private Vector3 pos_Target;
	private Transform  m_transform;
	private bool haveTarget;
	private bool isExploded;
	private bool COT_Exploded;

	private float bombVelocity = 0.9f;

	void Awake ()
	{
		m_transform = transform;
		missionPlay = GameObject.Find("MissionPlayManager_TR").GetComponent<MissionPlayManager_TR>();
		combat = GameObject.Find("CombatManager_TR").GetComponent<CombatManager_TR>();
		// Uses the prefab's own AudioSource and plays clip_Effect once, louder for player shells.
		source_Effect = gameObject.GetComponent<AudioSource>();
		source_Effect.clip = clip_Effect;
		source_Effect.loop = false;

		if(!isEnemy)
			source_Effect.volume = 1.0f;
		else
			source_Effect.volume = 0.5f;

		source_Effect.Play();
		pos_Origin = m_transform.position;
		// Horizontal scatter of up to 100 units on X and Z, added to the target wherever the
		// target is used.
		pos_Advanced = new Vector3(Random.Range(-100f,100f),0,Random.Range(-100f,100f));
		
		if(!isEnemy)
			pos_Target = missionPlay.point_PlayerRally_4thCompany;
	}

	void FlyTo_Target (Vector3 targetPosition)
	{
		// Steering runs only beyond 800 units from launch and while farther than 350 units from
		// the aim point; otherwise the shell keeps its heading.
		if(Vector3.Distance(m_transform.position, pos_Origin) > 800f &&
		   Vector3.Distance(m_transform.position, pos_Target + pos_Advanced) > 350f)
		{
			// Pitches and yaws at 15 degrees per second toward whichever probe, 10 units up or
			// down and right or left, is nearer the aim point.
			if(Vector3.Distance(pos_Target + pos_Advanced, m_transform.TransformPoint(Vector3.up * 10)) > 
			   Vector3.Distance(pos_Target + pos_Advanced, m_transform.TransformPoint(Vector3.up * -10)))
				m_transform.Rotate(Time.deltaTime * 15, 0, 0);
			if(Vector3.Distance(pos_Target + pos_Advanced, m_transform.TransformPoint(Vector3.up * 10)) < 
			   Vector3.Distance(pos_Target + pos_Advanced, m_transform.TransformPoint(Vector3.up * -10)))
				m_transform.Rotate(Time.deltaTime * -15, 0, 0);
			
			if(Vector3.Distance(pos_Target + pos_Advanced, m_transform.TransformPoint(Vector3.right * 10)) > 
			   Vector3.Distance(pos_Target + pos_Advanced, m_transform.TransformPoint(Vector3.right * -10)))
				m_transform.Rotate(0, Time.deltaTime * -15, 0);
			if(Vector3.Distance(pos_Target + pos_Advanced, m_transform.TransformPoint(Vector3.right * 10)) < 
			   Vector3.Distance(pos_Target + pos_Advanced, m_transform.TransformPoint(Vector3.right * -10)))
				m_transform.Rotate(0, Time.deltaTime * 15, 0);
		}
		
		// Forward speed is 150 × 0.9 × 2 = 270 units per second.
		m_transform.position = Vector3.Lerp(m_transform.position, m_transform.TransformPoint(Vector3.forward * 150), Time.deltaTime*bombVelocity*2);
	}

	void OnTriggerEnter (Collider other) 
	{
		if(other.gameObject.CompareTag("Land"))
			isExploded = true;

		if(!isEnemy)
		{
			if(other.gameObject.CompareTag("Enemy"))
				isExploded = true;
		}
		else
		{
			if(other.gameObject.CompareTag("Player"))
				isExploded = true;
		}			
	}

	void FixedUpdate () 
	{
		if(!isEnemy)
			FlyTo_Target(pos_Target + pos_Advanced);
		else
		{
			// While the ID is 0, the lookup is repeated every physics step. The position is then
			// captured once, so the shell does not follow a moving unit.
			if(myTargetID == 0)
				myTargetID = combat.Find_MyArtilleryTarget_Enemy();
			
			else if(!haveTarget)
			{
				pos_Target = combat.transform_Player[myTargetID].position;
				haveTarget = true;
			}
			
			else
				FlyTo_Target(pos_Target + pos_Advanced);			
		}

		// COT_Exploded stops the shell, which keeps flying until destroyed, from spawning effects
		// again.
		if(isExploded && !COT_Exploded)
		{
			Instantiate(explosion, m_transform.position, m_transform.rotation);
			Instantiate(deathZone, m_transform.position, m_transform.rotation);
			Instantiate(explosionDecal, m_transform.position + new Vector3(0,0.8f,0), Quaternion.Euler(Vector3.up));
			Destroy(gameObject, 1.5f);
			COT_Exploded = true;
		}
	}
}
