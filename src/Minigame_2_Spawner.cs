/*
 * Spawns the player's dog for minigame 2 from a prefab picked by the saved breed, applies the
 * saved fur and clothing textures, and hands the dog to the main camera. A coroutine then waits
 * briefly and attaches the saved glasses, hat, trail, wings and collar to bone slots looked up by
 * path, one item per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Minigame_2_Spawner : MonoBehaviour
{
    public GameObject myDog;

    void Start()
    {
        // Each resource path ends with a saved ObscuredPrefs integer, e.g. DogBreed 3 loads
        // Minigame_Dog_3; if no prefab has that index, Resources.Load gives null and Instantiate
        // throws.
        myDog = Instantiate(Resources.Load("Prefabs/Singleplayer/Minigame_2/Minigame_Dog_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DogBreed")), new Vector3(0f, 0f, .5f), Quaternion.identity) as GameObject;
        // Reading .material gives this renderer its own material copy, so these texture changes
        // affect only this dog.
        myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DogColour")));
        myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_ClothTex", Resources.Load<Texture>("Clothes/Cloth_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("WearedCloth")));
        myDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_SocksTex", Resources.Load<Texture>("Socks/Socks_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("WearedSocks")));

        myDog.AddComponent<Minigame_2_DogController>();
        myDog.tag = "Player";

        // Reaches any component on the main camera with an AssignPlayerDog method, such as
        // SP_CameraManager, which follows the dog from then on.
        Camera.main.SendMessage("AssignPlayerDog", myDog);

        StartCoroutine("FindDummyHead", .1f);
    }

    IEnumerator FindDummyHead(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Paths are relative to the dog's root; a renamed bone makes Find return null, and the
        // attachment that uses that slot fails below.
        Transform headSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/HeadSlot");
        Transform wingsSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");
        Transform collarSlot = myDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1");

        // Yielding a plain number waits one frame, so the five spawns land on successive frames.
        yield return 1;

        GameObject curGlasses = Instantiate(Resources.Load("Prefabs/Shop/Glasses/ShopGlasses_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("WearedGlasses")), headSlot.position, headSlot.rotation) as GameObject;
        curGlasses.transform.parent = headSlot;

        yield return 2;

        GameObject curHat = Instantiate(Resources.Load("Prefabs/Shop/Hats/ShopHat_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("WearedHat")), headSlot.position, headSlot.rotation) as GameObject;
        curHat.transform.parent = headSlot;

        yield return 3;

        // The trail hangs from the dog's root, half a unit above it, rather than from a bone.
        GameObject curTrail = Instantiate(Resources.Load("Prefabs/Singleplayer/Trails/Trail_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AppliedTrail")), new Vector3(myDog.transform.position.x, myDog.transform.position.y + .5f, myDog.transform.position.z), myDog.transform.rotation) as GameObject;
        curTrail.transform.parent = myDog.transform;

        yield return 4;

        GameObject curWings = Instantiate(Resources.Load("Prefabs/Shop/Wings/Wings_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("WearedWings")), wingsSlot.position, wingsSlot.rotation) as GameObject;
        curWings.transform.parent = wingsSlot;

        yield return 5;

        GameObject curCollar = Instantiate(Resources.Load("Prefabs/Shop/Collars/Collar_" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("WearedCollar")), collarSlot.position, collarSlot.rotation) as GameObject;
        curCollar.transform.parent = collarSlot;
    }

}
