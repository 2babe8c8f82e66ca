/*
 * Drives the minigame 2 screens: an intro window, a pause window toggled by Escape or a button, a
 * one-second countdown that ends by sending StartGame to the manager, and a quit path. Quitting
 * saves stats, shows an ad and loads the home scene asynchronously while Update prints the load
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Minigame_2_UI : MonoBehaviour
{
    Minigame_2_Manager miniManager;
    AsyncOperation asyncLoading;

    public GameObject[] window;
    public Text[] label;

    int cntDown;

    void Start()
    {
        miniManager = GetComponent<Minigame_2_Manager>();
        asyncLoading = null;

        window[0].SetActive(true);
        cntDown = 3;

        label[6].text = LanguageManager.miniGamesText[6];
        label[7].text = LanguageManager.miniGamesText[7];
        label[8].text = LanguageManager.menuText[10];
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Pausing sets Time.timeScale to 0; window[2], shown once quitting starts, blocks both
            // branches, so Escape cannot pause during the scene load.
            if (window[1].activeSelf == true && window[2].activeSelf == false)
            {
                Time.timeScale = 1f;
                window[1].SetActive(false);
            }
            else if (window[1].activeSelf == false && window[2].activeSelf == false)
            {
                Time.timeScale = 0f;
                window[1].SetActive(true);
            }
        }

        if (asyncLoading != null)
        {
            label[0].text = (MathFunc.Rounding(asyncLoading.progress, 2) * 100).ToString() + "%";
        }

    }

    public void Button_Quit_Yes()
    {
        DogStats.SaveStats();

        // Restored before loading, because timeScale is global and a paused value of 0 would carry
        // into the next scene.
        Time.timeScale = 1f;

        window[0].SetActive(false);
        window[1].SetActive(false);
        window[2].SetActive(true);
        window[3].SetActive(false);
        window[4].SetActive(false);
        window[5].SetActive(false);

        AdsManager.Show_Interstitial_Ad();

        asyncLoading = SceneManager.LoadSceneAsync("02_MyHome");
    }

    public void Button_Quit_No()
    {
        Time.timeScale = 1f;
        window[1].SetActive(false);
    }

    public void Button_Start()
    {
        window[0].SetActive(false);
        window[3].SetActive(true);
        StartCoroutine("Countdown", 1f);
    }


    public void Button_Pause()
    {
        if (window[1].activeSelf == false && window[2].activeSelf == false)
        {
            Time.timeScale = 0f;
            window[1].SetActive(true);
        }
    }


    /// <summary>
    /// Each call waits one scaled second, so pausing halts it. With cntDown starting at 3, label[1]
    /// shows 2, 1 and 0 a second apart, and the fourth call hides window[3] and sends StartGame,
    /// about four seconds after Button_Start.
    /// </summary>
    IEnumerator Countdown(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        if (cntDown > 0)
        {
            cntDown -= 1;
            label[1].text = cntDown.ToString();
            StartCoroutine("Countdown", 1f);
        }
        else
        {
            window[3].SetActive(false);
			miniManager.SendMessage("StartGame");         
        }
    }
}
