/*
 * Runs one timed level: on start it reads the current level from PlayerPrefs, takes that level's
 * time limit from LevelInfoScript, hides the play controls and opens the objective dialog three
 * seconds later. Pressing OK on that dialog sets IsGameStarted, shows the controls and starts the
 * prisoner for this level. A repeating one-second tick counts the clock down only while
 * IsGameStarted is true. The complete and fail paths both clear that flag, hide the controls and
 * request an ad that plays at most once per scene. Update runs the booster gauge every frame, and
 * the pause, resume, restart and home buttons switch Time.timeScale and load scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameplayScriptPoliceHorse : MonoBehaviour
{
    #region public_fields
    public GameObject JoyStick;
    public GameObject ObjectiveDialog;
    public GameObject PrisonerParent;
    public GameObject changeCamButton;
    public GameObject mainCam;
    public GameObject fpsCam;
    public GameObject PauseButton;
    public GameObject LevelCompleteDialog;
    public GameObject LevelFailDialog;
    public GameObject PauseDialog;
    public GameObject LevelCompleteSound;
    public GameObject LevelFailSound;
    public GameObject GamePlaySound;
    public GameObject ButtonclickSound;
    public Text TimerText;
    public GameObject TimeBar;
    public GameObject JumpButton;
    public GameObject nextButton;
    public GameObject homeButton;
    public GameObject Stars;
    #endregion

    #region private_fields
    private float TimeOfLevel;
    private int currentLevel;
    private bool IsGameStarted;
    public bool fpsViewer;
    private int counter;
    public bool istestmode;
    public int testlevel;
    public bool isRobotLevel;
    #endregion

    #region inbuilt methods
    // Use this for initialization
    void Start()
    {
       // In test mode testlevel overwrites the saved CurrentLevel before it is read below, so the
       // test level is the one that gets played.
       if(istestmode)
        {
            PlayerPrefs.SetInt("CurrentLevel", testlevel);
        }
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        IsGameStarted = false;
        Invoke("ShowObjectiveDialog", 3.0f);
        // The tick starts at once but changes nothing until the objective dialog's OK button sets
        // IsGameStarted.
        InvokeRepeating("GameTimer", 0f, 1.0f);
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // Levels count from one and LevelTimer from zero, so level 3 uses LevelTimer[2]; a saved
        // level beyond the array length throws here.
        TimeOfLevel = FindObjectOfType<LevelInfoScript>().LevelTimer[currentLevel - 1];
        // HideExtra also disables booster, so that field must be assigned before Start runs.
        HideExtra();
        ConsoliGSSUtills.showBanner();
    }

    /// <summary>
    /// One tick takes one second off the clock. At zero the fail dialog opens; that dialog and the
    /// complete dialog clear IsGameStarted, so the clock stops and the fail dialog opens only once.
    /// </summary>
    void GameTimer()
    {
        if (IsGameStarted)
        {
             TimeOfLevel-=1;
            if (TimeOfLevel > 0)
            {
                // For example, 125 seconds left shows as "2 : 5".
                TimerText.text = ToMiutesSeconds((int)TimeOfLevel);
            }

            else if (TimeOfLevel <= 0)
            {
                showLevelFailDialog();
            }
        }
    }

   /// <summary>
   /// Odd presses show the fps camera and even presses the main camera; press 2 resets counter to
   /// 0, so every press changes the camera.
   /// </summary>
   public void changeCam()
    {
        counter++;
        if (counter == 1)
        {
            mainCam.SetActive(false);
            fpsCam.SetActive(true);
        }
        if(counter==2)
        {
            mainCam.SetActive(true);
            fpsCam.SetActive(false);
        }
        if(counter>=2)
        {
            counter = 0;
        }
    }
    void HideExtra()
    {
        JoyStick.SetActive(false); 
        TimeBar.SetActive(false);
        JumpButton.SetActive(false);
        PauseButton.SetActive(false);
        changeCamButton.SetActive(false);
        booster.SetActive(false);
    }
    void ShowExtra() 
    {
        JoyStick.SetActive(true);
        TimeBar.SetActive(true);
        JumpButton.SetActive(true);
        PauseButton.SetActive(true);
        changeCamButton.SetActive(true);
        booster.SetActive(true);
        
    }
  public void JumpButtonClicked()
    {
        // The jump stops the trot sound, turns gravity off on PlayerSetup and nudges its
        // controller upward; delay_center turns gravity back on half a second later.
        GameObject.Find("TrotSound").GetComponent<AudioSource>().Stop();
       GameObject.Find("PoliceHorse").GetComponent<Animation>().Play("jump");
        GameObject.Find("PlayerSetup").SendMessage("disable_gravity");
        GameObject.Find("PlayerSetup").GetComponent<CharacterController>().Move(transform.up * 10 * Time.deltaTime);
        StartCoroutine(delay_center());
    }
    IEnumerator delay_center()
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 gravity stays off until
        // play resumes.
        yield return new WaitForSeconds(0.5f);
       
        GameObject.Find("PlayerSetup").SendMessage("enable_gravity");
        GameObject.Find("PlayerSetup").GetComponent<CharacterController>().center = new Vector3(0.14f, 3.25f, 0.56f);
    }
  void ShowObjectiveDialog()
    {
        ObjectiveDialog.SetActive(true);
    }
    #endregion

    #region onClick
    public void OkButtonclickedOfObjectiveDialog()
    {
        IsGameStarted = true;
        ButtonclickSound.GetComponent<AudioSource>().Play();
        ObjectiveDialog.SetActive(false);
        ShowExtra();
       GameObject.Find("Main Camera").SendMessage("ChangeTarget");
        // The prisoner is the child at index currentLevel - 1, so PrisonerParent needs at least
        // currentLevel children in level order.
        PrisonerParent.transform.GetChild(currentLevel-1).GetComponent<hoMove>().enabled = true;
        PrisonerParent.transform.GetChild(currentLevel-1).GetComponent<Animator>().SetBool("Run",true);
        print("PrisonerParent.transform.GetChild((currentLevel - 1))" + PrisonerParent.transform.GetChild((currentLevel - 1)));
    }
  public  void showLevelCompleteDialog()
    {
        IsGameStarted = false;
        // The unlocked count only ever grows: with 3 stored, finishing level 5 stores max(3, 6) =
        // 6, and replaying level 1 afterwards keeps 6.
        PlayerPrefs.SetInt("Levels Unlocked",Mathf.Max(PlayerPrefs.GetInt("Levels Unlocked", 1), PlayerPrefs.GetInt ("CurrentLevel", 1)+1));
        // This passes elapsed time, not remaining time. With a 120-second limit and 45 seconds
        // left, StarClass gets 75.
        StarClass.timeOfMissionCompleted = FindObjectOfType<LevelInfoScript>().LevelTimer[currentLevel - 1] - (int)TimeOfLevel;
        StarClass.starMethod() ;
        // The stars appear one every half second, and Stars needs at least as many children as
        // numberOfStars.
        StartCoroutine(showstars(StarClass.numberOfStars));
        showAds();
        GamePlaySound.GetComponent<AudioSource>().Stop();
        LevelCompleteSound.GetComponent<AudioSource>().Play();
        LevelCompleteDialog.SetActive(true);
        HideExtra();
       
            
    }
   
   IEnumerator showstars(int noofstars)
    {
        for(int i=0;i< noofstars; i++)
        {
            Stars.transform.GetChild(i).GetComponent<Image>().enabled=true;
            yield return new WaitForSeconds(.5f);
        }
    }
    #endregion
   public void NextButtonClicked()
    {
        // The raised number is stored only as an unlock; the next scene is the main menu, and the
        // PlayerPrefs writes after LoadLevel still run in this call.
        currentLevel++;
        PlayerPrefs.SetInt("Levels Unlocked", Mathf.Max(PlayerPrefs.GetInt("Levels Unlocked", 1), currentLevel));
        Time.timeScale = 1;
        ButtonclickSound.GetComponent<AudioSource>().Play();
       
        Application.LoadLevel("PoliceHorseMainMenu");
        PlayerPrefs.SetString("Coming_From_GP", "Yes");
        PlayerPrefs.SetInt("ChartBoastPart", 0);
    }
   public  void showLevelFailDialog()
    {
        // Clearing the flag stops the countdown, so later ticks do not reopen this dialog.
        IsGameStarted = false;
        GameObject.Find("TrotSound").GetComponent<AudioSource>().Stop();
        GamePlaySound.GetComponent<AudioSource>().Stop();

        LevelFailSound.GetComponent<AudioSource>().Play();
        LevelFailDialog.SetActive(true);
        // A time scale of 0 freezes scaled time. Restart and Home set it back to 1 before loading
        // a scene.
        Time.timeScale = 0;
        HideExtra();
        showAds();

    }
    #region onClick
        public void RestartButtonClicked()
    {
         Time.timeScale =1;
        ButtonclickSound.GetComponent<AudioSource>().Play();
        Application.LoadLevel(Application.loadedLevel);
    }
    public void PauseButtonClicked()
    {
        ButtonclickSound.GetComponent<AudioSource>().Play();
        GamePlaySound.GetComponent<AudioSource>().Pause();
        ShowpauseDialog(); 
        // This pause ad is requested on every pause and is not limited by displayAdsOnce.
        ConsoliGSSUtills.showAd(3);
    }
    public void ShowpauseDialog()
    {
        GameObject.Find("TrotSound").GetComponent<AudioSource>().Stop();
        HideExtra();
        PauseDialog.SetActive(true);
        Time.timeScale = 0;
    }
    public void HidepauseDialog()
    {
        PauseDialog.SetActive(false);
        ShowExtra();
        Time.timeScale = 1;
    }
   public void ResumebuttonClicked()
    {
        GamePlaySound.GetComponent<AudioSource>().Play();
        ButtonclickSound.GetComponent<AudioSource>().Play();

        HidepauseDialog();
    }
    public void HomeButtonClicked()
    {
        Time.timeScale = 1;
        ButtonclickSound.GetComponent<AudioSource>().Play();
        Application.LoadLevel("PoliceHorseMainMenu");
    }
    #region boast
    /// <summary>
    /// These only set the flag that Update reads to drain or refill the gauge.
    /// </summary>
    public void booster_down()
    {
        is_boost_pressed = true;
    }
    public void booster_up()
    {
        is_boost_pressed = false;
    }
 #endregion
    #endregion

    #region onUpdate
    // Update is called once per frame

    public bool displayAdsOnce;
    void Update()
    {
        // Left Shift does the same as holding the on-screen booster button.
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            booster_down();
        }
        else if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            booster_up();
        }
        if (GameObject.Find("PoliceHorse").GetComponent<Animation>().IsPlaying("jump"))
        {
            GameObject.Find("TrotSound").GetComponent<AudioSource>().Stop();

        }
     
        // Image.fillAmount is clamped to 0–1, so a drained gauge sits at exactly 0. At that point
        // the button is locked, the boost is released and the gauge is marked as refilling.
        if (booster.GetComponent<Image>().fillAmount == 0)
        {
            booster_filled = true;
            booster.GetComponent<Button>().interactable = false;
            booster_up();
        }

        // The fill steps are per frame and not scaled by Time.deltaTime, so they depend on frame
        // rate and keep running while timeScale is 0.
        if (booster_filled && booster.GetComponent<Image>().fillAmount != 1 && !is_boost_pressed)
        {
            booster.GetComponent<Image>().fillAmount += .001f;
        }

        if (is_boost_pressed)
        {

            // While the button is held the gauge loses 0.005 per frame, which takes 200 frames
            // from full to empty.
            booster.GetComponent<Image>().fillAmount -= .005f;

        }
        if (!is_boost_pressed)
        {

            // When released the gauge gains 0.01 per frame, plus 0.001 while refilling. From empty
            // that is 0.011 a frame, so it is full again after about 91 frames.
            booster.GetComponent<Image>().fillAmount += .01f;

        }
        // Because of clamping the fill reaches exactly 1, and only then is the button unlocked.
        if (booster.GetComponent<Image>().fillAmount == 1)
        {
            booster_filled = false;
            booster.GetComponent<Button>().interactable = true;
        }
    }
    #region time
    /// <summary>
    /// Seconds are not zero-padded, so 65 shows as "1 : 5".
    /// </summary>
    string ToMiutesSeconds(int time)
    {
        int minutes = time / 60;
        int seconds = time % 60;
        return "" + minutes + " : " + seconds;
    }
    #endregion
    #endregion
    #region application_status
    void OnApplicationQuit()
    {
        
        Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");
        
    }
    void OnApplicationPause (bool isPaused)
    {
     
    }
    void OnApplicationResume(bool isPaused)
    {
   
    }
    #endregion
    #region ad
    void showAds()
    {
            // Only the first complete or fail in this scene requests interstitial 2; any later
            // call does nothing.
            if (!displayAdsOnce)
            {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart", 1);
            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
            ConsoliGSSUtills.showAd(2);
        }
        
    }
    #endregion
   #region booster
    /// <summary>
    /// booster needs both an Image, whose fillAmount is the gauge, and a Button, whose interactable
    /// state locks it.
    /// </summary>
    public GameObject booster;
    public bool is_boost_pressed;
   public  bool booster_filled;
    #endregion
}
