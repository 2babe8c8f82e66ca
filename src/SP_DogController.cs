/*
 * Drives a player-controlled dog and its cosmetics. Start restores each saved cosmetic index from
 * ObscuredPrefs, either by spawning a Resources prefab on a bone slot or by swapping a texture on
 * the dog's material. Each frame, Update either moves the dog from joystick input or, once control
 * is taken away, applies jump lift, forward flight and the sleep or eat refills of DogStats. Jump,
 * dash, pose and interaction methods start timed states through named coroutines, sharing the
 * canControl, jumping and flying flags with Update.
 */
using UnityEngine;
using System.Collections;
using TouchControlsKit;
using CodeStage.AntiCheat.ObscuredTypes;

public class SP_DogController : MonoBehaviour {

	private ParticleSystem trailParticles;
	public Transform headSlot;
	public Transform spineSlot;
	public Transform collarSlot;

	private bool canControl;
	private bool jumping;
	private Vector3 moveDir;
	private CharacterController characterController;
	private Animator animator;

	private GameObject curHat;
	private GameObject curGlasses;
	private GameObject curTrail;
	private GameObject curWings;
	private GameObject curCollar;
	private bool flying;
	private bool sleeping;
	private bool eating;
	private bool dashing;

	private float moveSpeed;

	void  Start () {

		// The slot is looked up by a fixed bone path, so it replaces any Inspector value; it must
		// be set before WearCollar below reads its position.
		collarSlot = transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1");

		canControl = true;
		dashing = false;

		// controls
		characterController = GetComponent<CharacterController>();
		animator = GetComponent<Animator>();

		// dog customizations
		WearHat( ObscuredPrefs.GetInt("WearedHat") );
		WearGlasses( ObscuredPrefs.GetInt("WearedGlasses") );
		ApplyTrail( ObscuredPrefs.GetInt("AppliedTrail") );
		WearWings( ObscuredPrefs.GetInt("WearedWings") );	
		WearCloth( ObscuredPrefs.GetInt("WearedCloth") );
		WearSocks( ObscuredPrefs.GetInt("WearedSocks") );
		WearCollar( ObscuredPrefs.GetInt("WearedCollar") );
		// This runs after ApplyTrail, so the trail instance, now a child of the dog, is among the
		// children searched, and the result replaces what ApplyTrail stored.
		trailParticles = GetComponentInChildren<ParticleSystem>();

		// Base walking speed; Dash raises it to 6 and StopDashing sets it back to this value.
		moveSpeed = 3.7f;
	}

	void Update () {

		// USER CONTROLS
		if (canControl) {
			if (!jumping) {
				// moving
				float moveX =TCKInput.GetAxis("Joystick0", EAxisType.Horizontal);
				float moveZ =TCKInput.GetAxis("Joystick0", EAxisType.Vertical);
				// The stick's axes map straight to world X and Z; y stays 0 so LookRotation keeps
				// the dog level.
				moveDir = new Vector3(moveX, 0, moveZ);

				// movement conditions
				if (moveDir != Vector3.zero) {
					// rotation
					Quaternion rot = Quaternion.LookRotation(moveDir);
					// Eases toward the stick direction: at 60 fps the factor is about 0.27, so
					// each frame covers roughly a quarter of the remaining angle.
					transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 16.0f);
					// moving
					characterController.Move((moveDir.normalized * Time.deltaTime) * moveSpeed);

					// The flag is written only when it changes, not on every frame.
					if (!animator.GetBool("Moving")) {
						animator.SetBool("Moving", true);
					}

					// on
					if (trailParticles != null) {
						// EmissionModule is a struct handle, but setting enabled on it writes
						// through to the particle system.
						ParticleSystem.EmissionModule em = trailParticles.emission;
						if (!em.enabled) {
							em.enabled = true;
						}
					}
				} else {
					if (animator.GetBool("Moving")) {
						animator.SetBool("Moving", false);
					}
						
					// off
					if (trailParticles != null) {
						ParticleSystem.EmissionModule em = trailParticles.emission;
						if (em.enabled) {
							em.enabled = false;
						}
					}
				}
			}
		} else {
			// not at control
			if (animator.GetBool("Moving")) {
				animator.SetBool("Moving", false);
			}
			// velocities
			if (jumping) {
				// moveDir still holds the last stick direction, so the dog rises at 3.7 units/s
				// while drifting along that unscaled horizontal input.
				moveDir.y = 3.7f;
				characterController.Move(moveDir * Time.deltaTime);
			}
			if (flying) {
				// From StartJump until StopFlying, pushes the dog along its flattened facing
				// direction at 4 units/s.
				characterController.Move(new Vector3(transform.forward.x, 0.0f, transform.forward.z) * Time.deltaTime * 4);
			}
			if (sleeping) {
				// Endurance refills at 11 per second, e.g. from 45 it takes about 5 s. With no
				// clamp, it can end slightly above 100.
				if (DogStats.dogEndurance >= 100.0f) {
					canControl = true;
					animator.SetBool("Sleeping", false);
					sleeping = false;
				} else {
					DogStats.dogEndurance += 11.0f * Time.deltaTime;
				}
			}
			if (eating) {
				// Same pattern as sleeping, but hunger refills at 15 per second.
				if (DogStats.dogHunger >= 100.0f) {
					canControl = true;
					animator.SetBool("Eating", false);
					eating = false;
				} else {
					DogStats.dogHunger += 15.0f * Time.deltaTime;
				}
			}
		}

