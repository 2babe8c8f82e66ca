using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Spawns the player's dog in the home scene in its saved breed and fur colour; SP_DogController on
/// the prefab dresses it.
/// </summary>
public class SP_Spawner : MonoBehaviour {
	public MyHomeGUI myGUI;

	void Start(){
		GameObject dog = Instantiate(Resources.Load("Prefabs/Singleplayer/Dogs/SP_Dog_" + ObscuredPrefs.GetInt("DogBreed")), transform.position, Quaternion.identity) as GameObject;
		dog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + ObscuredPrefs.GetInt("DogColour")));
		dog.tag = "Player";

		myGUI.myDog = dog;
		Camera.main.SendMessage("AssignPlayerDog", dog);
	}
}
