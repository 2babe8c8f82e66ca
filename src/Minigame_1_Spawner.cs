/*
 * Creates the player dog for this minigame from the saved breed, fur, cloth and socks indices,
 * turned 180 degrees about y. After 0.1 seconds it attaches the saved glasses, hat, wings and
 * collar to the dog's bones, one per frame. Minigame_1_Manager reads myDog to tilt it and to set
 * its Standing animation.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_1_Spawner : MonoBehaviour {
	/// <summary>
	/// Minigame_1_Manager reads this every frame while the game runs, so it must be set before
	/// StartGame.
	/// </summary>
	public GameObject myDog;

	void Start() {
		myDog = Instantiate(Resources.Load("Prefabs/Singleplayer/Minigame_1/Minigame_Dog_"+ObscuredPrefs.GetInt("DogBreed")), new Vector3(0f, 1f, 2.5f), Quaternion.Euler(0f, 180f, 0f)) as GameObject;
		myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_"+ObscuredPrefs.GetInt("DogColour")));
		myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_ClothTex", Resources.Load<Texture>("Clothes/Cloth_"+ObscuredPrefs.GetInt("WearedCloth")));
		myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_SocksTex", Resources.Load<Texture>("Socks/Socks_"+ObscuredPrefs.GetInt("WearedSocks")));
		myDog.tag = "Player";
		StartCoroutine("FindDummyHead", 0.1f);
	}

	/// <summary>
	/// Finds the head, spine and neck slots by bone path; a missing path leaves a null slot, and
	/// the matching Instantiate line throws on its position.
	/// </summary>
	IEnumerator FindDummyHead(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Transform headSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/HeadSlot");
		Transform wingsSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");
		Transform collarSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1");
		// Each numeric yield waits one frame, spreading the four accessory loads over four frames.
		yield return 1;
		GameObject curGlasses = Instantiate(Resources.Load("Prefabs/Shop/Glasses/ShopGlasses_"+ObscuredPrefs.GetInt("WearedGlasses")), headSlot.position, headSlot.rotation) as GameObject;
		curGlasses.transform.parent = headSlot;

		yield return 2;
		GameObject curHat = Instantiate(Resources.Load("Prefabs/Shop/Hats/ShopHat_"+ObscuredPrefs.GetInt("WearedHat")), headSlot.position, headSlot.rotation) as GameObject;
		curHat.transform.parent = headSlot;

		yield return 3;
		GameObject curWings = Instantiate(Resources.Load("Prefabs/Shop/Wings/Wings_"+ObscuredPrefs.GetInt("WearedWings")), wingsSlot.position, wingsSlot.rotation) as GameObject;
		curWings.transform.parent = wingsSlot;

		yield return 4;
		GameObject curCollar = Instantiate(Resources.Load("Prefabs/Shop/Collars/Collar_"+ObscuredPrefs.GetInt("WearedCollar")), collarSlot.position, collarSlot.rotation) as GameObject;
		curCollar.transform.parent = collarSlot;
	}
}
