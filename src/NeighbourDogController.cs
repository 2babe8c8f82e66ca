/*
 * Walks a neighbour dog between random points on a NavMesh. Start picks a first target, and half a
 * second later StartMoving turns on the Moving animation and sends the agent there. On arriving
 * within 0.3 units, LateUpdate draws a new target and sends it to the agent. Unlike
 * CyberDogController, it has no player lookup and no catch step.
 */
using UnityEngine;
using System.Collections;

public class NeighbourDogController : MonoBehaviour
{
	private Animator m_Animator;
	private UnityEngine.AI.NavMeshAgent m_Agent;

	public Vector3 targetPos;

	void Start()
	{
		m_Animator = GetComponent<Animator>();
		m_Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

		ChangeTargetPos();
		StartCoroutine("StartMoving", 0.5f);
	}

	void LateUpdate()
	{
		if(Vector3.Distance(transform.position, targetPos) < 0.3f)
		{
			ChangeTargetPos();
			m_Agent.destination = targetPos;
		}
	}
	
	void ChangeTargetPos()
	{
		// The integer range 0 to 6 selects one of seven areas with equal odds. Each area is a box
		// in X and Z, with height fixed at 0.1.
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
	}
	
	IEnumerator StartMoving(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		m_Animator.SetBool("Moving", true);
		m_Agent.destination = targetPos;
	}
}
