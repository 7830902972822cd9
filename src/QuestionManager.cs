/*
 * Runs the question panel. It fades all child graphics in and out and shows the question's
 * drawing, keyboard, typing zone and three paid hints. It also keeps flags for answered questions
 * and used hints. Grid calls ShowQuestion, which opens the panel through SetShowing; Update then
 * advances the fade, and at full opacity the drawing starts growing. Quests holds 8 questions and
 * Helps holds 3 hints each, indexed by global question id. Flags are loaded and saved only on the
 * newest level, and replayed levels mark everything done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Classe Gerant l'affichage du Cadre entier
public class QuestionManager : MonoBehaviour
{
	public ImageAnimation MainImage;
	public TypingZone ZoneTyp;
	public KeyBoard m_KeyBoard;
    public Grid mGrid;
    public Text Golds;

    public GameObject[] InfosBG;
	public Button[] InfosButtons;
    public Text[] InfosTexts;

	public MainMenu m_Menu;

	public SaveManager mSaver;

	public VideoManager V_Manager;

	private PuzzleHandler PZ;

	private Graphic[] Graphics;
	private float[] Alphas;

	private int CurrentGlobalQuest = -1;
	[HideInInspector]
	public bool[] Quests;
	private bool[] Helps;

    private bool isShowing = false;
	private bool isHiding = false;
	private float Timer = 0.0f;

    private bool NewLevel = true;

    void Awake()
    {
		PZ = FindObjectOfType<PuzzleHandler>();

		Quests = new bool[8];
		Helps = new bool[24];

        // get all components in child that has graphic component
        Graphics = GetComponentsInChildren<Graphic>();
		// Each graphic's designed alpha is kept as the ceiling for fading, and all graphics start
		// invisible.
		Alphas = new float[Graphics.Length];
		
        // initialization : make the grapics transparent
        for (int i = 0; i < Graphics.Length; i++)
		{
			Color TmpColor = Graphics[i].color;
			Alphas[i] = TmpColor.a;

			TmpColor.a = 0;
			Graphics[i].color = TmpColor;
		}

	}

    public void GlobalInit()
    {
		if (PuzzleHandler.s_CurrentPuzzle == GameManager.ProgressLevel)
		{
			NewLevel = true;
		}
		else
		{
			NewLevel = false;
		}

		// On a replayed level everything is preset to answered and used. On a new level the flags
		// are cleared, then overwritten with saved values by LoadPref.
		for (int i = 0; i < Quests.Length; i++)
		{
			Quests[i] = !NewLevel;
		}

		for (int i = 0; i < Helps.Length; i++)
		{
			Helps[i] = !NewLevel;
		}

		LoadPref();

		// Reinitialize transparency of the Image to zero
		for (int i = 0; i < Graphics.Length; i++)
		{
			Color TmpColor = Graphics[i].color;
			TmpColor.a = 0;
			Graphics[i].color = TmpColor;
		}

        // The panel stays hidden until ShowQuestion.
        gameObject.SetActive(false);
    }
	
	void Update ()
    {
        if (isShowing)
        {
            UpdateShowing();
        }
        else if (isHiding)
        {
            UpdateHiding();
        }
    }

    public void ShowQuestion(int QuestId, int GlobalQuest, List<int> _shown, bool isAnswred)
    {
        Golds.text = GameManager.GoldScore.ToString();
        SetShowing();
        MainImage.m_Image.sprite = PZ.GetImageById(QuestId);
		MainImage.InitImage();
        m_KeyBoard.Initialize(PZ.GetNameById(QuestId), QuestId, isAnswred);
        // The typing zone also gets the offsets of letters already revealed on the grid.
        ZoneTyp.Initialize(PZ.GetNameById(QuestId), PZ.GetFassilaById(QuestId), _shown);

		CurrentGlobalQuest = GlobalQuest;

		for (int i = 0; i < 3; i++)
		{
            // A hint button is active only if the question is unanswered and that hint has not
            // been bought. The index is CurrentGlobalQuest × 3 + i; for example, question 2, hint
            // 1 gives 7.
            InfosButtons[i].interactable = (isAnswred) ? false : !Helps[CurrentGlobalQuest * 3 + i];
            InfosBG[i].SetActive(isAnswred ? false : !Helps[CurrentGlobalQuest * 3 + i]);
            InfosTexts[i].text = PZ.GetInfoById(QuestId, i);
        }
    }

	public void RightAnswer()
	{
        m_Menu.OnGoBack(true);
	}

	// This function either will show the UI or Hide it 
	public void SetShowing()
    {
        // If the panel is active it starts fading out; otherwise it is activated and starts fading
        // in.
        if(gameObject.activeSelf)
        {
            isShowing = false;
			isHiding = true;
        }
        else
        {
            isShowing = true;
			isHiding = false;
			gameObject.SetActive(true);
        }
    }

	// Sauvgarder l'etat courant dans les preferences
	public void SavePref()
	{
        if(!NewLevel)
        {
            return;
        }

        mSaver.SaveBools("BoolQuestion", Quests);
		mSaver.SaveBools("BoolHelps", Helps);
	}

	// Charger l'etat depuis les preferences
	public void LoadPref()
	{
        if (!NewLevel)
        {
            return;
        }
        
        mSaver.LoadBools("BoolQuestion", ref Quests);
		mSaver.LoadBools("BoolHelps", ref Helps);
	}

    public void ResetSavePref()
    {
        mSaver.ResetBools("BoolQuestion", ref Quests);
        mSaver.ResetBools("BoolHelps", ref Helps);
    }

	// Verifier si la quetion a ete reponde ou non
	public bool IsQuestionAnswred(int Id)
	{
		// Ids beyond the array are logged and treated as unanswered.
		if(Id < Quests.Length)
			return Quests[Id];

        print("Id >= Quests.Length");
        return false;
	}

	// Affichage de l'info
	public void ShowInfo(int Id)
	{
        // Hint 2 costs 40 gold and the others cost 20. Without enough gold a video is offered
        // instead.
        int Cost = 20;
        if(Id==2)
        {
            Cost = 40;
        }

        if (GameManager.GoldScore >= Cost)
        {
            GameManager.GoldScore -= Cost;
            GameManager.SaveGame = true;
            Golds.text = GameManager.GoldScore.ToString();
            InfosButtons[Id].interactable = false;
            InfosBG[Id].SetActive(false);
            Helps[CurrentGlobalQuest * 3 + Id] = true;

            SavePref();
        }
        else
        {
            AskShowVideo();
        }
	}

	public void AskShowVideo()
	{
        V_Manager.ShowVideo();
	}

    private void UpdateShowing()
    {
		// The timer grows by 8 per second, so a fade lasts about an eighth of a second, and no
		// alpha exceeds its designed value.
		Timer += 8 * Time.deltaTime;
		Color TmpColor = Color.white;

		if (Timer < 1.0f)
		{
			for (int i = 0; i < Graphics.Length; i++)
			{
				TmpColor = Graphics[i].color;
				TmpColor.a = Mathf.Min(Timer, Alphas[i]);
				Graphics[i].color = TmpColor;
			}
		}
		else
		{
			// At full opacity the drawing begins its grow animation.
			MainImage.StartShow();
			isShowing = false;
			Timer = 0.0f;
			for (int i = 0; i < Graphics.Length; i++)
			{
				TmpColor = Graphics[i].color;
				TmpColor.a = Mathf.Min(1.0f, Alphas[i]);
				Graphics[i].color = TmpColor;
			}
		}

	}

    private void UpdateHiding()
    {
		Timer += 8 * Time.deltaTime;
		Color TmpColor = Color.white;

		if (Timer < 1.0f)
		{
			for (int i = 0; i < Graphics.Length; i++)
			{
				TmpColor = Graphics[i].color;
				TmpColor.a = Mathf.Min(1 - Timer, Alphas[i]);
				Graphics[i].color = TmpColor;
			}
		}
		else
		{
			isHiding = false;
			Timer = 0.0f;
			for (int i = 0; i < Graphics.Length; i++)
			{
				TmpColor = Graphics[i].color;
				TmpColor.a = 0;
				Graphics[i].color = TmpColor;
			}

			// The panel is deactivated once fully transparent, so the next SetShowing fades it in
			// again.
			gameObject.SetActive(false);
		}
	}

}
