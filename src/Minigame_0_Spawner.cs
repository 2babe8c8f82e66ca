/*
 * Builds the dogs for this minigame. The player's dog comes from the breed, fur, cloth and socks
 * indices saved in ObscuredPrefs, and four opponents get a random breed and fur. The player dog is
 * then passed to the main camera by message. A delayed coroutine finds bones under the player dog
 * and attaches the saved glasses, hat, trail, wings and collar as child objects. That coroutine
 * reads myDog, so Start must create it before the coroutine resumes.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_0_Spawner : MonoBehaviour {
	/// <summary>
	/// Created in Start and read again by FindDummyHead after its delay.
	/// </summary>
	public GameObject myDog;
	/// <summary>
	/// Start replaces any serialized value with a new array of length 4, and indices 0 to 3 stand
	/// at x = -4, -2, 2 and 4.
	/// </summary>
	public GameObject[] opponentsDog;

	void Start() {
		opponentsDog = new GameObject[4];
		// The prefab path ends with the saved breed index, so a breed of 2 loads Minigame_Dog_2;
		// the player stands at x = 0, between the opponents.
		myDog = Instantiate(Resources.Load("Prefabs/Singleplayer/Minigame_0/Minigame_Dog_"+ObscuredPrefs.GetInt("DogBreed")), new Vector3(0f, 0f, 2f), Quaternion.identity) as GameObject;
		// Reading .material gives this renderer its own material instance, so the fur, cloth and
		// socks textures set here stay on the player dog.
		myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_"+ObscuredPrefs.GetInt("DogColour")));
		myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_ClothTex", Resources.Load<Texture>("Clothes/Cloth_"+ObscuredPrefs.GetInt("WearedCloth")));
		myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_SocksTex", Resources.Load<Texture>("Socks/Socks_"+ObscuredPrefs.GetInt("WearedSocks")));
		myDog.AddComponent<Minigame_0_DogController>();
		myDog.tag = "Player";

		// The integer Random.Range excludes its maximum, so opponents draw breeds 0 to 4 and fur 0
		// to 7; they get fur only, with no clothes or socks.
		opponentsDog[0] = Instantiate(Resources.Load("Prefabs/Singleplayer/Minigame_0/Minigame_Dog_"+Random.Range(0, 5)), new Vector3(-4f, 0f, 2f), Quaternion.identity) as GameObject;
		opponentsDog[0].GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_"+Random.Range(0, 8)));
		opponentsDog[0].AddComponent<Minigame_0_DogController_AI>();
		opponentsDog[0].tag = "OpponentAI";
		opponentsDog[1] = Instantiate(Resources.Load("Prefabs/Singleplayer/Minigame_0/Minigame_Dog_"+Random.Range(0, 5)), new Vector3(-2f, 0f, 2f), Quaternion.identity) as GameObject;
		opponentsDog[1].GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_"+Random.Range(0, 8)));
		opponentsDog[1].AddComponent<Minigame_0_DogController_AI>();
		opponentsDog[1].tag = "OpponentAI";
		opponentsDog[2] = Instantiate(Resources.Load("Prefabs/Singleplayer/Minigame_0/Minigame_Dog_"+Random.Range(0, 5)), new Vector3(2f, 0f, 2f), Quaternion.identity) as GameObject;
		opponentsDog[2].GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_"+Random.Range(0, 8)));
		opponentsDog[2].AddComponent<Minigame_0_DogController_AI>();
		opponentsDog[2].tag = "OpponentAI";
		opponentsDog[3] = Instantiate(Resources.Load("Prefabs/Singleplayer/Minigame_0/Minigame_Dog_"+Random.Range(0, 5)), new Vector3(4f, 0f, 2f), Quaternion.identity) as GameObject;
		opponentsDog[3].GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_"+Random.Range(0, 8)));
		opponentsDog[3].AddComponent<Minigame_0_DogController_AI>();
		opponentsDog[3].tag = "OpponentAI";

		// SendMessage calls an AssignPlayerDog method on the main camera's scripts, passing the
		// player dog.
		Camera.main.SendMessage("AssignPlayerDog", myDog);
		// Accessories are attached 0.1 seconds of scaled game time later, not in this frame.
		StartCoroutine("FindDummyHead", 0.1f);
	}

	/// <summary>
	/// Waits waitTime, looks up three bone transforms by path, then creates one accessory per
	/// frame, each at its slot's pose and parented so it follows the animated bone. If a path is
	/// absent, Find returns null and reading that slot's position throws.
	/// </summary>
	IEnumerator FindDummyHead(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Transform headSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/HeadSlot");
		Transform wingsSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");
		Transform collarSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1");
		// Yielding a plain number waits one frame, so each accessory is created on its own frame.
		yield return 1;
		// Glasses and hat both go on HeadSlot; the saved index picks the prefab, e.g.
		// WearedGlasses 3 loads ShopGlasses_3.
		GameObject curGlasses = Instantiate(Resources.Load("Prefabs/Shop/Glasses/ShopGlasses_"+ObscuredPrefs.GetInt("WearedGlasses")), headSlot.position, headSlot.rotation) as GameObject;
		curGlasses.transform.parent = headSlot;

		yield return 2;
		GameObject curHat = Instantiate(Resources.Load("Prefabs/Shop/Hats/ShopHat_"+ObscuredPrefs.GetInt("WearedHat")), headSlot.position, headSlot.rotation) as GameObject;
		curHat.transform.parent = headSlot;

		yield return 3;
		// The trail sits 0.5 units above the dog's root and is parented to the root, not to a
		// bone.
		GameObject curTrail = Instantiate(Resources.Load("Prefabs/Singleplayer/Trails/Trail_"+ObscuredPrefs.GetInt("AppliedTrail")), new Vector3(myDog.transform.position.x, myDog.transform.position.y+0.5f, myDog.transform.position.z), myDog.transform.rotation) as GameObject;
		curTrail.transform.parent = myDog.transform;

		yield return 4;
		// Wings hang from spineSlot, while the collar below is parented to the neck1 bone itself.
		GameObject curWings = Instantiate(Resources.Load("Prefabs/Shop/Wings/Wings_"+ObscuredPrefs.GetInt("WearedWings")), wingsSlot.position, wingsSlot.rotation) as GameObject;
		curWings.transform.parent = wingsSlot;

		yield return 5;
		GameObject curCollar = Instantiate(Resources.Load("Prefabs/Shop/Collars/Collar_"+ObscuredPrefs.GetInt("WearedCollar")), collarSlot.position, collarSlot.rotation) as GameObject;
		curCollar.transform.parent = collarSlot;
	}
}
