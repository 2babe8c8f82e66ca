/*
 * Moves the locally owned online dog in town with the on-screen joystick, and runs timed jump and
 * dash sequences through chained coroutines. Update moves only the owner's instance, and canMove,
 * jumping and flying decide which movement branch runs each frame. Starting and stopping movement
 * also toggles the trail by sending TrailOn or TrailOff, which OnLine_Dog_Init on the same object
 * handles.
 */
using UnityEngine;
using System.Collections;
using TouchControlsKit;

[RequireComponent(typeof(CharacterController))]
public class OnLine_Dog_Controller_Town : Photon.MonoBehaviour {
	private OnLine_Dog_Init m_Dog;
	private CharacterController m_CharacterController;
	private Animator m_Animator;
	private PhotonView m_PhotonView;
	private Vector3 m_CurrentMovement;
	private float m_CurrentTurnSpeed;
	/// <summary>
	/// False while sitting, lying down or mid-jump, which hands control from joystick input to the
	/// jump branch.
	/// </summary>
	private bool canMove;
	private bool jumping;
	private bool flying;
	private bool dashing;
	/// <summary>
	/// Kept between frames, so a jump carries on in the last joystick direction.
	/// </summary>
	private Vector3 moveDir;
	/// <summary>
	/// 3.7 normally, 6 while dashing.
	/// </summary>
	private float moveSpeed;
	
	// Use this for initialization
	void Start () {
		canMove = true;
		dashing = false;
		moveSpeed = 3.7f;
		m_CharacterController = GetComponent<CharacterController>();
		m_Animator = GetComponent<Animator>();
		m_PhotonView = GetComponent<PhotonView>();
		m_Dog = GetComponent<OnLine_Dog_Init>();
	} // Start()...
	
	// Update is called once per frame
	void Update () {
		if(m_PhotonView.isMine) {
			MoveCharacter();
		}
	} // Update()...
	
	void MoveCharacter() {
		if(canMove) {
			if(!jumping) {
				float hor = TouchControlsKit.TCKInput.GetAxis("Joystick0",EAxisType.Horizontal);
				float ver = TouchControlsKit.TCKInput.GetAxis("Joystick0",EAxisType.Vertical);
				moveDir = new Vector3(hor, 0, ver);

				// A zero vector means the stick is centred, and LookRotation needs a non-zero
				// direction.
				if(moveDir != Vector3.zero) {
					Quaternion aLookRotation = Quaternion.LookRotation(moveDir);
					// Turns a fraction of the remaining angle each frame: at 60 fps, deltaTime*16
					// is about 0.27.
					transform.rotation = Quaternion.Slerp(transform.rotation,aLookRotation,Time.deltaTime * 16f);
					// Normalising gives full speed for any stick deflection: (0.3,0,0) and (1,0,1)
					// both move 3.7 units per second.
					m_CharacterController.Move(moveDir.normalized * Time.deltaTime * moveSpeed);
					if(!m_Animator.GetBool("Run")) {
						m_Animator.SetBool("Run",true);
					} // if not running...
					// Trail_0 clones are skipped because SetMyDog only looks up trailParticles for
					// non-zero trail numbers.
					if(m_Dog.trailObject.name != "Trail_0(Clone)") {
					if(!m_Dog.trailParticles.emission.enabled) {
						// SendMessage reaches TrailOn on OnLine_Dog_Init, which sends the change
						// to every client.
						SendMessage("TrailOn");
						Debug.Log("Enabling emission");
					} // if emission false...
					} // if not fire...
				} // if hor or ver != 0...
				else {
					if(m_Animator.GetBool("Run")) {
						m_Animator.SetBool("Run",false);
					} // if running..
					if(m_Dog.trailObject.name != "Trail_0(Clone)") {
					if(m_Dog.trailParticles.emission.enabled) {
						SendMessage("TrailOff");
						Debug.Log("Disabling emission");
					} // if emission enabled...
					} // if not fire...
				} // if hor and ver == 0...
			} // if not jumping...
		} // if canMove...
		else {
			if(m_Animator.GetBool("Run")) {
				m_Animator.SetBool("Run",false);
			}
			// With y forced to 3.7 and the last horizontal input kept, the dog rises while
			// drifting the way it was running.
			if(jumping) {
				moveDir.y = 3.7f;
				m_CharacterController.Move(moveDir*Time.deltaTime);
			}
			// Flying lasts 0.5 s longer than jumping and pushes the dog horizontally forward at 4
			// units per second.
			if(flying) {
				m_CharacterController.Move(new Vector3(transform.forward.x,0f,transform.forward.z)*Time.deltaTime*4f);
			}
		} // else...
		// Runs every frame in every state, so SimpleMove's gravity brings the dog down once the
		// upward jump moves stop.
		m_CharacterController.SimpleMove(Vector3.down*Time.deltaTime * 9.81f);
	} // MoveCharacter()...
	
