/*
 * Runs the in-level HUD and the end-of-level dialogs for the level number held in
 * GameConstants.currentLevel. OnEnable first adjusts the drain rates from the level number and the
 * purchased PlayerPrefs flags, shows a seven-second loading panel and subscribes to static events
 * from the objective, pause and pick-up handlers. OnDisable removes the same handlers. While
 * isGamePaused is false, Update empties the timer bar and fails the level when it reaches zero. It
 * also raises or lowers the stamina bar depending on isFlying and raises StopRobotFlying when
 * stamina runs out. The button methods only raise static events for other components, and the win
 * and loss paths share the GameConstants levelComplete and levelFailed flags, so whichever runs
 * first locks out the other.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GpUiManager : MonoBehaviour
{

    #region fields
    /// <summary>
    /// These flags are set by SetLevelType and never cleared here. ShowControls and HideControls
    /// use them to choose which control groups to toggle.
    /// </summary>
    bool isShootingLevel = false;
    bool isRescueLevel = false;
    bool isDualLevel = false;
    /// <summary>
    /// This is true between ManagePickUp and HasPickedUp. While it is false, ShowControls keeps the
    /// pick-up button hidden.
    /// </summary>
    bool inPickingPosition;
    #endregion

    #region ui_button_ques
    public Button rocketLauncherButton;
    public GameObject[] commonControls;
    public GameObject[] shootingControls;
    public GameObject[] rescueControls;
    public GameObject map;
    #endregion

    #region gameplay_meta
    public Image healthBarFiller;               //  ON DAMAGE LOST
    public Image timerFiller;                   //  TIME CONTINUOUSLY
    public Image staminaFiller;                 //  ON FLIGHT ONLY
    public Text criminalCount;                  //  ON ENEMY KILLED
    #endregion

    #region dialogues
    public GameObject objectiveDialogue;
    public GameObject levelCompleteDialogue;
    public GameObject pauseDialogue;
    public GameObject levelFailDialogue;
    public GameObject realLoading;
    public GameObject dummyLoading;
    public GameObject tutorialEndDialogue;
    public GameObject watchVideoToUnlock;

    public RectTransform joyStickPosition;      //  ON CARGO PICK
    public RectTransform joystickBase;          //  ON CARGO PICK
    #endregion

    #region meta_variables
    bool isFlying = false;                      //  THROUGH ROBOT
    #endregion

    public GameObject coinField;
    public GameObject coinField2;
    public Text coinText;
    public Text coinText2;
    /// <summary>
    /// These rates are in fill units per second, because Update multiplies them by Time.deltaTime.
    /// For example, a rate of 0.01 empties a full bar in 100 seconds.
    /// </summary>
    public float timeDecreaseAmount;            //  DECREASE WITH TIME
    public float staminaIncreaseAmount;         //  DECREASE WITH TIME
    public float staminaDecreaseAmount;         //  DECREASE WITH FLYING
    bool once;
    public GameObject GlowImage;

    public GameObject doubleHealthButton;
    public GameObject doubleTimeButton;
    public GameObject[] reasonsOfLevelFail;
    int levelNumber;

    // Delegates for different events
    public delegate void LowHealthWarning();
    public static event LowHealthWarning ShowWarning;
    public delegate void HealthMaintained();
    public static event HealthMaintained CancelWarning;
    public delegate void StopFlying();
    public static event StopFlying StopRobotFlying;
    public delegate void JoyStickManager();
    public static event JoyStickManager DisableJoyStick;
    public delegate void FlyPressed();
    public static event FlyPressed OnFlyPressed;
    public delegate void RobotDied();
    public static event RobotDied OnRobotDied;
    public delegate void FirePressed(bool check);
    public static event FirePressed OnFirePressed;
    public delegate void EquipWeaponPressed();
    public static event EquipWeaponPressed OnEquipWeaponPressed;
    public delegate void RocketFirePressed();
    public static event RocketFirePressed OnRocketFirePressed;
    public delegate void PickUpPressed();
    public static event PickUpPressed OnPickUpPressed;
    public GameObject Patient;
    /// <summary>
    /// The game starts paused, so neither bar moves until ShowControls clears this flag.
    /// </summary>
    private bool isGamePaused = true;
    // Use this for initialization
    void OnEnable()
    {
        levelNumber = GameConstants.currentLevel;
        // From level 14 the timer drain is halved, and a double-time purchase halves it again. A
        // base rate of 0.01 therefore becomes 0.0025, which is 400 seconds for a full bar.
        if (levelNumber >= 14)
        {
            timeDecreaseAmount /= 2;
        }
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime, 0) == 1)
        {
            timeDecreaseAmount /= 2;
        }
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleStamina, 0) == 1)
        {
            staminaDecreaseAmount /= 2;
        }
        // The static outcome flags are reset for each level, so a result from the previous level
        // cannot block this one's dialogs.
        GameConstants.levelFailed = false;
        GameConstants.levelComplete = false;
        StartCoroutine(ShowRealLoading());
        ObjectiveDialogueHandler.ShowControls += ShowControls;
        PauseHandler.ShowGameControls += ShowControls;
        PauseHandler.OnRestartPressed += ShowLoading;
        PauseHandler.OnHomePressed += ShowLoading;
        PickUpHandler.OnPickingPosition += ManagePickUp;
        OnPickUpPressed += HasPickedUp;
        OnRobotDied += ShowLevelFailDialogue;
    }
    // The events are static and outlive the level, so each handler is removed with it.
    void OnDisable()
    {
        ObjectiveDialogueHandler.ShowControls -= ShowControls;
        PauseHandler.ShowGameControls -= ShowControls;
        PauseHandler.OnRestartPressed -= ShowLoading;
        PauseHandler.OnHomePressed -= ShowLoading;
        PickUpHandler.OnPickingPosition -= ManagePickUp;
        OnPickUpPressed -= HasPickedUp;
        OnRobotDied -= ShowLevelFailDialogue;
    }
    IEnumerator ShowRealLoading()
    {
        realLoading.SetActive(true);
        // This wait uses scaled time, so a slowed time scale also delays hiding the loading panel.
        yield return new WaitForSeconds(7);
        realLoading.SetActive(false);

    }
    // Update is called once per frame
    void Update()
    {
        if (!isGamePaused)  // MECHANICS START WHEN GAMEPLAY STARTS
        {
            // Levels numbered above TotalLevels have no timer drain.
            if (levelNumber <= GameConstants.TotalLevels)
            {
                timerFiller.fillAmount -= timeDecreaseAmount * Time.deltaTime;
                if (timerFiller.fillAmount <= 0)
                {
                    timerFiller.fillAmount = 0;
                    // Pausing first stops any further drain. Failure reason 0 selects the timeout
                    // panel and the double-time offer.
                    isGamePaused = true;
                    GameConstants.reasonOfFailure = 0;
                    ShowLevelFailDialogue();
                }
            }
        }
        if (!isFlying)      // NOT FLYING
        {
            if (!isGamePaused)
            {
                // Stamina snaps to full from 0.99 so it settles at exactly 1 instead of creeping
                // toward it.
                if (staminaFiller.fillAmount >= 0.99f)  // STAMINA IS FULL
                {
                    staminaFiller.fillAmount = 1;
                }
                else                                    // NOT FULL
                {
                    staminaFiller.fillAmount += staminaIncreaseAmount * Time.deltaTime;  // INCREASE
                }
            }
        }
        if (isFlying && !isGamePaused)   // FLYING AND GAMEPLAY
        {
            staminaFiller.fillAmount -= staminaDecreaseAmount * Time.deltaTime;  // DECREASE

            if (staminaFiller.fillAmount <= 0)                                   // EMPTY
            {
                staminaFiller.fillAmount = 0;                                   // SAFE
                // Flying stops here, and the StopRobotFlying event tells subscribers to end the
                // flight.
                isFlying = false;                                              // STOP FLYING
                if (StopRobotFlying != null)
                {
                    StopRobotFlying.Invoke();
                }
            }
        }
    }

    public void setRocketLauncherButton(bool check)
    {
        rocketLauncherButton.interactable = check;
        if (check)
        {
            // Re-enabling the launcher resets this SoundManager flag.
            SoundManager.instance.playRocketSoundOnce = false;
        }
    }

    #region button_calls
    public void flyButtonPressed()          // ON BULLET FLY BUTTON PRESSED
    {
        if (OnFlyPressed != null)
        {
            OnFlyPressed.Invoke();
        }

    }
    public void fireButtonPressed(bool check)
    {
        if (OnFirePressed != null)
        {
            OnFirePressed.Invoke(check);
        }
    }
    public void equipWeaponButtonPressed()
    {
        if (OnEquipWeaponPressed != null)
        {
            OnEquipWeaponPressed.Invoke();
        }
    }
    public void rocketFireButtonPressed()
    {
        if (OnRocketFirePressed != null)
        {
            OnRocketFirePressed.Invoke();
        }
    }
    public void pickUpButtonPressed()
    {
        if (OnPickUpPressed != null)
        {
            OnPickUpPressed.Invoke();
        }
        // Index 0 of rescueControls is the pick-up button, which is hidden once it has been
        // pressed.
        rescueControls[0].SetActive(false);
    }
    #endregion

    #region ui_manager_functions
    /// <summary>
    /// Values other than 1, 2 and 3 change nothing. Flags set by earlier calls stay set, so a
    /// second call adds a level type instead of replacing the first.
    /// </summary>
    public void SetLevelType(int type)
    {
        if (type == 1)
        {
            isShootingLevel = true;
        }
        else if (type == 2)
        {
            isRescueLevel = true;
        }
        else if (type == 3)
        {
            isDualLevel = true;
        }
    }
    public void ShowControls(GameObject dialogueReference)
    {
        SoundManager.instance.SetGp(true);
        dialogueReference.SetActive(false);
        // Showing the controls is what starts play, because it unpauses the timer and stamina
        // logic in Update.
        isGamePaused = false;
        for (int i = 0; i < commonControls.Length; i++)
        {
            commonControls[i].SetActive(true);
        }
        if (isShootingLevel || isDualLevel)
        {
            for (int i = 0; i < shootingControls.Length; i++)
            {
                shootingControls[i].SetActive(true);
            }
        }
        if (isRescueLevel)
        {
            for (int i = 0; i < rescueControls.Length; i++)
            {
                rescueControls[i].SetActive(true);
            }
            // The pick-up button appears only while ManagePickUp has marked the player as in
            // position.
            if (!inPickingPosition)
            {
                rescueControls[0].SetActive(false);
            }
        }
        // For levels above TotalLevels, shootingControls[2] and commonControls[4] are hidden, so
        // those arrays need at least three and five entries.
        if (levelNumber > GameConstants.TotalLevels)
        {
            shootingControls[2].SetActive(false);
            commonControls[4].SetActive(false);
        }
        map.SetActive(true);
        // The first two shooting controls always end up hidden, even on shooting levels.
        shootingControls[0].SetActive(false);
        shootingControls[1].SetActive(false);
    }
    public void HideControls()
    {

        isGamePaused = true;
        SoundManager.instance.SetGp(false);
        for (int i = 0; i < commonControls.Length; i++)
        {
            commonControls[i].SetActive(false);
        }
        if (isShootingLevel || isDualLevel)
        {
            for (int i = 0; i < shootingControls.Length; i++)
            {
                shootingControls[i].SetActive(false);
            }
        }
        if (isRescueLevel)
        {
            for (int i = 0; i < rescueControls.Length; i++)
            {
                rescueControls[i].SetActive(false);
            }
        }
        map.SetActive(false);
    }
    public void ShowObjectiveDialogue(string objectiveText)
    {
        objectiveDialogue.SetActive(true);
        objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().SetObjectiveText(objectiveText);
    }
    public void ManagePickUp()  // ON CARGO PICK
    {
        inPickingPosition = true;
        commonControls[0].SetActive(false);
        commonControls[1].SetActive(false);
        commonControls[2].SetActive(false);
        // Releasing the joystick before it is hidden stops a held input from continuing. Its base
        // is then moved to the stored pick-up position.
        commonControls[0].GetComponent<CnControls.SimpleJoystick>().OnPointerUp();
        rescueControls[0].SetActive(true);
        joystickBase.position = joyStickPosition.position;
        if (DisableJoyStick != null)
        {
            DisableJoyStick.Invoke();
        }
        if (StopRobotFlying != null)
        {
            StopRobotFlying.Invoke();
        }
    }
    public void HasPickedUp()   // ON CARGO PICK
    {
        inPickingPosition = false;
        commonControls[0].SetActive(true);
        commonControls[1].SetActive(true);
        commonControls[2].SetActive(true);
    }


    /// <summary>
    /// Win handling for the tutorial: it unlocks the next level and pays coins like a normal win,
    /// but shows the tutorial dialog and coinField2 and requests no ad.
    /// </summary>
    public void TutuorialEnd() // WON
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete) // NOT WON & LOST YET
        {
            GameConstants.levelComplete = true;                         // Flags LEVEL WON
            // The unlock only advances when this is the highest unlocked level. With 4 unlocked,
            // finishing level 4 stores 5, while replaying level 2 leaves 4.
            if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == levelNumber)
            {
                PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, (levelNumber + 1));
            }

            // Each win adds 50 both to the spendable balance and to the lifetime total.
            PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0) + 50);
            PlayerPrefs.SetInt(MyPlayerPrefs.totalCoinsEarned, PlayerPrefs.GetInt(MyPlayerPrefs.totalCoinsEarned, 0) + 50);
            coinText2.text = PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0).ToString();

            SoundManager.instance.SetGp(false);
            SoundManager.instance.levelCompleted = true;                // LEVEL COMPELETED FLAGGED

            SoundManager.instance.PlayLevelCompleteSound();


            tutorialEndDialogue.SetActive(true);
            StartCoroutine(ShowCoins(false));
        }
    }

    // LEVEL WON
    public void ShowLevelCompleteDialogue()
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete) // NOT WON & LOST YET
        {
            SoundManager.instance.PlayWarningBeepSound(false);
            GameConstants.isShowingWarning = false;
            GameConstants.levelComplete = true;                         // Flags LEVEL WON

            #region saving_data
            // This literal key is always set to the level after the current one. Below, the
            // MyPlayerPrefs key advances only from the highest level and never beyond TotalLevels.
            PlayerPrefs.SetInt("Levels Unlocked", (GameConstants.currentLevel + 1));
            if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == levelNumber)
            {
                if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) < GameConstants.TotalLevels)
                {
                    PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, (levelNumber + 1));
                }
            }
            
        
            if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == 6)
            {
            }
            if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == 11)
            {
            }
            PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0) + 50);
            PlayerPrefs.SetInt(MyPlayerPrefs.totalCoinsEarned, PlayerPrefs.GetInt(MyPlayerPrefs.totalCoinsEarned, 0) + 50);
            coinText.text = PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0).ToString();
            #endregion
            SoundManager.instance.levelCompleted = true;                // LEVEL COMPELETED FLAGGED
            HideControls();
            // ManagePickUp also releases the joystick and raises the stop-flying and
            // disable-joystick events. Its pick-up button is then hidden again.
            ManagePickUp();
            rescueControls[0].SetActive(false);

            SoundManager.instance.PlayLevelCompleteSound();
            levelCompleteDialogue.SetActive(true);
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Level " + (levelNumber + 1) + " Completed.");
            StartCoroutine(ShowCoins(true));
            // The interstitial is requested two seconds after the dialog opens.
            StartCoroutine(CallAd(2));
        }
    }

    /// <summary>
    /// The argument chooses the coin panel: true for the level-complete dialog, false for the
    /// tutorial-end dialog. The coin sound plays 0.3 seconds after the panel appears.
    /// </summary>
    IEnumerator ShowCoins(bool val)
    {
        yield return new WaitForSeconds(2);
        if (val)
        {
            coinField.SetActive(true);
        }
        else
        {
            coinField2.SetActive(true);
        }
        yield return new WaitForSeconds(0.3f);
        SoundManager.instance.PlaycoinSound();

    }

    IEnumerator CallAd(int adNumber)
    {
        yield return new WaitForSeconds(2);
        ConsoliGSSUtills.showAd(adNumber);

    }

    // UPDATE EMENY BAR IN TOP CANVAS
    public void UpdateEnemyBar(string enemiesKilledSoFar)
    {
        criminalCount.text = enemiesKilledSoFar;
    }
    // UPDATE HEALTH BAR IN TOP CANVAS

    public void UpdateHealthBar(float healthLeft)
    {
        // healthLeft is a 0–1 fraction. At 0 or below during play the robot dies, at 0.4 or below
        // the warning glow and event fire, and above 0.4 they are cancelled. For example, 0.3
        // shows the glow, and 0 while paused also ends up in the warning branch.
        if (healthLeft <= 0 && !isGamePaused)
        {
            healthLeft = 0;
            SoundManager.instance.PlayRobotDeathSound();

            GameConstants.reasonOfFailure = 1;
            HealthLost();
        }
        else if (healthLeft <= 0.4f)
        {
            GlowImage.SetActive(true);

            if (ShowWarning != null)
            {
                ShowWarning.Invoke();
            }


        }
        else if (healthLeft > 0.4f)
        {
            GlowImage.SetActive(false);

            if (CancelWarning != null)
            {
                CancelWarning.Invoke();
            }
        }
        // Image clamps fillAmount, so values outside 0–1 show as an empty or full bar.
        healthBarFiller.fillAmount = healthLeft;
    }
    public void ShowLoading()
    {
        SoundManager.instance.SetGp(false);
        dummyLoading.SetActive(true);
    }
    // ON ROBOT KILLED IN PICK-UP MODE
    void HealthLost()
    {
        SoundManager.instance.PlayWarningBeepSound(false);
        GameConstants.isShowingWarning = false;
        SoundManager.instance.playerDied = true;                        // DEATH FLAGGED
        HideControls();
        ManagePickUp();
        rescueControls[0].SetActive(false);
        if (OnRobotDied != null)
        {
            // This component subscribes ShowLevelFailDialogue to OnRobotDied in OnEnable, so a
            // death opens the fail dialog with reason 1.
            OnRobotDied.Invoke();
        }
    }
    //LEVEL LOST
    public void ShowLevelFailDialogue()
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete) // NOT WON & LOST YET
        {
            SoundManager.instance.PlayWarningBeepSound(false);
            GameConstants.isShowingWarning = false;
            GameConstants.levelFailed = true;                           // LEVEL LOST FLAGGED
            SoundManager.instance.playerDied = true;                    // DEATH FLAGGED
            SoundManager.instance.levelCompleted = true;                // LEVEL COMPLETE FLAGGED

            HideControls();
            ManagePickUp();
            rescueControls[0].SetActive(false);

            SoundManager.instance.PlayLevelFailSound();

            ShowInApp();
            if (levelNumber <= GameConstants.TotalLevels)
            {
                ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Level " + (levelNumber + 1) + " Failed.");
            }
            else
            {
                ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Robots War Level Failed. ");
            }

            // levelFailCount is static and grows with every fail. The watch-video dialog appears
            // on every second fail (2, 4, …), only on the highest unlocked level and only below
            // the last level.
            GameConstants.levelFailCount++;
            // ON EVERY ALTERNATE FAIL FOR UNLOCKED LEVELS
            if ((GameConstants.levelFailCount % 2 == 0) && (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == GameConstants.currentLevel)
                && GameConstants.currentLevel < GameConstants.TotalLevels)
            {
                watchVideoToUnlock.SetActive(true); // SHOW WIN CHANCE DIALOGUE
            }
            levelFailDialogue.SetActive(true);
            StartCoroutine(ShowReason());
            StartCoroutine(CallAd(2));
        }
    }

    IEnumerator ShowReason()
    {


        yield return new WaitForSeconds(2);

        // reasonOfFailure indexes this array: 0 is set on timeout and 1 on health loss, so the
        // array needs at least two entries.
        reasonsOfLevelFail[GameConstants.reasonOfFailure].SetActive(true);
        yield return new WaitForSeconds(0.3f);
        SoundManager.instance.PlayStampSound();


    }

    void ShowInApp()
    {
        // Only the upgrade that matches the failure is offered, and only if it has not already
        // been bought.
        if (GameConstants.reasonOfFailure == 0)
        {

            if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime, 0) == 0)
            {
                doubleTimeButton.SetActive(true);
            }

        }
        else
        {


            if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth, 0) == 0)
            {
                doubleHealthButton.SetActive(true);
            }
        }
    }
    public void SetGamePaused(bool check)
    {
        isGamePaused = check;
    }
    public void SetFlying(bool check)
    {
        isFlying = check;
    }
    public void ShowPauseDialogue()
    {
        SoundManager.instance.PlayWarningBeepSound(false);
        GameConstants.isShowingWarning = false;
        // A near-zero time scale is used rather than 0; setting isGamePaused also stops the timer
        // and stamina logic in Update.
        Time.timeScale = 0.00001f;
        isGamePaused = true;
        pauseDialogue.SetActive(true);
    }
    #endregion
}
