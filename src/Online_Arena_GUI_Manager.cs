/*
 * Holds the arena scene's UI references (text slots, panels, result images, choice toggles,
 * confirmation circles), which the game manager and connection-status script read and write by
 * index, and runs the quit prompt. The Escape key alternates between opening the quit panel and
 * restoring the earlier panels, with exitRequest recording which of the two is shown. Which panels
 * are hidden or restored depends on whether the game manager reports a started game. On start it
 * fills fixed text slots from LanguageManager and hides the ad banner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Online_Arena_GUI_Manager : MonoBehaviour
{
    public Online_Arena_GameManager o_Arena_gm;
    public Text[] valueText;
    public Text[] connStatus;
    public GameObject[] panels;
    public Image[] gImages;
    public Sprite[] imageSpr;
    public Toggle[] toggleButtons;
    public ToggleGroup toggleGroup;
    public Image[] ConfCircle;
    public Sprite ConfCircleSprite;

    /// <summary>
    /// True while the quit panel is closed, so the next Escape opens it; false while it is open, so
    /// the next Escape closes it.
    /// </summary>
    private bool exitRequest;

    // Use this for initialization
    void Start ()
    {
        exitRequest = true;
        valueText[0].text = LanguageManager.menuText[10];
        valueText[4].text = LanguageManager.miniGamesText[7];
        valueText[10].text = LanguageManager.miniGamesText[2];
        valueText[11].text = LanguageManager.miniGamesText[3];
        connStatus[5].text = LanguageManager.onlineText[20];
        Banner_Hide();
    }

    void LateUpdate()
    {
        // ANDROID PHONE'S BACK BUTTON//
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!exitRequest)
            {
                QuitNo();
            }
            else if (exitRequest)
            {
                AskQuit();
            }
        }
    }

    /// <summary>
    /// Before the game starts only the waiting panel 0 is hidden; after it starts both in-game
    /// panels 1 and 2 are hidden. Either way quit panel 8 is shown.
    /// </summary>
    public void AskQuit()
    {
        exitRequest = false;
        if (o_Arena_gm.isGameStarted == false)
        {
            panels[0].SetActive(false);
        }
        else if (o_Arena_gm.isGameStarted == true)
        {
            panels[1].SetActive(false);
            panels[2].SetActive(false);
        }
        panels[8].SetActive(true);
    }

    /// <summary>
    /// Mirror of AskQuit: puts back exactly the panels AskQuit hid for the current game phase, then
    /// hides panel 8.
    /// </summary>
    public void QuitNo()
    {
        exitRequest = true;
        if (o_Arena_gm.isGameStarted == false)
        {
            panels[0].SetActive(true);
        }
        else if (o_Arena_gm.isGameStarted == true)
        {
            panels[1].SetActive(true);
            panels[2].SetActive(true);
        }
        panels[8].SetActive(false);
    }

    void Banner_Hide()
    {
        // StopCoroutine with a string only stops a coroutine that was started with the same string
        // name.
        StopCoroutine("ShowBannerThread");
        AdsManager.HideBanner();
    }

    void Banner_Show()
    {
        AdsManager.ShowBanner();
    }

    IEnumerator ShowBannerThread(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        AdsManager.ShowBanner();
    }
}
