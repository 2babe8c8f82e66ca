/*
 * Updates the waiting-room status texts each frame and handles leaving. The connecting,
 * no-internet and server-full messages depend on the public flags ccuMax and noInternet, and once
 * the room is joined a message with animated dots and the seconds since scene load is shown. When
 * two players are present the waiting panel is hidden, and after the game manager reports a
 * started game this script shows the game panels and disables itself. CancelGame disconnects and
 * loads the home scene asynchronously, and LateUpdate shows the loading progress as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class Online_Arena_ShowConnectionStatus : MonoBehaviour
{
    public Online_Arena_GameManager ogm;
    public Online_Arena_GUI_Manager oGUI;
    public bool ccuMax, noInternet;
    private float tCounter, startTime;
    public AsyncOperation asyncLoading;


    // Use this for initialization
    void Start()
    {
        asyncLoading = null;
    }

    void LateUpdate()
    {
        ///////START/CONNECTING///////
        if (!ccuMax)
        {
            oGUI.connStatus[0].text = LanguageManager.onlineText[0] + GetConnectingDots();
            oGUI.connStatus[1].text = LanguageManager.onlineText[3];
            if (noInternet)
            {
                oGUI.connStatus[0].text = LanguageManager.onlineText[6];
                oGUI.connStatus[1].text = LanguageManager.onlineText[4];
            }
        }
        else if (ccuMax)
        {
            oGUI.connStatus[0].text = LanguageManager.onlineText[5];
            oGUI.connStatus[1].text = LanguageManager.onlineText[4];
        }
        /////////CONNECTED////
        if (PhotonNetwork.connectionStateDetailed == ClientState.Joined)
        {
            oGUI.connStatus[0].text = LanguageManager.onlineText[1]
                + "\n" + LanguageManager.onlineText[2] + GetConnectingDots() + "\n" + GetTime();
        }
        //CHECK PLAYER COUNT
        if (PhotonNetwork.playerList.Length == 2)
        {
            oGUI.panels[0].SetActive(false);
            if (ogm.isGameStarted)
            {
                oGUI.panels[1].SetActive(true);
                oGUI.panels[2].SetActive(true);
                // Disabling the component stops its LateUpdate, so the status texts stop changing
                // from here on.
                enabled = false;
            }
        }
        if (asyncLoading != null)
        {
            // The load progress runs from 0 to 1 and is shown multiplied by 100 with a percent
            // sign.
            oGUI.valueText[9].text = (MathFunc.Rounding(asyncLoading.progress, 2) * 100f).ToString() + "%";
        }
    }


    /// <summary>
    /// Every handled flag combination disconnects and loads the home scene. When both flags are
    /// true nothing is loaded, but panel 7 is still shown.
    /// </summary>
    public void CancelGame()
    {
        if (!ccuMax && !noInternet)
        {
            if (PhotonNetwork.connectionStateDetailed == ClientState.Joined)
            {
                PhotonNetwork.Disconnect();
                asyncLoading = SceneManager.LoadSceneAsync("02_MyHome", LoadSceneMode.Single);
            }
            else
            {
                PhotonNetwork.Disconnect();
                asyncLoading = SceneManager.LoadSceneAsync("02_MyHome", LoadSceneMode.Single);
            }
        }

        else if (ccuMax && !noInternet)
        {
            PhotonNetwork.Disconnect();
            asyncLoading = SceneManager.LoadSceneAsync("02_MyHome", LoadSceneMode.Single);
        }
        else if (!ccuMax && noInternet)
        {
            PhotonNetwork.Disconnect();
            asyncLoading = SceneManager.LoadSceneAsync("02_MyHome", LoadSceneMode.Single);
        }
        oGUI.panels[7].SetActive(true);
    }

    string GetTime()
    {
        return Mathf.FloorToInt(Time.timeSinceLevelLoad).ToString();
    }

    string GetConnectingDots()
    {
        // The time times 3, modulo 4, cycles through 0 to 3 dots and changes every third of a
        // second. For example, at 2.0 s the value 6 % 4 = 2 gives two dots, and at 1.5 s the value
        // 4.5 % 4 = 0.5 floors to 0 dots.
        int dotsCount = Mathf.FloorToInt((Time.timeSinceLevelLoad * 3) % 4);
        string dots = string.Empty;

        for (int i = 0; i < dotsCount; i++)
        {
            dots += ".";
        }

        return dots;
    }
}
