/*
 * Drives a three-screen flow (opening screen, level list, puzzle) by switching the GoPhases
 * objects behind a black full-screen fade. Navigation calls set MenuNextPahse and start a fade-out
 * through GoToFade. Update then runs FadeOut, whose end swaps the active phase, shows or hides
 * ads, reinitialises content and hands over to FadeIn. Phase 3 is entered from the puzzle screen
 * and left again without any fade. Level stars come from GameManager.ProgressLevel and the mute
 * state from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Button[] Levels;
    public Image[] Locks;
    public GameObject PopUpLocked;
    public GameObject PopUpHelp;
    public GameObject PopUpNoInternet;
    public GameObject[] GoPhases;
    public Image BackGround;
    public QuestionManager QManager;
    public Grid mGrid;
    public Text Golds;
    public Sprite Star;
    public Sprite StarEmpty;
    public GameObject[] AllPopUps;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Image BtnSound;
    public AudioSource m_Audio;

    /// <summary>
    /// startFadeIn is true at launch, so the first frames fade the black background away. At most
    /// one of the two fade flags is ever true.
    /// </summary>
    private bool startFadeIn = true;
    private bool startFadeOut = false;
    /// <summary>
    /// Shared by both fades as 0-to-1 progress, and before the very first fade-in used as a
    /// one-second countdown.
    /// </summary>
    private float Timer = 1.0f;
    /// <summary>
    /// 1 means sound on and -1 muted; SwitchSoun flips the sign and stores it under the IsSoundOn
    /// key.
    /// </summary>
    private int IsSoundOn = 1;
    private bool FirstFrame = true;
    /// <summary>
    /// While positive, Update only counts it down, freezing fades and the back key.
    /// </summary>
    private float WaitTimer = 0.0f;

    /// <summary>
    /// Phases 0, 1 and 2 index GoPhases; phase 3 is set only by OnGoNext from phase 2 and never
    /// triggers a fade.
    /// </summary>
    private int MenuPahse = 0;
    private int MenuNextPahse = 0;

    // Use this for initialization
    void Awake()
    {
    Application.targetFrameRate = 60;
    // Only the opening screen starts active.
    GoPhases[0].SetActive(true);
        GoPhases[1].SetActive(false);
        GoPhases[2].SetActive(false);

        GlobalInit();


        Golds.text = GameManager.GoldScore.ToString();
        Screen.fullScreen = false;
        // A missing key or a stored 1 leaves sound on; only -1 mutes.
        if (PlayerPrefs.HasKey("IsSoundOn"))
        {
            int StoredSound = PlayerPrefs.GetInt("IsSoundOn");

            if(StoredSound == -1)
            {
                BtnSound.sprite = SoundOff;
                IsSoundOn = -1;
                m_Audio.enabled = false;
            }
        }
    }

    private void GlobalInit()
    {
        //show completed phases
        for(int i = 0; i < Locks.Length; ++i)
        {
            // Example: ProgressLevel 2 gives full stars to Locks 0 and 1 and an empty star to
            // Locks 2, and leaves later locks with their current sprite.
            if(i < GameManager.ProgressLevel)
            {
                Locks[i].sprite = Star;
            }else if (i == GameManager.ProgressLevel)
            {
                Locks[i].sprite = StarEmpty;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A pending wait blocks everything else, including starting the queued fade.
        if(WaitTimer > 0)
        {
            WaitTimer -= Time.deltaTime;
            return;
        }
        // Fades take priority, so Escape is ignored while a transition runs.
        if(startFadeIn)
        {
            FadeIn();
        }else if(startFadeOut)
        {
            FadeOut();
        }else if(Input.GetKeyDown(KeyCode.Escape))//android back button
        {
            // Escape closes only the first open popup in AllPopUps order; with none open it acts
            // as the back action.
            for (int i = 0;i< AllPopUps.Length;++i)
            {
                if(AllPopUps[i].activeSelf)
                {
                    AllPopUps[i].gameObject.SetActive(false);
                    return;
                }
            }
            OnGoBack(false);

        }

    }
    private void FadeIn()
    {
        // On the first fade-in, Timer counts down its initial 1 second with the background
        // untouched, then restarts from 0 as fade progress.
        if(FirstFrame)// fisrt frame always a pain
        {
            Timer -= Time.deltaTime;

            if (Timer <= 0)
            {
                Timer = 0;
                FirstFrame = false;
            }
            return;
        }
        // At 4 per second the fade lasts about 0.25 s; alpha is 1 - Timer, e.g. Timer 0.5 gives
        // alpha 0.5.
        Timer += 4.0f * Time.deltaTime;
        Color temp = Color.black;
        if (Timer < 1.0f)
        {
            temp.a = 1.0f - Timer;
            BackGround.color = temp;
        }
        else
        {
            startFadeIn = false;
            Timer = 0.0f;
            temp.a = 0.0f;
            BackGround.color = temp;
            // Deactivated once transparent; GoToFade reactivates it for the next transition.
            BackGround.gameObject.SetActive(false);
        }
    }

    private void FadeOut()
    {
        // Alpha rises from 0 to 1 over about 0.25 s, and the phase swap happens only once the
        // screen is fully black.
        Timer += 4.0f * Time.deltaTime;
        Color temp = Color.black;
        if (Timer < 1.0f)
        {
            temp.a = Timer;
            BackGround.color = temp;
        }
        else
        {
            startFadeOut = false;
            // Hands over to FadeIn, which reuses Timer from 0.
            startFadeIn = true;
            Timer = 0.0f;
            temp.a = 1.0f;
            
            BackGround.color = temp;
            
            //for adds and preparing next pahse content
            if(MenuNextPahse == 2)
            {
                AdsManager.Instance.ShowInterstitial();
                QManager.GlobalInit();
                mGrid.GlobalInit();
            }else if(MenuNextPahse == 1)
            {
                AdsManager.Instance.ShowBanner();
                GlobalInit();
            }else if(MenuNextPahse == 0)
            {
                AdsManager.Instance.HideBanner();
            }

            // For faded moves MenuPahse changes only here, so during the fade it still names the
            // screen being left.
            GoPhases[MenuNextPahse].SetActive(true);
            GoPhases[MenuPahse].SetActive(false);
            MenuPahse = MenuNextPahse;
        }
    }

    public void LoadLevel(int Idx)
    {
        // Levels up to and including ProgressLevel are playable; e.g. ProgressLevel 3 opens Idx 0
        // to 3.
        if(Idx <= GameManager.ProgressLevel)
        {
            // Forcing phase 1 makes OnGoNext target the puzzle screen.
            MenuPahse = 1;
            OnGoNext();
            // Set right after the fade starts. The fade's end, which initialises the question
            // manager and grid, comes on a later frame.
            PuzzleHandler.s_CurrentPuzzle = Idx;
        }
        else
        {
            PopUpLocked.SetActive(true);            
        }
    }

    public void OnGoNext()
    {
        if(MenuPahse == 0)
        {
            GoToFade();
            MenuNextPahse = 1;
        }
        else if(MenuPahse == 1)
        {
            GoToFade();
            MenuNextPahse = 2;
        }
        else if(MenuPahse == 2)
        {
            //the menu
            MenuPahse = 3;
            // From the puzzle screen this moves to phase 3 at once, with no fade and no GoPhases
            // change.
            MenuNextPahse = 3;
        }
    }

    public void OnGoBack(bool succes)
    {
        //we are in the lame open menu
        if (MenuPahse == 0)
        {
            Application.Quit();
        }//this clique is in the previous menu go back to the open menu
        else if (MenuPahse == 1)
        {
            //a routine to go to fade
            GoToFade();
            //fade in at menu 0
            MenuNextPahse = 0;
        }//this clique is in the puzzle get back to game menu
        else if(MenuPahse == 2)
        {
            GoToFade();
            MenuNextPahse = 1;
            // PlayAnimBack is started first, and WaitTimer holds the fade back for 0.5 s after it.
            mGrid.PlayAnimBack();
            WaitTimer = 0.5f;
        }
        else if(MenuPahse == 3)
        {
            // Leaving phase 3 returns to phase 2 directly and passes succes to the grid.
            MenuPahse = 2;
            MenuNextPahse = 2;
            QManager.SetShowing();
            mGrid.BackToGrid(succes);
            
        }
    }

    public void SwitchSoun()
    {
        // Multiplying by -1 toggles between 1 and -1; the new value is saved before the button
        // sprite and AudioSource are updated.
        IsSoundOn *= -1;
        PlayerPrefs.SetInt("IsSoundOn", IsSoundOn);
        //going from the mute to sound 
        if (IsSoundOn == 1)
        {
            BtnSound.sprite = SoundOn;
            m_Audio.enabled = true;
        }
        else
        {
            BtnSound.sprite = SoundOff;
            m_Audio.enabled = false;
        }
    }
    public void Exit()
    {
        Application.Quit();
    }

    public void ShowHelp()
    {
        PopUpHelp.SetActive(true);
    }
    public void RateUs()
    {
        // The store page opens only when some network is reachable; otherwise the no-internet
        // popup is shown.
        if (!IsConnectedToInternet())
        {
            PopUpNoInternet.SetActive(true);
            return;
        }
        Application.OpenURL("market://details?id=com.ElriTia.Mashahir");
    }
    private bool IsConnectedToInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    private void GoToFade()
    {
        Color temp = Color.black;

        // Clearing startFadeIn lets a new fade-out interrupt a fade-in still in progress.
        startFadeIn = false;
        startFadeOut = true;
        Timer = 0.0f;
        temp.a = 0.0f;

        BackGround.color = temp;
        // Reactivated because FadeIn deactivates the background when it finishes.
        BackGround.gameObject.SetActive(true);
    }
}