		// gravity
		characterController.SimpleMove(Vector3.down * Time.deltaTime * 9.81f);
	}

	/// <summary>
	/// Destroys any current hat, spawns ShopHat_&lt;n&gt; on headSlot and parents it so it follows
	/// the head animation. It then saves the index so Start restores it.
	/// </summary>
	private void   WearHat ( ObscuredInt hNum  ) {
		// destroy current
		if (curHat == null) {
			curHat = Instantiate(Resources.Load("Prefabs/Shop/Hats/ShopHat_"+hNum), headSlot.position, headSlot.rotation) as GameObject;
			curHat.transform.parent = headSlot;
		} else {
			Destroy(curHat.gameObject);
			curHat = Instantiate(Resources.Load("Prefabs/Shop/Hats/ShopHat_"+hNum), headSlot.position, headSlot.rotation) as GameObject;
			curHat.transform.parent = headSlot;
		}
		ObscuredPrefs.SetInt("WearedHat", hNum);
	}

	/// <summary>
	/// Shares headSlot with the hat, so both can be worn together.
	/// </summary>
	private void   WearGlasses ( ObscuredInt gNum  ) {
		if (curGlasses == null) {
			curGlasses = Instantiate(Resources.Load("Prefabs/Shop/Glasses/ShopGlasses_"+gNum), headSlot.position, headSlot.rotation) as GameObject;
			curGlasses.transform.parent = headSlot;
		} else {
			Destroy(curGlasses.gameObject);
			curGlasses = Instantiate(Resources.Load("Prefabs/Shop/Glasses/ShopGlasses_"+gNum), headSlot.position, headSlot.rotation) as GameObject;
			curGlasses.transform.parent = headSlot;
		}
		ObscuredPrefs.SetInt("WearedGlasses", gNum);
	}

	/// <summary>
	/// Reading .material gives this renderer its own material instance, so the texture change stays
	/// on this dog.
	/// </summary>
	private void   ApplySkin ( ObscuredInt fNum  ) {
		GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_"+fNum));
		ObscuredPrefs.SetInt("DogColour", fNum);
	}

	/// <summary>
	/// Spawns the trail 0.5 above the pivot. For index 0 the particle reference is left as it was.
	/// </summary>
	private void   ApplyTrail ( ObscuredInt tNum ) {
		if (curTrail == null) {
			curTrail = Instantiate(Resources.Load("Prefabs/Singleplayer/Trails/Trail_"+tNum), new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), transform.rotation) as GameObject;
			curTrail.transform.parent = transform;
			if (tNum != 0) {
				trailParticles = curTrail.GetComponent<ParticleSystem>();
			}
		}else {
			Destroy(curTrail.gameObject);
			curTrail = Instantiate(Resources.Load("Prefabs/Singleplayer/Trails/Trail_"+tNum), new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), transform.rotation) as GameObject;
			curTrail.transform.parent = transform;
			if (tNum != 0) {
				trailParticles = curTrail.GetComponent<ParticleSystem>();
			}
		}
		ObscuredPrefs.SetInt("AppliedTrail", tNum);
	}

	/// <summary>
	/// Wings attach to spineSlot in the same replace-and-save way.
	/// </summary>
	private void   WearWings ( ObscuredInt wNum ) {
		if (curWings == null) {
			curWings = Instantiate(Resources.Load("Prefabs/Shop/Wings/Wings_"+wNum), spineSlot.position, spineSlot.rotation) as GameObject;
			curWings.transform.parent = spineSlot;
		} else {
			Destroy(curWings.gameObject);
			curWings = Instantiate(Resources.Load("Prefabs/Shop/Wings/Wings_"+wNum), spineSlot.position, spineSlot.rotation) as GameObject;
			curWings.transform.parent = spineSlot;
		}
		ObscuredPrefs.SetInt("WearedWings", wNum);
	}

	private void   WearCloth ( ObscuredInt clNum  ) {
		// Cloth and socks set their own shader slots on the same material instance as ApplySkin.
		GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_ClothTex", Resources.Load<Texture>("Clothes/Cloth_"+clNum));
		ObscuredPrefs.SetInt("WearedCloth", clNum);
	}

	private void   WearSocks ( ObscuredInt sockNum  ) {
		GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_SocksTex", Resources.Load<Texture>("Socks/Socks_"+sockNum));
		ObscuredPrefs.SetInt("WearedSocks", sockNum);
	}

	/// <summary>
	/// Depends on collarSlot, which Start has already set.
	/// </summary>
	private void   WearCollar ( ObscuredInt cNum  ) {
		if (curCollar == null) {
			curCollar = Instantiate(Resources.Load("Prefabs/Shop/Collars/Collar_"+cNum), collarSlot.position, collarSlot.rotation) as GameObject;
			curCollar.transform.parent = collarSlot;
		} else {
			Destroy(curCollar.gameObject);
			curCollar = Instantiate(Resources.Load("Prefabs/Shop/Collars/Collar_"+cNum), collarSlot.position, collarSlot.rotation) as GameObject;
			curCollar.transform.parent = collarSlot;
		}
		ObscuredPrefs.SetInt("WearedCollar", cNum);
	}

	private void  DoAction () {
		// Checks everything within 0.5 units. Once a Kennel or Basin match clears canControl,
		// later matches in the loop are skipped.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 0.5f);
		foreach(var act in hitColliders) {
			Transform actTrans = act.transform;
			// kennel
			if (actTrans.tag == "Kennel") {
				if (canControl) {
					canControl = false;
					animator.SetBool("Sleeping", true);
					sleeping = true;
					// Snaps the dog to a fixed offset from the kennel at height 0 and copies its
					// rotation; Update then refills endurance until 100.
					transform.position = new Vector3(actTrans.position.x + 0.5f, 0.0f, actTrans.position.z - 0.3f);
					transform.rotation = actTrans.rotation;
				}

			} else if (actTrans.tag == "Basin") {
				if (canControl) {
					canControl = false;
					animator.SetBool("Eating", true);
					eating = true;
					// Faces the basin; Update then refills hunger and gives control back.
					transform.LookAt(actTrans.transform);
				}
			}
		}
	}	
		
	/// <summary>
	/// Does nothing while sleeping or eating, because Update returns control itself when those
	/// finish.
	/// </summary>
	private void StandUp () {
		if (!sleeping && !eating) {
			animator.SetBool("Moving", false);
			animator.SetBool("Jump", false);
			animator.SetBool("Sit", false);
			animator.SetBool("LieDown", false);
			animator.SetBool("Stand", true);
			canControl = true;
		}
	}

	/// <summary>
	/// Sitting takes away control until StandUp or Jump.
	/// </summary>
	private void SitDown () {
		if (!sleeping && !eating) {
			canControl = false;
			animator.SetBool("Moving", false);
			animator.SetBool("Jump", false);
			animator.SetBool("Stand", false);
			animator.SetBool("Sit", true);
			animator.SetBool("LieDown", false);
		}
	}

	private void LieDown () {
		if (!sleeping && !eating) {
			canControl = false;
			animator.SetBool("Moving", false);
			animator.SetBool("Jump", false);
			animator.SetBool("Stand", false);
			animator.SetBool("LieDown", true);
			animator.SetBool("Sit", false);
		}
	}

	/// <summary>
	/// Timeline: StartJump fires at 0.9 s, MidJump ends the lift at 1.2 s, StopFlying gives control
	/// back at 1.4 s, and StopJump clears the animation at 1.6 s. Stopping the named coroutines
	/// first lets a jump started before 1.6 s restart cleanly.
	/// </summary>
	private void Jump () {
		if (!sleeping && !eating && canControl) {
			canControl = false;
			flying = false;
			jumping = false;
			animator.SetBool("Moving", false);
			animator.SetBool("Jump", true);
			// flying
			StopCoroutine("StopJump");
			StopCoroutine("StartJump");
			StopCoroutine("MidJump");
			StopCoroutine("StopFlying");
			StartCoroutine("StartJump", 0.9f);
			StartCoroutine("StopFlying", 1.4f);
		}
	}

	IEnumerator StartJump (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		jumping = true;
		flying = true;
		StartCoroutine("MidJump", 0.3f);
	}

	IEnumerator MidJump (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		jumping = false;
		StartCoroutine("StopJump", 0.4f);
	}

	IEnumerator StopJump (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		animator.SetBool("Jump", false);
	}

	IEnumerator StopFlying (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		canControl = true;
		flying = false;
	}

	/// <summary>
	/// The dash lasts 3 s at speed 6, then there is a 2 s cooldown, so dashes can start at most
	/// once every 5 s.
	/// </summary>
	private void Dash () {
		if (canControl && !dashing && !jumping) {
			dashing = true;
			animator.SetBool("Dashing", true);
			moveSpeed = 6.0f;
			StartCoroutine("StopDashing", 3.0f);
		}
	}

	IEnumerator StopDashing (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		animator.SetBool("Dashing", false);
		moveSpeed = 3.7f;
		StartCoroutine("RestartDashing", 2.0f);
	}

	IEnumerator RestartDashing (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		dashing = false;
	}
}
