/*
 * Drives the player's racing dog forward along world Z once Ready arrives. Each SpeedUp sets the
 * speed to 3.7, 2.7 or 1.7 by grade, Update lets it decay by 0.5 per second within 1 to 3.7, and
 * Stop halts movement.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_0_DogController : MonoBehaviour
{
	private ObscuredBool isReady;
	private Animator sp_animator;
	private CharacterController sp_characterController;
	private ObscuredFloat sp_speed;

	void Start()
	{
		sp_animator = GetComponent<Animator>();
		sp_characterController = GetComponent<CharacterController>();
		isReady = false;
	}
	
	void Update()
	{
		if(isReady)
		{
			// Example: starting from 3.7, the speed reaches the floor of 1 after 5.4 seconds
			// without a new SpeedUp.
			sp_speed -= Time.deltaTime * 0.5f;
			sp_speed = Mathf.Clamp(sp_speed, 1.0f, 3.7f);
		
			sp_characterController.Move(Vector3.forward * sp_speed * Time.deltaTime);
			sp_animator.SetFloat("DogSpeed", sp_speed);
		}
	}
	
	void SpeedUp(int success)
	{
		if(success == 0)
		{
			sp_speed = 3.7f;
		}
		else if(success == 1)
		{
			sp_speed = 2.7f;
		}
		else if(success == 2)
		{
			sp_speed = 1.7f;
		}
	}
	
	void Ready()
	{
		sp_animator.SetBool("Running", true);
		isReady = true;
		
		sp_speed = 3.7f;
	}
	
	void Stop()
	{
		sp_animator.SetBool("Running", false);
		isReady = false;
	}
}
