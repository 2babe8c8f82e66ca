/*
 * Runs a shop screen where the player previews cosmetic items on a dummy dog and buys them. Start
 * loads owned flags and money from ObscuredPrefs. Each Show_ method stores a selected index and
 * starts a Change coroutine; that coroutine picks the Buy or Owned button, swaps the preview
 * prefab or texture, and shows the price. Each Buy method then charges for the item, saves it, and
 * sends the choice to the player's dog, kennel or food object. Show_Dummy, FindPlayer, FindKennel
 * and FindFood must run first, because the previews and purchases use the objects and bone slots
 * those calls look up after a short delay.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class SP_ShopManager : MonoBehaviour 
{
	/// <summary>
	/// Taken from the same GameObject in Start. Its button and label arrays are addressed by fixed
	/// index. Each category uses a pair of buttons: the even one is shown for an item not yet
	/// owned, the next odd one for an owned item (hats 0/1, glasses 2/3, up to collars 18/19).
	/// Labels 5 and 33 show the money.
	/// </summary>
	private MyHomeGUI myGUI;
	
	/// <summary>
	/// The player-side targets of the Buy messages. When these are unassigned, the Find methods
	/// fill them in by tag after a 0.1 second wait.
	/// </summary>
	public GameObject playerFood;
	public GameObject playerKennel;
	public GameObject playerDog;
	/// <summary>
	/// The preview dog built by Show_Dummy. Hats, glasses, wings and collars are parented under its
	/// bones, so destroying it also removes them.
	/// </summary>
	public GameObject dummy;
	public GameObject kennel;
	public GameObject shopFood;
	public GameObject curGlasses;
	public GameObject curHat;
	public GameObject curWings;
	public GameObject shopTrail;
	public GameObject curCollar;
	
	public Transform dummySlot;
	
	/// <summary>
	/// Holds the saved DogColour whenever fur index 0 (the dog's own coat) is previewed or chosen.
	/// </summary>
	ObscuredInt newFur;
	/// <summary>
	/// The currently previewed index for each category. Index 0 is the default item, which a Buy
	/// method applies without charge.
	/// </summary>
	ObscuredInt foodNum;
	ObscuredInt kennelNum;
	ObscuredInt hatNum;
	ObscuredInt glassesNum;
	ObscuredInt furNum;
	ObscuredInt trailNum;
	ObscuredInt wingsNum;
	ObscuredInt clothNum;
	ObscuredInt socksNum;
	ObscuredInt collarNum;
	
	/// <summary>
	/// Bone slots on the dummy. They stay null until the finder coroutines run 0.1 seconds after
	/// the dummy is made, and the Change coroutines skip attaching items while they are null.
	/// </summary>
	Transform dummyHead;
	Transform dummySpine;
	Transform dummyCollarSlot;
	
	//Bought or not
	public ObscuredInt[] boughtHat;
	/// <summary>
	/// In these bought arrays, 1 means owned and 0 means not owned. Start fills indices from 1
	/// only, so slot 0 keeps its Inspector value. Each array must be at least as long as its
	/// matching price array, or Start reads past its end.
	/// </summary>
	public ObscuredInt[] boughtGlasses;
	public ObscuredInt[] boughtKennel;
	public ObscuredInt[] boughtSkins;
	public ObscuredInt[] boughtFood;
	public ObscuredInt[] boughtTrail;
	public ObscuredInt[] boughtWings;
	public ObscuredInt[] boughtClothes;
	public ObscuredInt[] boughtSocks;
	public ObscuredInt[] boughtCollars;
	
	//Items Prices
	public ObscuredInt[] hatPrice;
	/// <summary>
	/// The length of each price array sets how many items Start loads for that category. Entry 0 is
	/// the price shown when the default item is previewed.
	/// </summary>
	public ObscuredInt[] glassesPrice;
	public ObscuredInt[] kennelPrice;
	public ObscuredInt[] skinPrice;
	public ObscuredInt[] foodPrice;
	public ObscuredInt[] trailPrice;
	public ObscuredInt[] wingsPrice;
	public ObscuredInt[] clothesPrice;
	public ObscuredInt[] socksPrice;
	public ObscuredInt[] collarsPrice;
	
	/// <summary>
	/// Cached copy of the saved money. Each purchase lowers it and writes it back to "PlayerMoney"
	/// straight away.
	/// </summary>
	ObscuredInt playerMoney;
	
	void Start () 
	{
		myGUI = GetComponent<MyHomeGUI>();
		
		// The loops begin at 1 because item 0 is the default and is never saved. For hats, index 3
		// is read from the key "BoughtHat_3". The key prefixes must match the ones the Buy methods
		// write, for example "BoughtSkin_" for fur and "BoughtCloth_" for clothes.
		for( int i = 1; i < hatPrice.Length; i++ )
		{
			boughtHat[i] = ObscuredPrefs.GetInt("BoughtHat_" + i);
		}
		for( int i = 1; i < glassesPrice.Length; i++ )
		{
			boughtGlasses[i] = ObscuredPrefs.GetInt("BoughtGlasses_" + i);
		}
		for( int i = 1; i < kennelPrice.Length; i++ )
		{
			boughtKennel[i] = ObscuredPrefs.GetInt("BoughtKennel_" + i);
		}
		for( int i = 1; i < skinPrice.Length; i++ )
		{
			boughtSkins[i] = ObscuredPrefs.GetInt("BoughtSkin_" + i);
		}
		for( int i = 1; i < foodPrice.Length; i++ )
		{
			boughtFood[i] = ObscuredPrefs.GetInt("BoughtFood_" + i);
		}
		for( int i = 1; i < wingsPrice.Length; i++ )
		{
			boughtWings[i] = ObscuredPrefs.GetInt("BoughtWings_" + i);
		}
		for( int i = 1; i < trailPrice.Length; i++ )
		{
			boughtTrail[i] = ObscuredPrefs.GetInt("BoughtTrail_" + i);
		}
		for( int i = 1; i < clothesPrice.Length; i++ )
		{
			boughtClothes[i] = ObscuredPrefs.GetInt("BoughtCloth_" + i);
		}
		for( int i = 1; i < socksPrice.Length; i++ )
		{
			boughtSocks[i] = ObscuredPrefs.GetInt("BoughtSocks_" + i);
		}
		for( int i = 1; i < collarsPrice.Length; i++ )
		{
			boughtCollars[i] = ObscuredPrefs.GetInt("BoughtCollar_" + i);
		}
		playerMoney = ObscuredPrefs.GetInt("PlayerMoney");
		myGUI.label[5].text = playerMoney.ToString() + "$";
		myGUI.label[33].text = playerMoney.ToString() + "$";
	}
	
	/// <summary>
	/// Rereads money from storage and replaces the cached value, so a balance saved elsewhere shows
	/// on both money labels.
	/// </summary>
	void UpdateMoney ()
	{
		playerMoney = ObscuredPrefs.GetInt("PlayerMoney");
		myGUI.label[5].text = playerMoney.ToString() + "$";
		myGUI.label[33].text = playerMoney.ToString() + "$";
	}
	
	void Show_Dummy ()
	{		
		// The dummy is built only once per showing. Its prefab comes from the saved DogBreed and
		// its fur texture from the saved DogColour, so a dummy left over from earlier keeps its
		// old look.
		if( dummy == null )
		{
			dummy =  Instantiate( Resources.Load( "Prefabs/Shop/DummyDog_" + ObscuredPrefs.GetInt("DogBreed") ), dummySlot.position, dummySlot.rotation ) as GameObject;
			dummy.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + ObscuredPrefs.GetInt("DogColour")));
			// Coroutines are started by name here, so they can be stopped by name. The three slots
			// are looked up 0.1 seconds later, and a hat or wing preview asked for before then
			// gets no model.
			StartCoroutine( "FindDummyHead", 0.1f );
			StartCoroutine( "FindDummySpine", 0.1f );
			StartCoroutine( "FindDummyCollarSlot", 0.1f );
		}
		// Only hat and glasses go back to index 0 and to the Owned button state, matching the
		// default item. The other categories keep their last index.
		hatNum = 0;
		glassesNum = 0;
		myGUI.button[1].SetActive(true);	
		myGUI.button[0].SetActive(false);
		myGUI.button[3].SetActive(true);	
		myGUI.button[2].SetActive(false);
	}
	
	void FindKennel ()
	{			
		// Kennel browsing restarts at index 0. When a kennel preview already exists it is left as
		// it is, so it can show a different index from kennelNum until the next Show_Kennel.
		kennelNum = 0;
		myGUI.button[5].SetActive(true);	
		myGUI.button[4].SetActive(false);
		if( playerKennel == null )
		{
			 StartCoroutine( "FindKennelThread", 0.1f );
		}
		if( kennel == null )
		{
			kennel =  Instantiate( Resources.Load( "Prefabs/Shop/Kennels/Kennel_" + kennelNum ), dummySlot.position, dummySlot.rotation ) as GameObject;
		}
	}
	
	void FindFood ()
	{				
		foodNum = 0;
		myGUI.button[9].SetActive(true);	
		myGUI.button[8].SetActive(false);
		if( playerFood == null )
		{
			 StartCoroutine( "FindFoodThread", 0.1f );
		}
		if( shopFood == null )
		{
			// The food preview uses a fixed rotation of Euler(350, 180, 0) instead of the slot's
			// rotation. ChangeFood repeats the same rotation.
			shopFood =  Instantiate( Resources.Load( "Prefabs/Singleplayer/Food/Food_" + foodNum ), dummySlot.position, Quaternion.Euler( 350, 180, 0 ) ) as GameObject;
		}
	}
	
	void FindPlayer ()
	{			
		if( playerDog == null )
		{
			 StartCoroutine( "FindPlayerThread", 0.1f );
		}
	}
	
	void Show_Kennel (int k)
	{
		// The index goes into a field before the coroutine starts, and the coroutine reads it only
		// after yielding. If the method is called twice within a frame, both coroutines use the
		// later index.
		kennelNum = k;
		StartCoroutine( "ChangeKennel", 0f );
	}
	
	void Show_Hat (int h)
	{
		hatNum = h;
		StartCoroutine( "ChangeHat", 0f );
	}
	
	void Show_Glasses (int g)
	{
		glassesNum = g;
		StartCoroutine( "ChangeGlasses", 0f );
	}
	
	void Show_Fur (int f)
	{
		furNum = f;
		StartCoroutine( "ChangeFur", 0f );
	}
	
	void Show_Food (int fd)
	{
		foodNum = fd;
		StartCoroutine( "ChangeFood", 0f );
	}
	
	void Show_Trail (int t)
	{
		trailNum = t;
		StartCoroutine( "ChangeTrail", 0f );
	}
	
	void Show_Wings (int w)
	{
		wingsNum = w;
		StartCoroutine( "ChangeWings", 0f );
	}
	
	void Show_Cloth (int c)
	{
		clothNum = c;
		StartCoroutine( "ChangeCloth", 0f );
	}
	
	void Show_Socks (int s)
	{
		socksNum = s;
		StartCoroutine( "ChangeSocks", 0f );
	}
	
	void Show_Collar (int col)
	{
		collarNum = col;
		StartCoroutine( "ChangeCollar", 0f );
	}
	
	void Hide_Dummy ()
	{
		// Destroying the dummy also removes the hat, glasses, wings and collar parented under its
		// bones. Destroyed objects then compare equal to null, so the next Show_Dummy, FindKennel
		// or FindFood builds new previews.
		if( dummy != null )
		{
			Destroy( dummy.gameObject );
		}
		if( kennel != null )
		{
			Destroy( kennel.gameObject );
		}
		if( shopFood != null )
		{
			Destroy( shopFood.gameObject );
		}
		if( shopTrail != null )
		{
			Destroy( shopTrail.gameObject );
		}
	}
	
	/// <summary>
	/// BuyHat has three outcomes for a non-zero index: an unowned, affordable hat is paid for and
	/// equipped; an owned hat is just equipped; anything else only logs. For example, with 500
	/// money and a price of 200, money becomes 300, "BoughtHat_N" becomes 1, and both values are
	/// saved before WearHat is sent.
	/// </summary>
	void BuyHat ()
	{
		if( hatNum > 0 )
		{
			// The not-owned branch requires the flag to be exactly 0 and the owned branch exactly
			// 1. A stored value of any other number falls through to the "No Money" log.
			if( boughtHat[hatNum] == 0 && playerMoney >= hatPrice[hatNum] )
			{
				playerMoney -= hatPrice[hatNum];
				boughtHat[hatNum] = 1;
				ObscuredPrefs.SetInt("BoughtHat_" + hatNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				// playerDog must already have been found by FindPlayer. The message goes to every
				// script on that object with a WearHat method.
				playerDog.SendMessage("WearHat", hatNum);
				myGUI.button[1].SetActive(true);
				myGUI.button[0].SetActive(false);
				// Only money label 5 is refreshed here. Skin and trail purchases refresh label 33
				// instead.
				myGUI.label[5].text = playerMoney.ToString() + "$";
			}
			else if( boughtHat[hatNum] == 1 )
			{
				playerDog.SendMessage("WearHat", hatNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			// Index 0 equips the default hat without any charge or save.
			hatNum = 0;
			playerDog.SendMessage("WearHat", hatNum);
		}
	}
	
	void BuyGlasses ()
	{
		if( glassesNum > 0 )
		{
			if( boughtGlasses[glassesNum] == 0 && playerMoney >= glassesPrice[glassesNum] )
			{
				playerMoney -= glassesPrice[glassesNum];
				boughtGlasses[glassesNum] = 1;
				ObscuredPrefs.SetInt("BoughtGlasses_" + glassesNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				playerDog.SendMessage("WearGlasses", glassesNum);
				myGUI.button[3].SetActive(true);
				myGUI.button[2].SetActive(false);
				myGUI.label[5].text = playerMoney.ToString() + "$";
			}
			else if( boughtGlasses[glassesNum] == 1 )
			{
				playerDog.SendMessage("WearGlasses", glassesNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			glassesNum = 0;
			playerDog.SendMessage("WearGlasses", glassesNum);
		}
	}
	
	void BuyKennel ()
	{
		if( kennelNum > 0 )
		{
			if( boughtKennel[kennelNum] == 0 && playerMoney >= kennelPrice[kennelNum] )
			{
				playerMoney -= kennelPrice[kennelNum];
				boughtKennel[kennelNum] = 1;
				ObscuredPrefs.SetInt("BoughtKennel_" + kennelNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				// Kennel purchases go to the kennel object found by tag "Kennel", not to the dog.
				playerKennel.SendMessage("ApplyKennel", kennelNum);
				myGUI.button[5].SetActive(true);
				myGUI.button[4].SetActive(false);
				myGUI.label[5].text = playerMoney.ToString() + "$";
			}
			else if( boughtKennel[kennelNum] == 1 )
			{
				playerKennel.SendMessage("ApplyKennel", kennelNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			kennelNum = 0;
			playerKennel.SendMessage("ApplyKennel", kennelNum);
		}
	}
	
	void BuySkin ()
	{
		if( furNum > 0 )
		{
			if( boughtSkins[furNum] == 0 && playerMoney >= skinPrice[furNum] )
			{
				playerMoney -= skinPrice[furNum];
				boughtSkins[furNum] = 1;
				ObscuredPrefs.SetInt("BoughtSkin_" + furNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				playerDog.SendMessage("ApplySkin", furNum);
				myGUI.button[7].SetActive(true);
				myGUI.button[6].SetActive(false);
				myGUI.label[33].text = playerMoney.ToString() + "$";
			}
			else if( boughtSkins[furNum] == 1 )
			{
				playerDog.SendMessage("ApplySkin", furNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			// Unlike the other categories, index 0 does not send 0. It sends the coat colour saved
			// under DogColour, so the dog returns to its own fur.
			newFur = ObscuredPrefs.GetInt("DogColour");
			playerDog.SendMessage("ApplySkin", newFur);
		}
	}
	
	void BuyFood ()
	{
		if( foodNum > 0 )
		{
			if( boughtFood[foodNum] == 0 && playerMoney >= foodPrice[foodNum] )
			{
				playerMoney -= foodPrice[foodNum];
				boughtFood[foodNum] = 1;
				ObscuredPrefs.SetInt("BoughtFood_" + foodNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				// Food purchases go to the object tagged "Basin", which FindFood locates.
				playerFood.SendMessage("ApplyFood", foodNum);
				myGUI.button[9].SetActive(true);
				myGUI.button[8].SetActive(false);
				myGUI.label[5].text = playerMoney.ToString() + "$";
			}
			else if( boughtFood[foodNum] == 1 )
			{
				playerFood.SendMessage("ApplyFood", foodNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			foodNum = 0;
			playerFood.SendMessage("ApplyFood", foodNum);
		}
	}
	
	void BuyTrail ()
	{
		if( trailNum > 0 )
		{
			if( boughtTrail[trailNum] == 0 && playerMoney >= trailPrice[trailNum] )
			{
				playerMoney -= trailPrice[trailNum];
				boughtTrail[trailNum] = 1;
				ObscuredPrefs.SetInt("BoughtTrail_" + trailNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				playerDog.SendMessage("ApplyTrail", trailNum);
				myGUI.button[11].SetActive(true);
				myGUI.button[10].SetActive(false);
				myGUI.label[33].text = playerMoney.ToString() + "$";
			}
			else if( boughtTrail[trailNum] == 1 )
			{
				playerDog.SendMessage("ApplyTrail", trailNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			trailNum = 0;
			playerDog.SendMessage("ApplyTrail", trailNum);
		}
	}
	
	void BuyWings ()
	{
		if( wingsNum > 0 )
		{
			if( boughtWings[wingsNum] == 0 && playerMoney >= wingsPrice[wingsNum] )
			{
				playerMoney -= wingsPrice[wingsNum];
				boughtWings[wingsNum] = 1;
				ObscuredPrefs.SetInt("BoughtWings_" + wingsNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				playerDog.SendMessage("WearWings", wingsNum);
				myGUI.button[13].SetActive(true);
				myGUI.button[12].SetActive(false);
				myGUI.label[5].text = playerMoney.ToString() + "$";
			}
			else if( boughtWings[wingsNum] == 1 )
			{
				playerDog.SendMessage("WearWings", wingsNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			wingsNum = 0;
			playerDog.SendMessage("WearWings", wingsNum);
		}
	}
	
	void BuyCloth ()
	{
		if( clothNum > 0 )
		{
			if( boughtClothes[clothNum] == 0 && playerMoney >= clothesPrice[clothNum] )
			{
				playerMoney -= clothesPrice[clothNum];
				boughtClothes[clothNum] = 1;
				ObscuredPrefs.SetInt("BoughtCloth_" + clothNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				playerDog.SendMessage("WearCloth", clothNum);
				myGUI.button[15].SetActive(true);
				myGUI.button[14].SetActive(false);
				myGUI.label[5].text = playerMoney.ToString() + "$";
			}
			else if( boughtClothes[clothNum] == 1 )
			{
				playerDog.SendMessage("WearCloth", clothNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			clothNum = 0;
			playerDog.SendMessage("WearCloth", clothNum);
		}
	}
	
	void BuySocks ()
	{
		if( socksNum > 0 )
		{
			if( boughtSocks[socksNum] == 0 && playerMoney >= socksPrice[socksNum] )
			{
				playerMoney -= socksPrice[socksNum];
				boughtSocks[socksNum] = 1;
				ObscuredPrefs.SetInt("BoughtSocks_" + socksNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				playerDog.SendMessage("WearSocks", socksNum);
				myGUI.button[17].SetActive(true);
				myGUI.button[16].SetActive(false);
				myGUI.label[5].text = playerMoney.ToString() + "$";
			}
			else if( boughtSocks[socksNum] == 1 )
			{
				playerDog.SendMessage("WearSocks", socksNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			socksNum = 0;
			playerDog.SendMessage("WearSocks", socksNum);
		}
	}
	
	void BuyCollar ()
	{
		if( collarNum > 0 )
		{
			if( boughtCollars[collarNum] == 0 && playerMoney >= collarsPrice[collarNum] )
			{
				playerMoney -= collarsPrice[collarNum];
				boughtCollars[collarNum] = 1;
				ObscuredPrefs.SetInt("BoughtCollar_" + collarNum, 1);
				ObscuredPrefs.SetInt("PlayerMoney", playerMoney);
				playerDog.SendMessage("WearCollar", collarNum);
				myGUI.button[19].SetActive(true);
				myGUI.button[18].SetActive(false);
				myGUI.label[5].text = playerMoney.ToString() + "$";
			}
			else if( boughtCollars[collarNum] == 1 )
			{
				playerDog.SendMessage("WearCollar", collarNum);
			}
			else
			{
				Debug.Log("No Money");
			}
		}
		else
		{
			collarNum = 0;
			playerDog.SendMessage("WearCollar", collarNum);
		}
	}
	
	/// <summary>
	/// Each Change coroutine follows the same steps. It waits a frame, shows Buy or Owned for the
	/// selected index, waits another frame, replaces the preview, and writes the price label. An
	/// index at or beyond the array length throws before the preview changes.
	/// </summary>
	IEnumerator ChangeKennel ()
	{
		yield return 0;
		if( boughtKennel[kennelNum] == 0 )
		{
	    		myGUI.button[5].SetActive(false);	
			myGUI.button[4].SetActive(true);
		}
		else if( boughtKennel[kennelNum] == 1 )
		{
	    		myGUI.button[5].SetActive(true);	
			myGUI.button[4].SetActive(false);
		}
		yield return 1;
		if( kennel == null )
		{
	    		// kennelNum goes straight into the prefab path, so index 2 loads
	    		// "Prefabs/Shop/Kennels/Kennel_2". A prefab missing from Resources makes
	    		// Instantiate fail.
	    		kennel =  Instantiate( Resources.Load( "Prefabs/Shop/Kennels/Kennel_" + kennelNum ), dummySlot.position, dummySlot.rotation ) as GameObject;
		}
		else
		{
	    		Destroy( kennel.gameObject );
	    		// Destroy takes effect at the end of the frame, so the coroutine waits a frame
	    		// after it before placing the new kennel.
	    		yield return 2;
	    		kennel =  Instantiate( Resources.Load( "Prefabs/Shop/Kennels/Kennel_" + kennelNum ), dummySlot.position, dummySlot.rotation ) as GameObject;
		}
		myGUI.label[12].text = kennelPrice[kennelNum].ToString() + "$";
	}
	
	IEnumerator ChangeFood ()
	{
		yield return 0;
		if( boughtFood[foodNum] == 0 )
		{
	    		myGUI.button[9].SetActive(false);	
			myGUI.button[8].SetActive(true);
		}
		else if( boughtFood[foodNum] == 1 )
		{
	    		myGUI.button[9].SetActive(true);	
			myGUI.button[8].SetActive(false);
		}
		yield return 1;
		if( shopFood == null )
		{
	    		shopFood =  Instantiate( Resources.Load( "Prefabs/Singleplayer/Food/Food_" + foodNum ), dummySlot.position, Quaternion.Euler( 350, 180, 0 ) ) as GameObject;
		}
		else
		{
	    		Destroy( shopFood.gameObject );
	    		yield return 2;
	    		shopFood =  Instantiate( Resources.Load( "Prefabs/Singleplayer/Food/Food_" + foodNum ), dummySlot.position, Quaternion.Euler( 350, 180, 0 ) ) as GameObject;
		}
		myGUI.label[42].text = foodPrice[foodNum].ToString() + "$";
	}

	IEnumerator ChangeHat ()
	{
		yield return 0;
		// Because of the starting yield, this check sees the hatNum set by the most recent
		// Show_Hat call.
		if( boughtHat[hatNum] == 0 )
		{
	    		myGUI.button[1].SetActive(false);	
			myGUI.button[0].SetActive(true);
		}
		else if( boughtHat[hatNum] == 1 )
		{
	    		myGUI.button[1].SetActive(true);	
			myGUI.button[0].SetActive(false);
		}
		yield return 1;
		// With no head slot yet, no model is placed, but the price label below is still updated.
		if( curHat == null && dummyHead != null )
		{
	    		curHat =  Instantiate( Resources.Load( "Prefabs/Shop/Hats/ShopHat_" + hatNum ), dummyHead.position, dummyHead.rotation ) as GameObject;
	    		// Parenting to the head bone makes the hat move with the dummy's animation and be
	    		// destroyed with it.
	    		curHat.transform.parent = dummyHead;
		}
		else if( curHat != null && dummyHead != null )
		{
	    		Destroy( curHat.gameObject );
	    		yield return 2;
	    		curHat =  Instantiate( Resources.Load( "Prefabs/Shop/Hats/ShopHat_" + hatNum ), dummyHead.position, dummyHead.rotation ) as GameObject;
	    		curHat.transform.parent = dummyHead;
		}
		myGUI.label[2].text = hatPrice[hatNum].ToString() + "$";
	}
	
	IEnumerator ChangeGlasses ()
	{
		yield return 0;
		if( boughtGlasses[glassesNum] == 0 )
		{
	    		myGUI.button[3].SetActive(false);	
			myGUI.button[2].SetActive(true);
		}
		else if( boughtGlasses[glassesNum] == 1 )
		{
	    		myGUI.button[3].SetActive(true);	
			myGUI.button[2].SetActive(false);
		}
		yield return 1;
		if( curGlasses == null && dummyHead != null )
		{
	    		curGlasses =  Instantiate( Resources.Load( "Prefabs/Shop/Glasses/ShopGlasses_" + glassesNum ), dummyHead.position, dummyHead.rotation ) as GameObject;
	    		curGlasses.transform.parent = dummyHead;
		}
		else if( curGlasses != null && dummyHead != null )
		{
	    		Destroy( curGlasses.gameObject );
	    		yield return 2;
	    		curGlasses =  Instantiate( Resources.Load( "Prefabs/Shop/Glasses/ShopGlasses_" + glassesNum ), dummyHead.position, dummyHead.rotation ) as GameObject;
	    		curGlasses.transform.parent = dummyHead;
		}
		myGUI.label[10].text = glassesPrice[glassesNum].ToString() + "$";
	}
	
	IEnumerator ChangeFur ()
	{
		yield return 0;
		// Fur changes the dummy's main texture instead of spawning an object. If there is no
		// dummy, only the buttons and price change.
		if( boughtSkins[furNum] == 0 )
		{
	    		myGUI.button[7].SetActive(false);	
			myGUI.button[6].SetActive(true);
		}
		else if( boughtSkins[furNum] == 1 )
		{
	    		myGUI.button[7].SetActive(true);	
			myGUI.button[6].SetActive(false);
		}
		yield return 1;
		if( dummy != null )
		{
			if( furNum == 0 )
			{
	    			// Index 0 previews the dog's own saved coat colour instead of the
	    			// "DogFur/dog_0" texture.
	    			newFur = ObscuredPrefs.GetInt("DogColour");
	    			dummy.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + newFur));
			}
			else
			{
	    			dummy.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + furNum));
			}
			Debug.Log("Skin Changed");
		}
		myGUI.label[34].text = skinPrice[furNum].ToString() + "$";
	}
	
	IEnumerator ChangeTrail ()
	{
		yield return 0;
		if( boughtTrail[trailNum] == 0 )
		{
	    		myGUI.button[11].SetActive(false);	
			myGUI.button[10].SetActive(true);
		}
		else if( boughtTrail[trailNum] == 1 )
		{
	    		myGUI.button[11].SetActive(true);	
			myGUI.button[10].SetActive(false);
		}
		yield return 1;
		if( shopTrail == null )
		{
	    		shopTrail =  Instantiate( Resources.Load( "Prefabs/Singleplayer/Trails/Trail_" + trailNum ), dummySlot.position, Quaternion.identity ) as GameObject;
	    		// Trail prefabs are shrunk to a quarter of their size for the preview.
	    		shopTrail.transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);
		}
		else
		{
	    		Destroy( shopTrail.gameObject );
	    		yield return 2;
	    		shopTrail =  Instantiate( Resources.Load( "Prefabs/Singleplayer/Trails/Trail_" + trailNum ), dummySlot.position, Quaternion.identity ) as GameObject;
	    		shopTrail.transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);
		}
		myGUI.label[48].text = trailPrice[trailNum].ToString() + "$";
	}
	
	IEnumerator ChangeWings ()
	{
		yield return 0;
		if( boughtWings[wingsNum] == 0 )
		{
	    		myGUI.button[13].SetActive(false);	
			myGUI.button[12].SetActive(true);
		}
		else if( boughtWings[wingsNum] == 1 )
		{
	    		myGUI.button[13].SetActive(true);	
			myGUI.button[12].SetActive(false);
		}
		yield return 1;
		// Wings attach to the spine slot, and are skipped while FindDummySpine has not run yet.
		if( curWings == null && dummySpine != null )
		{
	    		curWings =  Instantiate( Resources.Load( "Prefabs/Shop/Wings/Wings_" + wingsNum ), dummySpine.position, dummySpine.rotation ) as GameObject;
	    		curWings.transform.parent = dummySpine;
		}
		else if( curWings != null && dummySpine != null )
		{
	    		Destroy( curWings.gameObject );
	    		yield return 2;
	    		curWings =  Instantiate( Resources.Load( "Prefabs/Shop/Wings/Wings_" + wingsNum ), dummySpine.position, dummySpine.rotation ) as GameObject;
	    		curWings.transform.parent = dummySpine;
		}
		myGUI.label[51].text = wingsPrice[wingsNum].ToString() + "$";
	}
	
	IEnumerator ChangeCloth ()
	{
		yield return 0;
		if( boughtClothes[clothNum] == 0 )
		{
	    		myGUI.button[15].SetActive(false);	
			myGUI.button[14].SetActive(true);
		}
		else if( boughtClothes[clothNum] == 1 )
		{
	    		myGUI.button[15].SetActive(true);	
			myGUI.button[14].SetActive(false);
		}
		yield return 1;
		if( dummy != null )
		{
	    		// Clothes are a second texture property on the dummy's material, not a separate
	    		// object, so the fur texture set on the same material stays in place.
	    		dummy.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_ClothTex", Resources.Load<Texture>("Clothes/Cloth_" + clothNum));
			Debug.Log("Cloth Changed");
		}
		myGUI.label[55].text = clothesPrice[clothNum].ToString() + "$";
	}
	
	IEnumerator ChangeSocks ()
	{
		yield return 0;
		if( boughtSocks[socksNum] == 0 )
		{
	    		myGUI.button[17].SetActive(false);	
			myGUI.button[16].SetActive(true);
		}
		else if( boughtSocks[socksNum] == 1 )
		{
	    		myGUI.button[17].SetActive(true);	
			myGUI.button[16].SetActive(false);
		}
		yield return 1;
		if( dummy != null )
		{
	    		// Socks use their own texture property, so previewing socks does not change the
	    		// fur or clothes set on the same material.
	    		dummy.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_SocksTex", Resources.Load<Texture>("Socks/Socks_" + socksNum));
			Debug.Log("Socks Changed");
		}
		myGUI.label[57].text = socksPrice[socksNum].ToString() + "$";
	}
	
	IEnumerator ChangeCollar ()
	{
		yield return 0;
		if( boughtCollars[collarNum] == 0 )
		{
	    		myGUI.button[19].SetActive(false);	
			myGUI.button[18].SetActive(true);
		}
		else if( boughtCollars[collarNum] == 1 )
		{
	    		myGUI.button[19].SetActive(true);	
			myGUI.button[18].SetActive(false);
		}
		yield return 1;
		// Collars attach to the neck bone found by FindDummyCollarSlot rather than to the head
		// slot.
		if( curCollar == null && dummyCollarSlot != null )
		{
	    		curCollar =  Instantiate( Resources.Load( "Prefabs/Shop/Collars/Collar_" + collarNum ), dummyCollarSlot.position, dummyCollarSlot.rotation ) as GameObject;
	    		curCollar.transform.parent = dummyCollarSlot;
		}
		else if( curCollar != null && dummyCollarSlot != null )
		{
	    		Destroy( curCollar.gameObject );
	    		yield return 2;
	    		curCollar =  Instantiate( Resources.Load( "Prefabs/Shop/Collars/Collar_" + collarNum ), dummyCollarSlot.position, dummyCollarSlot.rotation ) as GameObject;
	    		curCollar.transform.parent = dummyCollarSlot;
		}
		myGUI.label[59].text = collarsPrice[collarNum].ToString() + "$";
	}
	
	IEnumerator FindDummyHead ( float waitTime )
	{
		// The wait gives the new dummy time to exist before its hierarchy is searched. If the
		// dummy is destroyed during the wait, dummy.transform throws.
		yield return new WaitForSeconds(waitTime);
		// The path follows the dummy's bone chain down to headSlot. If any name is wrong, Find
		// returns null and no hats or glasses are attached.
		dummyHead = dummy.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/headSlot");
	}
	
	IEnumerator FindDummySpine ( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		dummySpine = dummy.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");
	}
	
	IEnumerator FindDummyCollarSlot ( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		dummyCollarSlot = dummy.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1");
	}
	
	IEnumerator FindPlayerThread ( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		// Uses the first active object tagged "Player" and leaves playerDog null if none exists,
		// in which case the Buy methods that message the dog throw.
		playerDog = GameObject.FindGameObjectWithTag("Player"); 
	}
	
	IEnumerator FindKennelThread ( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		// playerKennel receives every ApplyKennel message from BuyKennel.
		playerKennel = GameObject.FindGameObjectWithTag("Kennel"); 
	}
	
	IEnumerator FindFoodThread ( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		// The object tagged "Basin" receives the ApplyFood messages sent by BuyFood.
		playerFood = GameObject.FindGameObjectWithTag("Basin"); 
	}
}
