/*
 * Moves the player dog forward at a rising speed and slides it between three lanes at x = -2, 0
 * and 2 on taps in the left or right half of the screen. It acts only between the Ready and Stop
 * messages; IncreaseSpeed and Jump also arrive by SendMessage.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_2_DogController : MonoBehaviour {
	private ObscuredBool isReady;
	private Animator sp_animator;
	private CharacterController sp_characterController;

	private bool canJump;
	private float posX;
	private float dogSpeed;
	private float animSpeed;

	private Rect[] touchZone;

	void Start() {
		touchZone = new Rect[2];
		touchZone[0] = new Rect(0f, 0f, Screen.width/2f, Screen.height);
		touchZone[1] = new Rect(Screen.width/2f, 0f, Screen.width/2f, Screen.height);
		sp_animator = GetComponent<Animator>();
		sp_characterController = GetComponent<CharacterController>();
		isReady = false;
		dogSpeed = 3.7f;
		animSpeed = 1f;
	}

	void Update() {
		if(isReady) {
			sp_characterController.Move(Vector3.forward * dogSpeed * Time.deltaTime);

			// PLAYER 1 SWIPE
			if(Input.touchCount > 0) {
				if(Input.GetTouch(0).phase == TouchPhase.Began) {
					if(touchZone[0].Contains(Input.GetTouch(0).position)) {
						// This guard keeps x within -2 to 2: from 0 a left tap gives -2, a second
						// left tap does nothing, and a right tap returns to 0.
						if(posX >= 0) {
							posX -= 2f;
						}
					}else if(touchZone[1].Contains(Input.GetTouch(0).position)) {
						if(posX <= 0) {
							posX += 2f;
						}
					}
				}
			}

			transform.position = Vector3.Lerp(transform.position, new Vector3(posX, 0f, transform.position.z), Time.deltaTime*6f);
		}
	}

	void Jump() {
		if(canJump) {
			sp_animator.SetBool("Jump", true);
			StartCoroutine("JumpThread", 1f);
			canJump = false;
		}
	}

	void Ready() {
		sp_animator.SetBool("RunJump", true);
		isReady = true;
		canJump = true;
	}

	void Stop() {
		sp_animator.SetBool("RunJump", false);
		isReady = false;
		canJump = false;
	}

	/// <summary>
	/// Each call adds 1 to the run speed and 0.15 to the animator speed, e.g. 3.7 becomes 4.7.
	/// </summary>
	void IncreaseSpeed() {
		dogSpeed += 1f;
		animSpeed += 0.15f;
		sp_animator.speed = animSpeed;
	}

	IEnumerator JumpThread(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		sp_animator.SetBool("Jump", false);
		canJump = true;
	}
}
