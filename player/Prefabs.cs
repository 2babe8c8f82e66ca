// The prefabs the scripts load by path, each built with the parts the scripts look up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public static class Prefabs {
	const int Breeds = 5;

	public static void RegisterAll() {
		for (int b = 0; b < Breeds; b++) {
			Register("Prefabs/Singleplayer/Dogs/SP_Dog_" + b, HomeDog);
			Register("Prefabs/Shop/DummyDog_" + b, name => Animated(Dog(name, "headSlot")));
			Register("Prefabs/MainMenu/MainMenuDogNew_" + b, name => Animated(Dog(name, "headSlot")));
			for (int m = 0; m < 3; m++) Register("Prefabs/Singleplayer/Minigame_" + m + "/Minigame_Dog_" + b, MinigameDog);
			Register("Prefabs/OnLine/Dogs/OnLine_Dog_" + b, TownDog);
			Register("Prefabs/OnLine/Arena/OnLine_Dog_" + b, ArenaDog);
		}
		Register("Prefabs/Singleplayer/Dogs/SP_Dog_Cyber", name => Wanderer(name).AddComponent<CyberDogController>().gameObject);
		Register("Prefabs/Singleplayer/Dogs/SP_NeighbourDog_0", name => Wanderer(name).AddComponent<NeighbourDogController>().gameObject);

		Items("Prefabs/Shop/Hats/ShopHat_", 6);
		Items("Prefabs/Shop/Glasses/ShopGlasses_", 6);
		Items("Prefabs/Shop/Collars/Collar_", 6);
		Items("Prefabs/Shop/Wings/Wings_", 4);
		Items("Prefabs/Shop/Kennels/Kennel_", 4);
		Items("Prefabs/Singleplayer/Kennels/Kennel_", 4);
		Items("Prefabs/Singleplayer/Food/Food_", 4);
		Register("Prefabs/Singleplayer/Trails/Trail_0", name => new GameObject(name));
		for (int t = 1; t < 4; t++) Register("Prefabs/Singleplayer/Trails/Trail_" + t, name => {
			GameObject trail = new GameObject(name);
			trail.AddComponent<ParticleSystem>();
			return trail;
		});
		Register("Prefabs/Singleplayer/Minigame_2/Obstacle", name => {
			GameObject obstacle = new GameObject(name);
			obstacle.AddComponent<Minigame_2_Obstacle>();
			BoxCollider box = obstacle.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = Vector3.one;
			return obstacle;
		});
	}

	static void Register(string path, System.Func<string, GameObject> build) {
		string name = path.Substring(path.LastIndexOf('/') + 1);
		World.RegisterPrefab(path, () => build(name));
	}

	static void Items(string prefix, int count) {
		for (int i = 0; i < count; i++) Register(prefix + i, name => new GameObject(name));
	}

	// root -> "body" (skinned renderer) and the puppy bones down to the head slot and the spine slot
	static GameObject Dog(string name, string headSlot) {
		GameObject root = new GameObject(name);
		Make.Obj("body", root.transform).AddComponent<SkinnedMeshRenderer>();
		Transform bone = root.transform;
		foreach (string part in new[] { "cu_puppy_spine", "cu_puppy_spine1", "cu_puppy_spine2", "cu_puppy_neck0", "cu_puppy_neck1", "cu_puppy_head", headSlot })
			bone = Make.Obj(part, bone).transform;
		Make.Obj("spineSlot", root.transform.Find("cu_puppy_spine/cu_puppy_spine1"));
		return root;
	}

	static GameObject Animated(GameObject dog) {
		dog.AddComponent<Animator>();
		return dog;
	}

	static GameObject HomeDog(string name) {
		GameObject dog = Dog(name, "headSlot");
		SP_DogController controller = dog.AddComponent<SP_DogController>();
		controller.headSlot = dog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/headSlot");
		controller.spineSlot = dog.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");
		dog.AddComponent<CharacterController>();
		return Animated(dog);
	}

	static GameObject Wanderer(string name) {
		GameObject dog = Animated(Dog(name, "headSlot"));
		dog.AddComponent<NavMeshAgent>().speed = 2f;
		return dog;
	}

	static GameObject MinigameDog(string name) {
		GameObject dog = Animated(Dog(name, "HeadSlot"));
		dog.AddComponent<CharacterController>();
		return dog;
	}

	static GameObject OnlineDog(string name) {
		GameObject dog = Dog(name, "HeadSlot");
		PhotonView view = dog.AddComponent<PhotonView>();
		Animator animator = dog.AddComponent<Animator>();
		view.ObservedComponents = new List<Component> { dog.transform, animator };
		dog.AddComponent<CharacterController>();
		dog.AddComponent<AudioSource>();
		Make.Obj("NameText", dog.transform).AddComponent<TextMesh>();
		return dog;
	}

	static GameObject TownDog(string name) {
		GameObject dog = OnlineDog(name);
		dog.AddComponent<OnLine_Dog_Init>();
		return dog;
	}

	static GameObject ArenaDog(string name) {
		GameObject dog = OnlineDog(name);
		dog.AddComponent<Online_Arena_PlayerInit>();
		return dog;
	}
}
