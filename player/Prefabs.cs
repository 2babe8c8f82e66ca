// The prefabs the scripts load by path, each built with the parts the scripts look up; Instantiate names
// each copy after its prefab, so the builders' own root names do not matter.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Each prefab path maps to a builder. The dog builders all start from one bone tree and differ
/// only in the components they add on top.
/// </summary>
public static class Prefabs {
	/// <summary>
	/// The five breed indices all get identical builders. Only the path numbers differ.
	/// </summary>
	const int Breeds = 5;

	public static void RegisterAll() {
		for (int b = 0; b < Breeds; b++) {
			World.RegisterPrefab("Prefabs/Singleplayer/Dogs/SP_Dog_" + b, HomeDog);
			// Shop and menu dogs get only the bone tree and an Animator, with no controller or
			// collider.
			World.RegisterPrefab("Prefabs/Shop/DummyDog_" + b, () => Animated(Dog("headSlot")));
			World.RegisterPrefab("Prefabs/MainMenu/MainMenuDogNew_" + b, () => Animated(Dog("headSlot")));
			// Each breed gets a dog in each of the three mini-game folders, Minigame_0 to
			// Minigame_2.
			for (int m = 0; m < 3; m++) World.RegisterPrefab("Prefabs/Singleplayer/Minigame_" + m + "/Minigame_Dog_" + b, MinigameDog);
			World.RegisterPrefab("Prefabs/OnLine/Dogs/OnLine_Dog_" + b, TownDog);
			World.RegisterPrefab("Prefabs/OnLine/Arena/OnLine_Dog_" + b, ArenaDog);
		}
		// AddComponent returns the component, so .gameObject hands back the dog itself as the
		// prefab.
		World.RegisterPrefab("Prefabs/Singleplayer/Dogs/SP_Dog_Cyber", () => Wanderer().AddComponent<CyberDogController>().gameObject);
		World.RegisterPrefab("Prefabs/Singleplayer/Dogs/SP_NeighbourDog_0", () => Wanderer().AddComponent<NeighbourDogController>().gameObject);

		Items("Prefabs/Shop/Hats/ShopHat_", 6);
		Items("Prefabs/Shop/Glasses/ShopGlasses_", 6);
		Items("Prefabs/Shop/Collars/Collar_", 6);
		Items("Prefabs/Shop/Wings/Wings_", 4);
		Items("Prefabs/Shop/Kennels/Kennel_", 4);
		Items("Prefabs/Singleplayer/Kennels/Kennel_", 4);
		Items("Prefabs/Singleplayer/Food/Food_", 4);
		// Trail 0 is an empty object with no particles. Trails 1 to 3 carry a ParticleSystem,
		// whose emitting state Show reports.
		World.RegisterPrefab("Prefabs/Singleplayer/Trails/Trail_0", () => new GameObject("item"));
		for (int t = 1; t < 4; t++) World.RegisterPrefab("Prefabs/Singleplayer/Trails/Trail_" + t, () => {
			GameObject trail = new GameObject("trail");
			trail.AddComponent<ParticleSystem>();
			return trail;
		});
		World.RegisterPrefab("Prefabs/Singleplayer/Minigame_2/Obstacle", () => {
			GameObject obstacle = new GameObject("obstacle");
			obstacle.AddComponent<Minigame_2_Obstacle>();
			// A unit-size trigger box, so the obstacle registers overlaps without blocking
			// movement.
			BoxCollider box = obstacle.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = Vector3.one;
			return obstacle;
		});
	}

	static void Items(string prefix, int count) {
		// Builds "item" objects for paths prefix0 up to prefix(count-1). With count 6 that is
		// indices 0 to 5.
		for (int i = 0; i < count; i++) World.RegisterPrefab(prefix + i, () => new GameObject("item"));
	}

	// root -> "body" (skinned renderer) and the puppy bones down to the head slot and the spine slot
	static GameObject Dog(string headSlot) {
		// The head-slot name is a parameter. Home, shop, menu and wandering dogs use "headSlot",
		// while mini-game and online dogs use "HeadSlot".
		GameObject root = new GameObject("dog");
		Make.Obj("body", root.transform).AddComponent<SkinnedMeshRenderer>();
		Transform bone = root.transform;
		foreach (string part in new[] { "cu_puppy_spine", "cu_puppy_spine1", "cu_puppy_spine2", "cu_puppy_neck0", "cu_puppy_neck1", "cu_puppy_head", headSlot })
			bone = Make.Obj(part, bone).transform;
		// The spine slot hangs off the second spine bone, beside the rest of the chain rather than
		// at its end.
		Make.Obj("spineSlot", root.transform.Find("cu_puppy_spine/cu_puppy_spine1"));
		return root;
	}

	static GameObject Animated(GameObject dog) {
		dog.AddComponent<Animator>();
		return dog;
	}

	static GameObject HomeDog() {
		GameObject dog = Dog("headSlot");
		SP_DogController controller = dog.AddComponent<SP_DogController>();
		// These Find paths must spell the bone names exactly as Dog creates them. Otherwise the
		// slots come back null.
		controller.headSlot = dog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/headSlot");
		controller.spineSlot = dog.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");
		dog.AddComponent<CharacterController>();
		return Animated(dog);
	}

	static GameObject Wanderer() {
		GameObject dog = Animated(Dog("headSlot"));
		// A NavMeshAgent with speed 2 lets the cyber and neighbour dogs move on their own.
		dog.AddComponent<NavMeshAgent>().speed = 2f;
		return dog;
	}

	static GameObject MinigameDog() {
		GameObject dog = Animated(Dog("HeadSlot"));
		dog.AddComponent<CharacterController>();
		return dog;
	}

	static GameObject OnlineDog() {
		GameObject dog = Dog("HeadSlot");
		// The PhotonView observes the dog's transform and its Animator, so both are what it syncs.
		PhotonView view = dog.AddComponent<PhotonView>();
		Animator animator = dog.AddComponent<Animator>();
		view.ObservedComponents = new List<Component> { dog.transform, animator };
		dog.AddComponent<CharacterController>();
		dog.AddComponent<AudioSource>();
		// A TextMesh child named NameText is added for the name shown above each online dog.
		Make.Obj("NameText", dog.transform).AddComponent<TextMesh>();
		return dog;
	}

	static GameObject TownDog() {
		GameObject dog = OnlineDog();
		dog.AddComponent<OnLine_Dog_Init>();
		return dog;
	}

	static GameObject ArenaDog() {
		GameObject dog = OnlineDog();
		dog.AddComponent<Online_Arena_PlayerInit>();
		return dog;
	}
}
