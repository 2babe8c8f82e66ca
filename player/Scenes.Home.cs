// The home scene (02_MyHome) as the editor would have saved it.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void MyHome() {
		// The camera gets the home camera manager on top of the standard parts.
		Make.MainCamera(new Vector3(0f, 8f, -4.5f)).AddComponent<SP_CameraManager>();

		GameObject canvas = Make.Canvas();
		// The GUI object carries both the home GUI and the shop manager, and is tagged "GUI".
		GameObject guiObj = Make.Obj("GUI", canvas.transform, "GUI");
		MyHomeGUI gui = guiObj.AddComponent<MyHomeGUI>();
		SP_ShopManager shop = guiObj.AddComponent<SP_ShopManager>();
		Transform root = guiObj.transform;

		// 0 home view, 1 menu, 2 mini-game list, 3 loading, 4 shop (5 main page, 6 hats, 7 glasses,
		// 8 kennels, 11 food, 17 wings, 18 clothes, 19 socks, 20 collars), 9 banner, 10 barber (14 main
		// page, 15 skins, 16 trails), 12 cyber-dog reward, 13 online-town question.
		GameObject[] w = new GameObject[21];
		// Top-level windows hang under GUI. The shop's pages hang under window 4 and the barber's
		// under window 10. Windows 5 and 14 are active but show only while their parent window is
		// open.
		Window(w, 0, root, true);
		Window(w, 1, root, false);
		Window(w, 2, root, false);
		Window(w, 3, root, false);
		GameObject shopWindow = Window(w, 4, root, false);
		GameObject barber = Window(w, 10, root, false);
		Window(w, 9, root, true);
		Window(w, 12, root, false);
		Window(w, 13, root, false);
		Window(w, 5, shopWindow.transform, true);
		foreach (int i in new[] { 6, 7, 8, 11, 17, 18, 19, 20 }) Window(w, i, shopWindow.transform, false);
		Window(w, 14, barber.transform, true);
		Window(w, 15, barber.transform, false);
		Window(w, 16, barber.transform, false);
		gui.window = w;

		// Even buttons buy an item that is not owned yet, odd ones wear or apply an owned one.
		GameObject[] b = new GameObject[20];
		// Maps each button to the shop or barber page it sits on, two buttons per page. For
		// example, buttons 6 and 7 sit on window 15, the skins page.
		int[] buttonWindow = { 6, 6, 7, 7, 8, 8, 15, 15, 11, 11, 16, 16, 17, 17, 18, 18, 19, 19, 20, 20 };
		// Odd buttons start active and even ones start inactive.
		for (int i = 0; i < b.Length; i++) b[i] = Make.Obj("button " + i, w[buttonWindow[i]].transform, null, i % 2 == 1);
		gui.button = b;

		// All 67 labels start under GUI, and Put then moves the listed ones. Label 9 is the only
		// one never moved, so it stays visible on every window. Labels put under a button hide
		// along with it.
		Text[] l = Make.Labels("label", 67, root);
		Put(l, w[0], 14, 15, 16, 17, 18, 23, 24, 25, 26, 27);
		Put(l, w[1], 19, 20, 21, 22, 28, 29);
		Put(l, w[3], 0);
		Put(l, w[4], 5, 6);
		Put(l, w[5], 1, 7, 8, 40, 46, 53, 61, 62, 63);
		Put(l, w[6], 2, 30);
		Put(l, w[7], 10, 31);
		Put(l, w[8], 12, 41);
		Put(l, w[10], 33);
		Put(l, w[11], 42);
		Put(l, w[13], 36, 37, 38, 39, 44, 45);
		Put(l, w[14], 47, 50);
		Put(l, w[15], 34);
		Put(l, w[16], 48);
		Put(l, w[17], 51, 54);
		Put(l, w[18], 55, 64);
		Put(l, w[19], 57, 65);
		Put(l, w[20], 59, 66);
		Put(l, b[0], 3);
		Put(l, b[1], 4);
		Put(l, b[2], 11);
		Put(l, b[5], 13);
		Put(l, b[6], 35);
		Put(l, b[7], 32);
		Put(l, b[9], 43);
		Put(l, b[11], 49);
		Put(l, b[13], 52);
		Put(l, b[14], 56);
		Put(l, b[16], 58);
		Put(l, b[18], 60);
		gui.label = l;

		// Four bars in the home view. Show lists them by their fill, since their names contain
		// "bar".
		gui.dogBar = Make.Images("dogBar", 4, w[0].transform);

		// The array lengths follow the item counts. Hats, glasses, clothes, socks and collars have
		// 6, while kennels, food, trails and wings have 4. Skins have 12, as many as the dog_0 to
		// dog_11 fur textures.
		shop.hatPrice = Prices(6); shop.boughtHat = Bought(6);
		shop.glassesPrice = Prices(6); shop.boughtGlasses = Bought(6);
		shop.kennelPrice = Prices(4); shop.boughtKennel = Bought(4);
		shop.skinPrice = Prices(12); shop.boughtSkins = Bought(12);
		shop.foodPrice = Prices(4); shop.boughtFood = Bought(4);
		shop.trailPrice = Prices(4); shop.boughtTrail = Bought(4);
		shop.wingsPrice = Prices(4); shop.boughtWings = Bought(4);
		shop.clothesPrice = Prices(6); shop.boughtClothes = Bought(6);
		shop.socksPrice = Prices(6); shop.boughtSocks = Bought(6);
		shop.collarsPrice = Prices(6); shop.boughtCollars = Bought(6);
		// An empty anchor placed well away from the home area, at z -20.
		shop.dummySlot = Make.Obj("DummySlot", new Vector3(0f, 0f, -20f)).transform;

		Make.Obj("SP_Spawner", Vector3.zero).AddComponent<SP_Spawner>().myGUI = gui;

		// The kennel and the basin have solid, non-trigger boxes, and are tagged by name.
		GameObject kennel = Make.Obj("Kennel", new Vector3(3f, 0f, 0f), null, "Kennel");
		Box(kennel, Vector3.one, false);
		kennel.AddComponent<SP_KennelController>();

		GameObject basin = Make.Obj("Basin", new Vector3(-3f, 0f, 0f), null, "Basin");
		Box(basin, Vector3.one, false);
		basin.AddComponent<SP_BasinController>();

		GameObject portal = Make.Obj("OnLineTownPortal", new Vector3(0f, 0f, -6f));
		// The portal's box is a trigger, so walking into it is detected rather than blocked.
		Box(portal, new Vector3(2f, 2f, 1f), true);
		portal.AddComponent<OffLine_Town_OnLine_Entrance>().myGUI = gui;
		gui.portalTextMesh = Make.Obj("PortalText", portal.transform).AddComponent<TextMesh>();

		Make.Obj("CyberDogSpawner", new Vector3(0f, 0f, 12f)).AddComponent<CyberDogSpawner>().mGUI = gui;
		Make.Obj("NeighbourDogSpawner", new Vector3(6f, 0f, 6f)).AddComponent<NeighbourDogSpawner>();

		GameObject house = Make.Obj("House", new Vector3(0f, 0f, -15f));
		Shader standard = Shader.Find("Standard");
		// The house renderer gets three separate Standard materials, and HouseMaterials sits on a
		// child of the house.
		house.AddComponent<MeshRenderer>().materials = new[] { new Material(standard), new Material(standard), new Material(standard) };
		Make.Obj("HouseMaterials", house.transform).AddComponent<HouseMaterials>();

		// Turns at 45 units a second, in whatever units Headgear_Rotator applies.
		Make.Obj("HeadgearDisplay", new Vector3(-6f, 1f, 6f)).AddComponent<Headgear_Rotator>().rotationSpeed = 45f;
	}

	// Item 0 is free; the others cost 50, 100, 150, ... by index.
	static ObscuredInt[] Prices(int count) {
		ObscuredInt[] prices = new ObscuredInt[count];
		// Example: index 0 costs 0, index 3 costs 150, and index 5 costs 250.
		for (int i = 0; i < count; i++) prices[i] = i * 50;
		return prices;
	}

	// Item 0 is owned; SP_ShopManager loads the others from the prefs.
	static ObscuredInt[] Bought(int count) {
		ObscuredInt[] bought = new ObscuredInt[count];
		// All other entries keep the default zero value.
		bought[0] = 1;
		return bought;
	}
}