	/// <summary>
	/// Times are counted from this call: at 0.9 s jumping and flying begin, at 1.2 s jumping ends,
	/// at 1.4 s movement returns, and at 1.6 s the Jump flag clears.
	/// </summary>
	private void DoJump() {
		if(canMove) {
			canMove = false;
			flying = false;
			jumping = false;
			m_Animator.SetBool("Run",false);
			m_Animator.SetBool("Jump",true);
			// Stopping the named stages first keeps a new jump from mixing with leftovers, since
			// StopJump can still be pending when movement returns at 1.4 s.
			StopCoroutine("StopJump");
			StopCoroutine("StartJump");
			StopCoroutine("MidJump");
			StopCoroutine("StopFlying");
			StartCoroutine("StartJump",0.9f);
			StartCoroutine("StopFlying",1.4f);
		} // can move...
	} // DoJump()...
	
	IEnumerator StartJump(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		jumping = true;
		flying = true;
		StartCoroutine("MidJump",0.3f);
	} // StartJump()...
	
	IEnumerator MidJump(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		jumping = false;
		StartCoroutine("StopJump",0.4f);
	} // MidJump()...
	
	IEnumerator StopJump(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		m_Animator.SetBool("Jump",false);
	} // StopJump()...
	
	IEnumerator StopFlying(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		canMove = true;
		flying = false;
	} // StopFlying()...
	
	/// <summary>
	/// Gives movement back after SitDown or LieDown cleared canMove.
	/// </summary>
	private void StandUp() {
		m_Animator.SetBool("Run",false);
		m_Animator.SetBool("Jump",false);
		m_Animator.SetBool("Sit",false);
		m_Animator.SetBool("LieDown",false);
		m_Animator.SetBool("Stand",true);
		canMove = true;
	} // StandUp()...
	
	private void SitDown() {
		canMove = false;
		m_Animator.SetBool("Run",false);
		m_Animator.SetBool("Jump",false);
		m_Animator.SetBool("Stand",false);
		m_Animator.SetBool("Sit",true);
		m_Animator.SetBool("LieDown",false);
	} // SitDown()...
	
	private void LieDown() {
		canMove = false;
		m_Animator.SetBool("Run",false);
		m_Animator.SetBool("Jump",false);
		m_Animator.SetBool("Stand",false);
		m_Animator.SetBool("LieDown",true);
		m_Animator.SetBool("Sit",false);
	} // LieDown()...
	
	/// <summary>
	/// Speed stays at 6 for 3 s, then dashing clears after another 2 s, so dashes start at least 5
	/// s apart.
	/// </summary>
	private void DoDash() {
		if(canMove) {
			if(!dashing) {
			if(!jumping) {
				dashing = true;
				m_Animator.SetBool("Dash",true);
				moveSpeed = 6f;
				StartCoroutine("StopDashing",3f);
			} // not jumping...
			} // not dashing...
		} // can move...
	} // DoDash()...
	
	IEnumerator StopDashing(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		m_Animator.SetBool("Dash",false);
		moveSpeed = 3.7f;
		StartCoroutine("RestartDashing",2f);
	} // StopDashing()...
	
	IEnumerator RestartDashing(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		dashing = false;
	} // RestartDashing()...
} // class...
