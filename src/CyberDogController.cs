/*
 * Wanders a dog across the map on a NavMesh agent until the player reaches it. Start sets a first
 * target, and half a second later FindPlayer looks up the object tagged Player and starts the
 * agent; until then LateUpdate does nothing. Each time the dog comes within 0.3 units of its
 * target, a new random point in one of seven areas is chosen. Coming within 1 unit of the player
 * calls CatchMe, which opens a GUI window, records the catch in PlayerPrefs and destroys the dog.
 */
using UnityEngine;
using System.Collections;

public class CyberDogController : MonoBehaviour
{
	/// <summary>
	/// Set only by AssignGUI, which CyberDogSpawner calls through SendMessage right after
	/// instantiating the dog; CatchMe relies on it being set.
	/// </summary>
	private MyHomeGUI mGUI;
	private Animator m_Animator;
	private UnityEngine.AI.NavMeshAgent m_Agent;

	public Vector3 targetPos;
	public GameObject player;

	void Start()
	{
		m_Animator = GetComponent<Animator>();
		m_Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		targetPos = new Vector3(0.0f, 0.1f, 30.0f);
		StartCoroutine("FindPlayer", 0.5f);
	}

	void LateUpdate()
	{
		if(player != null)
		{
			if(Vector3.Distance(transform.position, targetPos) < 0.3f)
			{
				// Integer Random.Range excludes the maximum, so 0 to 6 picks one of the seven
				// areas with equal odds.
				int random = Random.Range(0, 7);
				
				//**** Jump To North ****//
				if(random == 0)
				{
					targetPos = new Vector3(Random.Range(-64.0f, 64.0f), 0.1f, Random.Range(50.0f, 26.0f));
				}
				//**** Jump To South ****//
				else if(random == 1)
				{
					targetPos = new Vector3(Random.Range(-64.0f, 64.0f), 0.1f, Random.Range(-8.0f, -28.0f));
				}
				//**** Jump To West North ****//
				else if(random == 2)
				{
					targetPos = new Vector3(Random.Range(-35.0f, -15.0f), 0.1f, Random.Range(28.0f, -8.0f));
				}
				//**** Jump To East North ****//
				else if(random == 3)
				{
					targetPos = new Vector3(Random.Range(15.0f, 35.0f), 0.1f, Random.Range(28.0f, -8.0f));
				}
				//**** Jump To West ****//
				else if(random == 4)
				{
					targetPos = new Vector3(Random.Range(-49.0f, -39.0f), 0.1f, Random.Range(18.0f, -4.5f));
				}
				//**** Jump To Park ****//
				else if(random == 5)
				{
					targetPos = new Vector3(Random.Range(-12.0f, 11.0f), 0.1f, Random.Range(0.0f, -4.5f));
				}
				//**** Jump To East ****//
				else if(random == 6)
				{
					targetPos = new Vector3(Random.Range(52.0f, 61.5f), 0.1f, Random.Range(18.0f, -4.5f));
				}
				
				m_Agent.destination = targetPos;
			}
			
			if(Vector3.Distance(transform.position, player.transform.position) < 1.0f)
			{
				CatchMe();
			}
		}
	}
	
	//**** Cyber Dog Comes To You ****//
	void CatchMe()
	{
		mGUI.window[12].SetActive(true);
		// CyberDogSpawner reads this flag and the day to skip spawning for the rest of the day.
		PlayerPrefs.SetInt("IsCyberWasCaught", 1);
		PlayerPrefs.SetInt("LastDay", System.DateTime.Now.Day);
		Destroy(gameObject);
	}
	
	void AssignGUI(MyHomeGUI gui)
	{
		mGUI = gui;
	}
	
	IEnumerator FindPlayer(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		player = GameObject.FindGameObjectWithTag("Player");
			
		m_Animator.SetBool("Moving", true);
		m_Agent.destination = targetPos;
	}
}
