/*
 * Runs a two-player networked hand-sign match over Photon, in which the master client is always
 * player 1 and the other client is player 2. Once two players are in the room, LateUpdate starts a
 * 10-second confirm countdown and waits until both ConfGame RPCs are counted. The master client
 * then schedules StartGame and a pre-game countdown. In each round the master's CooldownCounter
 * ticks for 4 seconds, then has every client run DoChoice, which compares the rolls sent through
 * MakeChoice, lowers health and triggers ShowResult. Staged coroutines reveal the choices, and
 * when a health reaches 0 the master calls FinishGame, which awards money and experience and
 * disconnects.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Online_Arena_GameManager : Photon.MonoBehaviour
{
    public GameObject mm;       //Main Menu
    public Online_Arena_GUI_Manager oGUI;
    /// <summary>
    /// Phase flags read here and by the GUI and connection-status scripts; isConfirmCounterStarted
    /// and isGamePrepared make their setup blocks in LateUpdate run only once.
    /// </summary>
    public bool isGameStarted, isGameFinished, isGamePrepared, isGameConfirmed, isConfirmCounterStarted;
    /// <summary>
    /// Health starts at 5 in StartGame and drops by 1 for each lost round; the scores change only
    /// at match end and decide FGame's outcome.
    /// </summary>
    private int player1score, player2score, player1health, player2health;
    public string player1name, player2name;
    public int p1lvl, p2lvl;
    /// <summary>
    /// Values 0 to 2 are hand signs and 3 means no choice. They are reset to 3 each round, so a
    /// player who never picks counts as making no choice.
    /// </summary>
    public int player1roll, player2roll;
    /// <summary>
    /// Counted down by whole seconds in StartCounter and CooldownCounter and broadcast as floored
    /// integers.
    /// </summary>
    public float startTime, cooldownTime;
    /// <summary>
    /// Holds the new money total that is written back to ObscuredPrefs.
    /// </summary>
    private int moneyReward;
    public GameObject onlinePlayerOne, onlinePlayerTwo;
    /// <summary>
    /// Round result from DoChoice: 0 when player 2 won the round, 1 when player 1 won, 2 on a tie;
    /// ShowWinner reads it to pick poses.
    /// </summary>
    private int winner;
    /// <summary>
    /// Incremented by each ConfGame RPC; since ConfGame is sent to All, a client counts its own
    /// confirmation as well as the opponent's.
    /// </summary>
    public int confirmedPlayers;
    /// <summary>
    /// Seconds left to confirm; set to 10 when the confirm countdown starts.
    /// </summary>
    public int confirmedTime;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Fills the confirmation circles in arrival order: circle 0 on the first confirmation and
    /// circle 1 on the second. Further counts change nothing visible.
    /// </summary>
    [PunRPC]
    void ConfGame()
    {
        confirmedPlayers++;
        if (confirmedPlayers == 1)
        {
            oGUI.ConfCircle[0].sprite = oGUI.ConfCircleSprite;
        }
        if (confirmedPlayers == 2)
        {
            oGUI.ConfCircle[1].sprite = oGUI.ConfCircleSprite;
        }
    }

    /// <summary>
    /// Index 0 scores player 1 and index 1 scores player 2; any other value is ignored. ShowWinner
    /// sends it just ahead of FinishGame, so it decides who FGame treats as the winner.
    /// </summary>
    [PunRPC]
    void ScoreUpd(int p)
    {
        if (p == 0)
        {
            player1score++;
        }
        else if (p == 1)
        {
            player2score++;
        }
    }

    /// <summary>
    /// The pre-game countdown and the round timer both write to the same text slot 1.
    /// </summary>
    [PunRPC]
    void StartTimeUpd(float stime)
    {
        oGUI.valueText[1].text = Mathf.FloorToInt(stime).ToString();
    }

    [PunRPC]
    void CDUpd(float ctime)
    {
        oGUI.valueText[1].text = Mathf.FloorToInt(ctime).ToString();
    }

    /// <summary>
    /// Runs on every client, and each client works out its own outcome. For example, if
    /// player1score is higher, the master (player 1) gets the win text, 50 money and 30 experience,
    /// while the other client gets the loss text, 10 money and 10 experience; if player2score is
    /// higher the rewards swap. Equal scores give both clients 25 money and 20 experience.
    /// </summary>
    [PunRPC]
    void FGame()
    {
        if (player1score > player2score)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.panels[6].SetActive(true);
                oGUI.panels[1].SetActive(false);
                oGUI.panels[2].SetActive(false);
                oGUI.connStatus[2].text = LanguageManager.onlineText[21];
                oGUI.connStatus[3].text = "50";
                oGUI.connStatus[4].text = "30";
                isGameFinished = true;
                isGameStarted = false;
                // Reads the stored total and adds the reward; for example, a stored 120 becomes
                // 170 and is written back two lines below.
                moneyReward = ObscuredPrefs.GetInt("PlayerMoney") + 50;
                DogStats.AddExp(30);
                ObscuredPrefs.SetInt("PlayerMoney", moneyReward);
            }
            else
            {
                oGUI.panels[6].SetActive(true);
                oGUI.panels[1].SetActive(false);
                oGUI.panels[2].SetActive(false);
                oGUI.connStatus[2].text = LanguageManager.onlineText[22];
                oGUI.connStatus[3].text = "10";
                oGUI.connStatus[4].text = "10";
                isGameFinished = true;
                isGameStarted = false;
                moneyReward = ObscuredPrefs.GetInt("PlayerMoney") + 10;
                DogStats.AddExp(10);
                ObscuredPrefs.SetInt("PlayerMoney", moneyReward);
            }
        }
        else if (player1score < player2score)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.panels[6].SetActive(true);
                oGUI.panels[1].SetActive(false);
                oGUI.panels[2].SetActive(false);
                oGUI.connStatus[2].text = LanguageManager.onlineText[22];
                oGUI.connStatus[3].text = "10";
                oGUI.connStatus[4].text = "10";
                isGameFinished = true;
                isGameStarted = false;
                moneyReward = ObscuredPrefs.GetInt("PlayerMoney") + 10;
                DogStats.AddExp(10);
                ObscuredPrefs.SetInt("PlayerMoney", moneyReward);
            }
            else
            {
                oGUI.panels[6].SetActive(true);
                oGUI.panels[1].SetActive(false);
                oGUI.panels[2].SetActive(false);
                oGUI.connStatus[2].text = LanguageManager.onlineText[21];
                oGUI.connStatus[3].text = "50";
                oGUI.connStatus[4].text = "30";
                isGameFinished = true;
                isGameStarted = false;
                moneyReward = ObscuredPrefs.GetInt("PlayerMoney") + 50;
                DogStats.AddExp(30);
                ObscuredPrefs.SetInt("PlayerMoney", moneyReward);
            }
        }
        else if (player1score == player2score)
        {
            oGUI.panels[6].SetActive(true);
            oGUI.panels[1].SetActive(false);
            oGUI.panels[2].SetActive(false);
            oGUI.connStatus[2].text = LanguageManager.onlineText[23];
            oGUI.connStatus[3].text = "25";
            oGUI.connStatus[4].text = "20";
            isGameFinished = true;
            isGameStarted = false;
            moneyReward = ObscuredPrefs.GetInt("PlayerMoney") + 25;
            DogStats.AddExp(20);
            ObscuredPrefs.SetInt("PlayerMoney", moneyReward);
        }
        // Each client disconnects itself after saving its reward. isGameFinished is already true,
        // so LateUpdate's opponent-left branch does not fire afterwards.
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// These wrappers broadcast through the server, so every client, the sender included, runs the
    /// matching RPC.
    /// </summary>
    public void ScoreUpdate(int pNum)
    {
        photonView.RPC("ScoreUpd", PhotonTargets.AllViaServer, pNum);
    }

    public void StartTimeUpdate(float sTime)
    {
        photonView.RPC("StartTimeUpd", PhotonTargets.AllViaServer, sTime);
    }

    public void CooldownUpdate(float cTime)
    {
        photonView.RPC("CDUpd", PhotonTargets.AllViaServer, cTime);
    }

    public void FinishGame()
    {
        photonView.RPC("FGame", PhotonTargets.AllViaServer);
    }

    void LateUpdate()
    {
        // An opponent left during play. The result panel shows the left-game text with zero
        // rewards, and no money or experience is saved.
        if (isGameStarted && !isGameFinished && PhotonNetwork.playerList.Length <= 1)
        {
            oGUI.panels[6].SetActive(true);
            oGUI.panels[1].SetActive(false);
            oGUI.panels[2].SetActive(false);
            oGUI.connStatus[2].text = LanguageManager.onlineText[24];
            oGUI.connStatus[3].text = "0";
            oGUI.connStatus[4].text = "0";
            isGameFinished = true;
            PhotonNetwork.Disconnect();
            isGameStarted = false;
            // Checked right after Disconnect: the counters are stopped here only if the state is
            // already Disconnected on this frame.
            if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
            {
                StopCoroutine("StartCounter");
                StopCoroutine("CooldownCounter");
            }
        }

        // Everything below runs every frame while exactly two players are in the room.
        if (PhotonNetwork.playerList.Length == 2)
        {
            // Starts the 10-second confirm countdown once. If ConfirmCounter reaches 0 before both
            // confirmations arrive, this client disconnects.
            if (!isConfirmCounterStarted)
            {
                confirmedTime = 10;
                StartCoroutine("ConfirmCounter", 1f);
                isConfirmCounterStarted = true;
            }
            if (isGameConfirmed)
            {
                //Подготовка к игре
                if (!isGamePrepared)
                {
                    // Only the master schedules StartGame (after 4 s) and the pre-game countdown;
                    // the other client receives both through RPCs.
                    if (PhotonNetwork.isMasterClient == true)
                    {
                        StartCoroutine("StartNewGame", 4f);
                        StartCoroutine("StartCounter", 1f);
                    }
                    // Both clients set the same timer values and reset the rolls to 3, so the
                    // first round starts with no choice on either side.
                    startTime = 3f;   //Время до начала игры
                    cooldownTime = 4f;    //Длительность одного раунда игры
                    isGamePrepared = true;
                    player1roll = 3;
                    player2roll = 3;
                }
            }
            else
            {
                // Panel 9 stays visible until both confirmations are counted. Then the confirm
                // countdown is stopped, and preparation runs on the next frame because
                // isGameConfirmed is now true.
                oGUI.panels[9].SetActive(true);
                if (confirmedPlayers >= 2)
                {
                    oGUI.panels[9].SetActive(false);
                    StopCoroutine("ConfirmCounter");
                    isGameConfirmed = true;
                }
            }

        }
    }

    /// <summary>
    /// Hides confirm panels 10 and 11 and sends ConfGame to All, which runs it on this client and
    /// on the opponent.
    /// </summary>
    public void ConfirmGame()
    {
        oGUI.panels[10].SetActive(false);
        oGUI.panels[11].SetActive(false);
        photonView.RPC("ConfGame", PhotonTargets.All);
    }

    [PunRPC]
    void StartGame()
    {
        player1score = 0;
        player2score = 0;
        player1health = 5;
        player2health = 5;
        isGameStarted = true;
        oGUI.valueText[1].text = string.Empty;
        // The master replaces the pre-game countdown with the 4-second round timer; the other
        // client shows choice panel 2 directly.
        if (PhotonNetwork.isMasterClient == true)
        {
            StopCoroutine("StartCounter");
            StartCoroutine("CooldownCounter", 1f);
        }
        else
        {
            oGUI.panels[2].SetActive(true);
        }
        // Builds a label from the name and level received through the buffered name RPCs,
        // separated by a comma and a localized level text.
        oGUI.valueText[7].text = player1name + "," + LanguageManager.onlineText[9] + p1lvl;
        oGUI.valueText[8].text = player2name + "," + LanguageManager.onlineText[9] + p2lvl;
    }

    //Отправляем выбор игрока
    [PunRPC]
    void Player1Choice(int rollNum)
    {
        if (IsValidRoll(rollNum))
        {
            player1roll = rollNum;
        }
    }

    [PunRPC]
    void Player2Choice(int rollNum)
    {
        if (IsValidRoll(rollNum))
        {
            player2roll = rollNum;
        }
    }

    //0..2 - hand signs, 3 - no choice made
    private bool IsValidRoll(int rollNum)
    {
        return rollNum >= 0 && rollNum <= 3 && rollNum < oGUI.imageSpr.Length;
    }

    [PunRPC]
    void Player1Name(string cName, int cLVL)
    {
        player1name = cName;
        p1lvl = cLVL;
    }

    [PunRPC]
    void Player2Name(string cName, int cLVL)
    {
        player2name = cName;
        p2lvl = cLVL;
    }

    [PunRPC]
    void ShowResult()
    {
        oGUI.panels[2].SetActive(false);
        oGUI.gImages[0].sprite = oGUI.imageSpr[player2roll];
        oGUI.gImages[1].sprite = oGUI.imageSpr[player1roll];
        StartCoroutine("ShowButtons", 2f);
        StartCoroutine("ShowMyChoice", 0.1f);
        StartCoroutine("ShowEnemyChoice", 0.6f);
        StartCoroutine("ShowWinner", 1.1f);
    }

    /// <summary>
    /// The master registers as player 1 and the other client as player 2, matching the sides used
    /// by MakeChoice and DoChoice.
    /// </summary>
    public void SetName(string mName, int mLVL)
    {
        if (PhotonNetwork.isMasterClient == true)
        {
            object[] data = { mName, mLVL };
            photonView.RPC("Player1Name", PhotonTargets.AllBuffered, data);
        }
        if (PhotonNetwork.isMasterClient == false)
        {
            object[] data = { mName, mLVL };
            photonView.RPC("Player2Name", PhotonTargets.AllBuffered, data);
        }
    }

    /// <summary>
    /// Can be called repeatedly during a round; each valid call overwrites the roll, so the last
    /// one before DoChoice counts.
    /// </summary>
    public void MakeChoice(int roll)
    {
        if (PhotonNetwork.isMasterClient == true)
        {
            photonView.RPC("Player1Choice", PhotonTargets.AllViaServer, roll);
        }

        if (PhotonNetwork.isMasterClient == false)
        {
            photonView.RPC("Player2Choice", PhotonTargets.AllViaServer, roll);
        }
    }

    [PunRPC]
    void DoChoice()
    {
        if (player1roll == 0 && player2roll == 1)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[22];
                player1health -= 1;
            }
            else
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[21];
                player1health -= 1;
            }
            winner = 0;
        }

        else if (player1roll == 0 && player2roll == 2)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[21];
                player2health -= 1;
            }
            else
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[22];
                player2health -= 1;
            }
            winner = 1;
        }

        else if (player1roll == 1 && player2roll == 0)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[21];
                player2health -= 1;
            }
            else
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[22];
                player2health -= 1;
            }
            winner = 1;
        }

        else if (player1roll == 1 && player2roll == 2)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[22];
                player1health -= 1;
            }
            else
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[21];
                player1health -= 1;
            }
            winner = 0;
        }

        else if (player1roll == 2 && player2roll == 0)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[22];
                player1health -= 1;
            }
            else
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[21];
                player1health -= 1;
            }
            winner = 0;
        }

        else if (player1roll == 2 && player2roll == 1)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[21];
                player2health -= 1;
            }
            else
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[22];
                player2health -= 1;
            }
            winner = 1;
        }

        else if (player1roll == 3 && player2roll <= 2)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[22];
                player1health -= 1;
            }
            else
            {
                player1health -= 1;
                oGUI.valueText[3].text = LanguageManager.onlineText[21];
            }
            winner = 0;
        }

        else if (player2roll == 3 && player1roll <= 2)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[21];
                player2health -= 1;
            }
            else
            {
                oGUI.valueText[3].text = LanguageManager.onlineText[22];
                player2health -= 1;
            }
            winner = 1;
        }

        else if (player1roll == player2roll)
        {
            oGUI.valueText[3].text = LanguageManager.onlineText[23];
            if (player1roll == 3 && player2roll == 3)
            {
                player1health -= 1;
                player2health -= 1;
            }
            winner = 2;
        }
        // Hides the choice buttons. Only the master requests ShowResult, so each client shows the
        // result once.
        oGUI.panels[2].SetActive(false);
        if (PhotonNetwork.isMasterClient == true)
        {
            photonView.RPC("ShowResult", PhotonTargets.AllViaServer);
        }
    }

    /// <summary>
    /// Runs only on the master. Starting from 3, it broadcasts 2, 1 and then 0, rescheduling itself
    /// while connected and while the value is at least 1.
    /// </summary>
    IEnumerator StartCounter(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        startTime -= 1;
        StartTimeUpdate(startTime);
        if (PhotonNetwork.connectionState == ConnectionState.Connected && startTime >= 1)
        {
            StartCoroutine("StartCounter", 1f);
        }
    }

    /// <summary>
    /// Starting from 4, it broadcasts 3, 2, 1 and then 0. At 0 it has every client resolve the
    /// round through DoChoice.
    /// </summary>
    IEnumerator CooldownCounter(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        cooldownTime -= 1;
        CooldownUpdate(cooldownTime);
        if (cooldownTime >= 1 && PhotonNetwork.connectionState == ConnectionState.Connected)
        {
            StartCoroutine("CooldownCounter", 1f);
        }
        if (cooldownTime <= 0)
        {
            StopCoroutine("CooldownCounter");
            photonView.RPC("DoChoice", PhotonTargets.AllViaServer);
        }
    }

    IEnumerator StartNewGame(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        photonView.RPC("StartGame", PhotonTargets.All);
    }

    /// <summary>
    /// Reopens the choice buttons unless the match ended, hides the reveal panels and resets both
    /// rolls to 3. The master then restarts the round timer, which closes the loop for the next
    /// round.
    /// </summary>
    IEnumerator ShowButtons(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (!isGameFinished)
        {
            oGUI.panels[2].SetActive(true);
        }
        oGUI.panels[3].SetActive(false);
        oGUI.panels[4].SetActive(false);
        oGUI.panels[5].SetActive(false);
        player1roll = 3;
        player2roll = 3;
        if (photonView.isMine && PhotonNetwork.isMasterClient == true)
        {
            cooldownTime = 4f; //Длительность одного раунда игры
            StartCoroutine("CooldownCounter", 1f);
        }
    }

    IEnumerator ShowMyChoice(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        oGUI.panels[4].SetActive(true);
        oGUI.valueText[1].text = string.Empty;
    }

    IEnumerator ShowEnemyChoice(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        oGUI.panels[3].SetActive(true);
    }

    IEnumerator ShowWinner(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        oGUI.panels[5].SetActive(true);
        //Очищаем выбор
        oGUI.toggleGroup.allowSwitchOff = true;
        oGUI.toggleButtons[0].isOn = false;
        oGUI.toggleButtons[1].isOn = false;
        oGUI.toggleButtons[2].isOn = false;
        oGUI.toggleGroup.allowSwitchOff = false;

        // Each client sends a pose only to its own side's dog: the master to onlinePlayerOne and
        // the other client to onlinePlayerTwo. On a tie neither dog gets a pose.
        if (winner == 0)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                onlinePlayerOne.SendMessage("LosePose");
            }
            else
            {
                onlinePlayerTwo.SendMessage("WonPose");
            }
        }
        if (winner == 1)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                onlinePlayerOne.SendMessage("WonPose");
            }
            else
            {
                onlinePlayerTwo.SendMessage("LosePose");
            }
        }

        // Only the master checks for the end of the match. For example, player 1 at 0 health and
        // player 2 at 1 sends ScoreUpdate(1) and then FinishGame, so FGame finds player2score
        // higher.
        if (PhotonNetwork.isMasterClient == true)
        {
            oGUI.valueText[2].text = player1health.ToString();
            oGUI.valueText[5].text = player2health.ToString();
            if (player1health == 0 && player2health == 0)
            {
                FinishGame();
            }
            else if (player1health == 0)
            {
                ScoreUpdate(1);
                FinishGame();
            }
            else if (player2health == 0)
            {
                ScoreUpdate(0);
                FinishGame();
            }
        }
        if (PhotonNetwork.isMasterClient == false)
        {
            oGUI.valueText[2].text = player1health.ToString();
            oGUI.valueText[5].text = player2health.ToString();
        }
    }

    /// <summary>
    /// Starting from 10, it shows 9 down to 0 once per second. At 0 it shows panel 3 and
    /// disconnects this client.
    /// </summary>
    IEnumerator ConfirmCounter(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        confirmedTime--;
        oGUI.valueText[6].text = confirmedTime.ToString();
        if (confirmedTime >= 1)
        {
            StartCoroutine("ConfirmCounter", 1f);
        }
        if (confirmedTime <= 0)
        {
            oGUI.panels[3].SetActive(true);
            PhotonNetwork.Disconnect();
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

    }
}
