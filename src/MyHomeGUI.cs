/*
 * Runs the home scene's menus as numbered panels in the window array: opening a section hides its
 * parent panel, and Escape or a close button reverses that one step. Shop and barber buttons
 * forward choices to the SP_ShopManager on the same GameObject by SendMessage, and dog command
 * buttons message myDog. Every method that leaves the scene saves DogStats first, then loads the
 * target scene, asynchronously for local scenes with progress in label[0]. An ad banner and
 * window[9] are hidden while the menu is open and can be dismissed for 45 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MyHomeGUI : MonoBehaviour
{
    public GameObject myDog;
    /// <summary>
    /// Fetched from this same GameObject in Start; all shop and barber messages reach it by method
    /// name, so renaming a handler there breaks the matching button at run time, and Unity logs a
    /// missing-receiver error.
    /// </summary>
    SP_ShopManager shopManager;

    /// <summary>
    /// Each index is one UI panel; the Escape handler and the close buttons rely on these fixed
    /// positions, so reordering the array in the inspector changes what every button opens and
    /// closes.
    /// </summary>
    public GameObject[] window;
    /// <summary>
    /// Also read by fixed index; Start and the open methods fill these from LanguageManager tables,
    /// and label[0] holds the loading percentage.
    /// </summary>
    public Text[] label;
    public GameObject[] button;
    public Image[] dogBar;
    public TextMesh portalTextMesh;

    int gender;
    /// <summary>
    /// Stays null until a local scene load begins; Update writes progress only while it is set, so
    /// Photon loads leave label[0] at the fixed 100%.
    /// </summary>
    AsyncOperation asyncLoading;

    void Start()
    {
        shopManager = GetComponent<SP_ShopManager>();
        asyncLoading = null;

        portalTextMesh.text = LanguageManager.uiText[14];

        #region Labels

        // Texts are copied once here; nothing in this class refreshes them later, apart from the
        // shop and barber labels that are set again each time those panels open.
        label[6].text = LanguageManager.shopText[0];
        label[7].text = LanguageManager.shopText[3];
        label[8].text = LanguageManager.shopText[4];

        label[14].text = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("DogName");

        label[18].text = LanguageManager.uiText[2];
        label[19].text = LanguageManager.uiText[3];
        label[20].text = LanguageManager.uiText[4];
        label[21].text = LanguageManager.uiText[5];
        label[22].text = LanguageManager.uiText[6];
        label[23].text = LanguageManager.uiText[7];
        label[24].text = LanguageManager.uiText[8];
        label[25].text = LanguageManager.uiText[9];
        label[26].text = LanguageManager.uiText[10];
        label[27].text = LanguageManager.uiText[11];
        label[28].text = LanguageManager.uiText[12];

        label[29].text = LanguageManager.menuText[10];
        label[30].text = LanguageManager.shopText[3];
        label[31].text = LanguageManager.shopText[4];

        label[36].text = LanguageManager.onlineText[14];

        label[37].text = LanguageManager.onlineText[15];
        label[38].text = LanguageManager.onlineText[16];
        label[39].text = LanguageManager.onlineText[17];

        label[40].text = LanguageManager.shopText[6];
        label[41].text = LanguageManager.shopText[6];

        label[44].text = LanguageManager.uiText[13];

        label[45].text = LanguageManager.onlineText[26];

        label[46].text = LanguageManager.shopText[7];
        label[47].text = LanguageManager.shopText[8];

        label[50].text = LanguageManager.uiText[17];

        label[53].text = LanguageManager.shopText[9];
        label[54].text = LanguageManager.shopText[9];

        label[61].text = LanguageManager.shopText[10];
        label[62].text = LanguageManager.shopText[11];
        label[63].text = LanguageManager.shopText[12];
        label[64].text = LanguageManager.shopText[10];
        label[65].text = LanguageManager.shopText[11];
        label[66].text = LanguageManager.shopText[12];
        #endregion

        // Only 0 and 1 set label[17]; any other stored value leaves its inspector text unchanged.
        gender = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DogGender");
        if (gender == 0)
        {
            label[17].text = LanguageManager.onlineText[7];
        }
        else if (gender == 1)
        {
            label[17].text = LanguageManager.onlineText[8];
        }
    }

    void Update()
    {
        #region Show load Progress
        if (asyncLoading != null)
        {
            // AsyncOperation.progress runs from 0 to 1 and is scaled to a percentage, e.g. 0.5
            // displays as 50%.
            label[0].text = MathFunc.Rounding(asyncLoading.progress, 2) * 100 + "%";
        }
        #endregion

        #region Escape Choose
        // Branches are tested in order and only the first active match closes, so deeper panels
        // come first: shop item panels, barber sub-panels, the online prompt, then the shop
        // category list, the minigame list, the menu and finally the main view.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (window[17].activeSelf == true)
            {
                window[17].SetActive(false);
                window[5].SetActive(true);
                shopManager.SendMessage("Hide_Dummy");
            }
            else if (window[18].activeSelf == true || window[19].activeSelf == true || window[20].activeSelf == true)
            {
                // Delegated to Button_Shop_Close; window[5] is inactive while one of these is
                // open, so that method reaches the matching branch.
                Button_Shop_Close();
            }
            else if (window[16].activeSelf == true)
            {
                window[16].SetActive(false);
                window[14].SetActive(true);
            }
            else if (window[15].activeSelf == true)
            {
                window[15].SetActive(false);
                window[14].SetActive(true);
            }
            else if (window[13].activeSelf == true)
            {
                window[13].SetActive(false);
                window[0].SetActive(true);
            }
            else if (window[11].activeSelf == true)
            {
                window[11].SetActive(false);
                window[5].SetActive(true);
                shopManager.SendMessage("Hide_Dummy");
            }
            else if (window[10].activeSelf == true)
            {
                window[10].SetActive(false);
                window[1].SetActive(true);
                shopManager.SendMessage("Hide_Dummy");
            }
            else if (window[8].activeSelf == true && window[4].activeSelf == true)
            {
                window[8].SetActive(false);
                window[5].SetActive(true);
                shopManager.SendMessage("Hide_Dummy");
            }
            else if (window[7].activeSelf == true && window[4].activeSelf == true)
            {
                window[7].SetActive(false);
                window[5].SetActive(true);
                shopManager.SendMessage("Hide_Dummy");
            }
            else if (window[6].activeSelf == true && window[4].activeSelf == true)
            {
                window[6].SetActive(false);
                window[5].SetActive(true);
                shopManager.SendMessage("Hide_Dummy");
            }
            else if (window[5].activeSelf == true && window[4].activeSelf == true)
            {
                window[4].SetActive(false);
                window[1].SetActive(true);
            }
            else if (window[2].activeSelf == true)
            {
                window[2].SetActive(false);
                window[1].SetActive(true);
            }
            else if (window[1].activeSelf == true)
            {
                window[0].SetActive(true);
                window[1].SetActive(false);

                Banner_Show();
            }
            else if (window[0].activeSelf == true)
            {
                window[1].SetActive(true);
                window[0].SetActive(false);

                Banner_Hide();
            }
        }
        #endregion

    }

    #region Button-Methods

    public void Button_Go_OnLine_Town()
    {
        // DogStats is saved first in every method here that leaves the scene.
        DogStats.SaveStats();

        window[3].SetActive(true);
        // PhotonNetwork.LoadLevel gives no AsyncOperation, so asyncLoading stays null and the
        // label is set to 100% by hand instead of tracking progress.
        label[0].text = "100%";
        PhotonNetwork.LoadLevel("03_OnLine_2");
    }

    public void Button_Show_Menu()
    {
        window[0].SetActive(false);
        window[1].SetActive(true);

        // Banner_Hide also cancels any pending 45-second reshow, so the banner stays down while
        // the menu covers the screen.
        Banner_Hide();
    }

    public void Button_Close_Menu()
    {
        window[1].SetActive(false);
        window[0].SetActive(true);

        Banner_Show();
    }

    public void Button_Go_Main_Menu()
    {
        DogStats.SaveStats();

        window[3].SetActive(true);
        window[1].SetActive(false);

        // The ad is shown before the load starts; asyncLoading is assigned last, so Update reports
        // progress from the next frame.
        AdsManager.Show_Interstitial_Ad();

        asyncLoading = SceneManager.LoadSceneAsync("01_MainMenu");
    }

    public void Button_Minigames_Show()
    {
        window[1].SetActive(false);
        window[2].SetActive(true);
    }

    public void Button_Minigame_Start(int minigame)
    {
        DogStats.SaveStats();

        window[3].SetActive(true);
        // The scene name is built from the argument, e.g. 2 loads 04_Minigame_2; no interstitial
        // is shown on this path.
        asyncLoading = SceneManager.LoadSceneAsync("04_Minigame_" + minigame);
    }

    public void Button_Shop_Open()
    {
        window[4].SetActive(true);
        window[1].SetActive(false);

        // Sent on every open rather than once in Start, so the shop manager gets it before any
        // Show_ or Buy message from the panels opened next.
        shopManager.SendMessage("FindPlayer");

        // Shop labels are reassigned on each open, in addition to those set once in Start.
        label[1].text = LanguageManager.shopText[0];

        label[3].text = LanguageManager.shopText[1];
        label[4].text = LanguageManager.shopText[2];

        label[11].text = LanguageManager.shopText[1];

        label[13].text = LanguageManager.shopText[5];
        label[43].text = LanguageManager.shopText[5];
        label[49].text = LanguageManager.shopText[5];
        label[52].text = LanguageManager.shopText[5];

        label[56].text = LanguageManager.shopText[1];
        label[58].text = LanguageManager.shopText[1];
        label[60].text = LanguageManager.shopText[1];

        shopManager.SendMessage("UpdateMoney");
    }

    public void Button_Shop_Close()
    {
        // Checked first: with the category list showing, Close leaves the shop; otherwise it steps
        // back from whichever category panel is active to the list and tells the manager
        // Hide_Dummy.
        if (window[5].activeSelf == true)
        {
            window[4].SetActive(false);
            window[1].SetActive(true);
        }
        else if (window[6].activeSelf == true)
        {
            window[6].SetActive(false);
            window[5].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
        else if (window[7].activeSelf == true)
        {
            window[7].SetActive(false);
            window[5].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
        else if (window[8].activeSelf == true)
        {
            window[8].SetActive(false);
            window[5].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
        else if (window[11].activeSelf == true)
        {
            window[11].SetActive(false);
            window[5].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
        else if (window[17].activeSelf == true)
        {
            window[17].SetActive(false);
            window[5].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
        else if (window[18].activeSelf == true)
        {
            window[18].SetActive(false);
            window[5].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
        else if (window[19].activeSelf == true)
        {
            window[19].SetActive(false);
            window[5].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
        else if (window[20].activeSelf == true)
        {
            window[20].SetActive(false);
            window[5].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
    }

    public void Button_Shop_Hats()
    {
        // Each category button swaps the list for one panel; clothing-type panels send Show_Dummy,
        // while kennels and food send FindKennel or FindFood instead.
        window[5].SetActive(false);
        window[6].SetActive(true);

        shopManager.SendMessage("Show_Dummy");
    }

    public void Button_Shop_Glasses()
    {
        window[5].SetActive(false);
        window[7].SetActive(true);

        shopManager.SendMessage("Show_Dummy");
    }

    public void Button_Shop_Kennels()
    {
        window[5].SetActive(false);
        window[8].SetActive(true);

        shopManager.SendMessage("FindKennel");
    }

    public void Button_Shop_Food()
    {
        window[5].SetActive(false);
        window[11].SetActive(true);

        shopManager.SendMessage("FindFood");
    }

    public void Button_Shop_Wings()
    {
        window[5].SetActive(false);
        window[17].SetActive(true);

        shopManager.SendMessage("Show_Dummy");
    }

    public void Button_Shop_Clothes()
    {
        window[5].SetActive(false);
        window[18].SetActive(true);

        shopManager.SendMessage("Show_Dummy");
    }

    public void Button_Shop_Socks()
    {
        window[5].SetActive(false);
        window[19].SetActive(true);

        shopManager.SendMessage("Show_Dummy");
    }

    public void Button_Shop_Collars()
    {
        window[5].SetActive(false);
        window[20].SetActive(true);

        shopManager.SendMessage("Show_Dummy");
    }

    /// <summary>
    /// The Choose methods pass the button's index unchanged to the matching Show_ handler; the Buy
    /// methods below send no argument, so the manager decides what to buy from its own state.
    /// </summary>
    public void Button_Shop_Food_Choose(int foodNum)
    {
        shopManager.SendMessage("Show_Food", foodNum);
    }

    public void Button_Shop_Kennel_Choose(int kennelNum)
    {
        shopManager.SendMessage("Show_Kennel", kennelNum);
    }

    public void Button_Shop_Hat_Choose(int hatNum)
    {
        shopManager.SendMessage("Show_Hat", hatNum);
    }

    public void Button_Shop_Glasses_Choose(int glassesNum)
    {
        shopManager.SendMessage("Show_Glasses", glassesNum);
    }

    public void Button_Shop_Wings_Choose(int wingsNum)
    {
        shopManager.SendMessage("Show_Wings", wingsNum);
    }

    public void Button_Shop_Clothes_Choose(int clothNum)
    {
        shopManager.SendMessage("Show_Cloth", clothNum);
    }

    public void Button_Shop_Socks_Choose(int socksNum)
    {
        shopManager.SendMessage("Show_Socks", socksNum);
    }

    public void Button_Shop_Collars_Choose(int collarNum)
    {
        shopManager.SendMessage("Show_Collar", collarNum);
    }

    public void Button_Shop_Buy_Hat()
    {
        shopManager.SendMessage("BuyHat");
    }

    public void Button_Shop_Buy_Glasses()
    {
        shopManager.SendMessage("BuyGlasses");
    }

    public void Button_Shop_Buy_Kennel()
    {
        shopManager.SendMessage("BuyKennel");
    }

    public void Button_Shop_Buy_Food()
    {
        shopManager.SendMessage("BuyFood");
    }

    public void Button_Shop_Buy_Wings()
    {
        shopManager.SendMessage("BuyWings");
    }

    public void Button_Shop_Buy_Cloth()
    {
        shopManager.SendMessage("BuyCloth");
    }

    public void Button_Shop_Buy_Socks()
    {
        shopManager.SendMessage("BuySocks");
    }

    public void Button_Shop_Buy_Collar()
    {
        shopManager.SendMessage("BuyCollar");
    }

    public void Button_Dog_Action()
    {
        myDog.SendMessage("DoAction");
    }

    public void Button_Close_Minigames()
    {
        window[2].SetActive(false);
        window[1].SetActive(true);
    }

    public void Button_Cyber_Dog_Reward()
    {
        // Adds 100 directly to the saved balance, e.g. 250 becomes 350; no UpdateMoney is sent, so
        // no money display is refreshed from here.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PlayerMoney", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PlayerMoney") + 100);

        window[12].SetActive(false);
    }

    void Banner_Hide()
    {
        // Stopping by name works because ShowBannerThread is only ever started by name, in
        // Button_Banner_Hide; without this a pending timer could bring the banner back over the
        // open menu.
        StopCoroutine("ShowBannerThread");
        AdsManager.HideBanner();

        window[9].SetActive(false);
    }

    void Banner_Show()
    {
        AdsManager.ShowBanner();

        window[9].SetActive(true);
    }

    public void Button_Banner_Hide()
    {
        AdsManager.HideBanner();

        window[9].SetActive(false);

        // Stopping first keeps a single timer, so repeated taps restart the 45-second wait instead
        // of stacking several reshows.
        StopCoroutine("ShowBannerThread");
        StartCoroutine("ShowBannerThread", 45f);
    }

    public void Button_Barber_Open()
    {
        window[10].SetActive(true);
        window[1].SetActive(false);

        shopManager.SendMessage("FindPlayer");

        label[32].text = LanguageManager.shopText[2];
        label[35].text = LanguageManager.shopText[1];

        label[49].text = LanguageManager.shopText[5];
        shopManager.SendMessage("UpdateMoney");
    }

    public void Button_Barber_Close()
    {
        // Steps back one level: a skins or trails panel returns to the barber list window[14], and
        // only the barber window itself closes back to the menu.
        if (window[16].activeSelf == true)
        {
            window[16].SetActive(false);
            window[14].SetActive(true);
        }
        else if (window[15].activeSelf == true)
        {
            window[15].SetActive(false);
            window[14].SetActive(true);
        }
        else if (window[10].activeSelf == true)
        {
            window[10].SetActive(false);
            window[1].SetActive(true);
            shopManager.SendMessage("Hide_Dummy");
        }
    }

    public void Button_Barber_Skins()
    {
        window[14].SetActive(false);
        window[15].SetActive(true);

        shopManager.SendMessage("Show_Dummy");
    }

    public void Button_Barber_Trails()
    {
        window[14].SetActive(false);
        window[16].SetActive(true);
    }

    public void Button_Barber_Skin_Choose(int furNum)
    {
        shopManager.SendMessage("Show_Fur", furNum);
    }

    public void Button_Barber_Trail_Choose(int trailNum)
    {
        shopManager.SendMessage("Show_Trail", trailNum);
    }

    public void Button_Barber_Buy_Skin()
    {
        shopManager.SendMessage("BuySkin");
    }

    public void Button_Barber_Buy_Trail()
    {
        shopManager.SendMessage("BuyTrail");
    }

    /// <summary>
    /// These command buttons call methods by name on every component of myDog, which this class
    /// never assigns, so the inspector must supply an object with those handlers.
    /// </summary>
    public void Button_Send_Stand_Command()
    {
        myDog.SendMessage("StandUp");
    }

    public void Button_Send_Sit_Command()
    {
        myDog.SendMessage("SitDown");
    }

    public void Button_Send_Lie_Command()
    {
        myDog.SendMessage("LieDown");
    }

    public void Button_Send_Jump_Command()
    {
        myDog.SendMessage("Jump");
    }

    public void Button_Send_Dash_Command()
    {
        myDog.SendMessage("Dash");
    }

    public void OnLineTownAsk()
    {
        window[0].SetActive(false);
        window[13].SetActive(true);
    }

    public void Button_OnLineTownNo()
    {
        window[0].SetActive(true);
        window[13].SetActive(false);
    }

    public void Button_OnLineTownYes()
    {
        DogStats.SaveStats();

        window[3].SetActive(true);
        window[13].SetActive(false);
        window[1].SetActive(false);

        // Set by hand because the Photon load reports no progress; the interstitial is shown
        // before the level load starts.
        label[0].text = "100%";

        AdsManager.Show_Interstitial_Ad();

        PhotonNetwork.LoadLevel("03_OnLine_2");
    }

    #endregion

    /// <summary>
    /// Runs once per start: after waitTime seconds of scaled time, the banner and window[9] come
    /// back.
    /// </summary>
    IEnumerator ShowBannerThread(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        AdsManager.ShowBanner();
        window[9].SetActive(true);
    }

}
