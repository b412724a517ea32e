/*
 * Moves a spawned projectile (bomb, rocket, tank shell or bullet) each physics step and spawns
 * explosion effects once it hits something. Awake applies a random start offset chosen by the kind
 * flags and destroys the object after 10 s if it never hits. OnTriggerEnter only sets isExploded.
 * FixedUpdate moves the projectile through FlyToTarget, then turns that flag into the one-time
 * effects and a destroy 1.5 s later.
 */
using UnityEngine;

public class Ctrl_Bomb_TR : MonoBehaviour
{
	public bool isEnemy;
	public bool isAircraftBomb;
	public bool isRocket;
	public bool isTankHE;
	public bool isYakBullet;
	public bool isStukaBomb;
	public bool isNotRandomPosition;
	public GameObject explosion;
	public GameObject deathZone;
	public GameObject explosionDecal;
	public AudioClip clip_Drop;
	private AudioSource source_Effect;
	private Transform m_transform;
	private bool isExploded;
	private bool COT_Exploded;
	/// <summary>
	/// Scales the Lerp fraction in FlyToTarget, so it sets speed.
	/// </summary>
	private float bombVelocity = 0.9f;

	private void Awake()
	{
		m_transform = transform;
		source_Effect = gameObject.GetComponent<AudioSource>();
		source_Effect.clip = clip_Drop;
		source_Effect.volume = 0.2f;
		if (!isNotRandomPosition)
		{
			// This offset stacks with the Stuka and aircraft offsets below.
			m_transform.position += new Vector3(Random.Range(-10f, 10f), 0f, Random.Range(-3f, 3f));
		}
		if (isTankHE)
		{
			m_transform.localEulerAngles += new Vector3(Random.Range(0.05f, 0.5f), 0f, 0f);
		}
		if (isRocket)
		{
			m_transform.localEulerAngles += new Vector3(Random.Range(-4f, 4f), Random.Range(-4f, 4f), Random.Range(-4f, 4f));
		}
		if (isStukaBomb)
		{
			m_transform.position += new Vector3(Random.Range(-50f, 50f), 0f, Random.Range(-3f, 3f));
		}
		if (isAircraftBomb)
		{
			m_transform.position += new Vector3(Random.Range(-90f, 90f), 0f, Random.Range(-90f, 90f));
		}
		Destroy(gameObject, 10f);
	}

	private void FlyToTarget()
	{
		if (isRocket || isTankHE)
		{
			if (!isAircraftBomb)
			{
				// The target stays 150 local units ahead, so each step covers a fixed share of
				// that distance. At a 0.02 s step, t = 0.02 × 0.9 × 2 = 0.036, which moves the
				// shell 5.4 units per step.
				m_transform.position = Vector3.Lerp(m_transform.position, m_transform.TransformPoint(Vector3.forward * 150f), Time.deltaTime * bombVelocity * 2f);
			}
		}
		// Normal bombs drop slowly and glide fast, while Stuka bombs swap those rates and fall
		// almost straight down.
		if (!isRocket && isAircraftBomb && !isTankHE)
		{
			if (!isStukaBomb)
			{
				m_transform.position = Vector3.Lerp(m_transform.position, m_transform.TransformPoint(Vector3.up * -150f), Time.deltaTime * 0.35f);
				m_transform.position = Vector3.Lerp(m_transform.position, m_transform.TransformPoint(Vector3.forward * 150f), Time.deltaTime * bombVelocity);
			}
			else
			{
				m_transform.position = Vector3.Lerp(m_transform.position, m_transform.TransformPoint(Vector3.forward * 150f), Time.deltaTime * bombVelocity * 0.35f);
				m_transform.position = Vector3.Lerp(m_transform.position, m_transform.TransformPoint(Vector3.up * -150f), Time.deltaTime * bombVelocity);
			}
		}
		// This check is independent, so its movement adds to any branch above.
		if (isYakBullet)
		{
			m_transform.position = Vector3.Lerp(m_transform.position, m_transform.TransformPoint(Vector3.forward * 150f), Time.deltaTime * bombVelocity * 5f);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Land"))
		{
			// Land sets off every kind, but only tank shells check the side tags.
			isExploded = true;
		}
		if (isTankHE)
		{
			if (!isEnemy)
			{
				if (other.gameObject.CompareTag("Enemy"))
				{
					isExploded = true;
				}
			}
			else if (other.gameObject.CompareTag("Player"))
			{
				isExploded = true;
			}
		}
	}

	private void FixedUpdate()
	{
		FlyToTarget();
		// The projectile keeps moving during the 1.5 s delay, so COT_Exploded keeps the effects to
		// one spawn.
		if (isExploded && !COT_Exploded)
		{
			Instantiate(explosion, m_transform.position, m_transform.rotation);
			Instantiate(deathZone, m_transform.position, m_transform.rotation);
			Instantiate(explosionDecal, m_transform.position + new Vector3(0f, 0.8f, 0f), Quaternion.Euler(Vector3.up));
			Destroy(gameObject, 1.5f);
			COT_Exploded = true;
		}
	}
}
