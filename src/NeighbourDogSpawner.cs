/*
 * Instantiates the neighbour dog prefab at this spawner's position and gives its skinned mesh a
 * random fur texture, dog_0 through dog_11, since the integer range excludes 12.
 */
using UnityEngine;

public class NeighbourDogSpawner : MonoBehaviour
{
	private GameObject neighbourDog;

	void Start()
	{
		SpawnNeighbourDog();
	}

	void SpawnNeighbourDog()
	{
		neighbourDog = Instantiate(Resources.Load("Prefabs/Singleplayer/Dogs/SP_NeighbourDog_0"), transform.position, Quaternion.identity) as GameObject;
		neighbourDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + Random.Range(0, 12)));
	}
}
