/*
 * Builds a crossword grid of letter cells for the current puzzle and turns finger drags across it
 * into word selections that open the question screen. GlobalInit lays out the horizontal words,
 * then the vertical ones, and reuses one Case where two words cross, so that cell sits in both
 * ListCaseH and ListCaseV. AddToSelection grows a drag, Update calls EndSelection when the touch
 * is released, and EndSelection extends the selection to the whole word with staggered delays.
 * When the delay counter returns to zero, RemoveFromDelayed either opens the question or, after
 * BackToGrid, clears the selection and checks whether the level is complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Grid : MonoBehaviour
{
	public GameObject CaseTpl;
	public QuestionManager ImageQuestion;
	public MainMenu mMenu;
	public GameObject PopUpRecap;
	public GameObject PopUpEnd;
	public Text Golds;
	public AudioSource A_Source;
	public AudioClip ClipRecap;

	public SaveManager mSaver;

	private PuzzleHandler PZ;

	/// <summary>
	/// Holds every cell of a horizontal word, and a crossing cell is also in ListCaseV. A word's
	/// cells are listed in increasing coordinate order, and EndSelection and ShowSpecialCase rely
	/// on this to treat the first match as the word's start.
	/// </summary>
	private List<Case> ListCaseH = new List<Case>(45);
	private List<Case> ListCaseV = new List<Case>(45);
	/// <summary>
	/// Holds the highlighted cells in the order they were added, so index 0 is where the drag
	/// began.
	/// </summary>
	private List<Case> SelectedCases = new List<Case>(30);
	/// <summary>
	/// Holds the offsets from the word start of letters already revealed in the selected word;
	/// these are handed to the question screen.
	/// </summary>
	private List<int> ShownCases = new List<int>(20);

	/// <summary>
	/// Stays true after EndSelection only when every letter of the selected word was already shown.
	/// It is passed to QuestionManager.ShowQuestion as isAnswred.
	/// </summary>
	private bool AlreadyAnswred = false;

	/// <summary>
	/// GridDimLine counts cells along x, since it divides the width and bounds the x loop.
	/// GridDimColumn counts cells along y.
	/// </summary>
	private int GridDimLine = 6;
	private int GridDimColumn = 6;
	/// <summary>
	/// These are fractions of the screen the grid may fill. GlobalInit resets them each time, then
	/// multiplies them by the screen size to get pixels.
	/// </summary>
	private float GridWidth = 0.90f;
	private float GridHeight = 0.70f;

	/// <summary>
	/// These hold the question of the word being selected along each axis. At most one is set at a
	/// time, and it fixes the drag direction.
	/// </summary>
	private int HQuestionID = -1;
	private int VQuestionID = -1;
	/// <summary>
	/// Set once two cells are selected and cleared by ShowQuestion. This is how RemoveFromDelayed
	/// tells a selection that is opening apart from one that is returning to the grid.
	/// </summary>
	private bool CanShowQuestion = false;

	/// <summary>
	/// Counts cell animations still pending. The question opens, or the grid is released, only when
	/// this drops back to zero.
	/// </summary>
	private int NbDelayed = 0;

	/// <summary>
	/// Start coordinate of the selected word after EndSelection; BackToGrid measures its
	/// deselection delays from here.
	/// </summary>
	private int FirstX = 0;
	private int FirstY = 0;

	/// <summary>
	/// While true, new drags and touch releases are ignored.
	/// </summary>
	private bool ModeImage = false;

	/// <summary>
	/// NbResponse counts answered words, and the level is complete when it equals NbQuestion.
	/// </summary>
	private int NbResponse = 0;
	private int NbQuestion = 0;

	/// <summary>
	/// Revealed-letter flags indexed as [global question id][offset from word start]. The array is
	/// 12 by 24, so ids must stay below 12 and offsets below 24.
	/// </summary>
	private bool[][] CaseSave;

	/// <summary>
	/// True when the puzzle being played is the newest unlocked level. On replayed levels every
	/// letter is shown and answers are not counted.
	/// </summary>
	private bool NewLevel = true;

	void Awake()
	{
		PZ = FindObjectOfType<PuzzleHandler>();
	}

	/// <summary>
	/// Destroys the previous cells, resets all selection state and rebuilds the grid, so it must
	/// run before each puzzle is played.
	/// </summary>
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

		foreach (var mCase in ListCaseH)
			Destroy(mCase.gameObject);

		ListCaseH.Clear();

		foreach (var mCase in ListCaseV)
			Destroy(mCase.gameObject);

		ListCaseV.Clear();

		SelectedCases.Clear();
		ShownCases.Clear();
		AlreadyAnswred = false;

		GridDimLine = 6;
		GridDimColumn = 6;
		GridWidth = 0.90f;
		GridHeight = 0.70f;

		HQuestionID = -1;
		VQuestionID = -1;
		CanShowQuestion = false;

		NbDelayed = 0;

		FirstX = 0;
		FirstY = 0;

		ModeImage = false;

		NbResponse = 0;
		NbQuestion = 0;

		

		// Saved hint reveals are reloaded here so that a level in progress keeps its earlier
		// hints.
		CaseSave = new bool[12][];
		for (int i = 0; i < CaseSave.Length; i++)
		{
			CaseSave[i] = new bool[24];
			mSaver.LoadBools("CaseSave_" + i, ref CaseSave[i]);
		}


		List<String> HoroufH = new List<string>(10);
		List<int> IDQuestH = new List<int>(10);
		List<int> LineH = new List<int>(10);
		List<int> ColumnH = new List<int>(10);

		List<String> HoroufV = new List<string>(10);
		List<int> IDQuestV = new List<int>(10);
		List<int> LineV = new List<int>(10);
		List<int> ColumnV = new List<int>(10);

		// Without a PuzzleHandler the word lists stay empty and no cell is created.
		if (PZ)
		{
			// FillColumns takes the column and line lists in the opposite order to FillLines,
			// because a vertical word has a fixed column and a starting line.
			GridDimLine = PZ.FillLines(ref HoroufH, ref IDQuestH, ref LineH, ref ColumnH);
			GridDimColumn = PZ.FillColumns(ref HoroufV, ref IDQuestV, ref ColumnV, ref LineV);
		}

		GridWidth *= Screen.width;
		GridHeight *= Screen.height;

		int HEmplasment = 0;
		int VEmplasment = 0;

		// calculer Width et Height d'une case a partir de la largeur de la grille

		float W = GridWidth / GridDimLine;

		// The cell side W is the smaller of the per-cell width and per-cell height, so square
		// cells fit both ways. For example, a 1000x1600 screen gives 900 by 1120 pixels, and with
		// 6 by 6 cells 150 is smaller than 186.7, so W = 150.
		if (W > (GridHeight / GridDimColumn))
		{
			W = GridHeight / GridDimColumn;
		}

		// Converts the cell size to anchor fractions, and BeginX/BeginY centre the grid. With the
		// numbers above, XAncMin = 1/6 and BeginX = 0, while YAncMin ≈ 0.134 and BeginY ≈ 0.098.
		float XAncMin = (W / GridWidth);

		float BeginX = (1 - (XAncMin * GridDimLine)) * 0.5f;
		if (BeginX < 0)
			BeginX *= -1;

		float YAncMin = (W / GridHeight);

		float BeginY = (1 - (YAncMin * GridDimColumn)) * 0.5f;
		if (BeginY < 0)
			BeginY *= -1;

		bool Answred = false;

		// Rows are walked upward from y = 0, and each row takes at most the next horizontal word.
		// LineH must therefore be sorted ascending with at most one word per row.
		for (int y = 0; y < GridDimColumn; y++)
		{
			if (HEmplasment < LineH.Count && (y == LineH[HEmplasment]))
			{
				// Horizontal words get global question ids 0, 1, 2 in row order, and vertical
				// words continue after them.
				Answred = ImageQuestion.IsQuestionAnswred(HEmplasment);
				if (Answred && NewLevel) NbResponse++;

				if (!NewLevel) Answred = true;

				int StringLength = HoroufH[HEmplasment].Length;

				for (int x = ColumnH[HEmplasment]; x < ColumnH[HEmplasment] + StringLength; x++)
				{
					// A letter revealed earlier with a paid hint stays visible.
					bool CaseShowen = Answred;
					if (!Answred)
						CaseShowen = IsCaseSpecialShown(HEmplasment, x - ColumnH[HEmplasment]);

					// Letters are placed in reverse, so the word's last character goes to the
					// leftmost cell. For a 4-letter word starting at column 1, x = 1 gets index 3
					// and x = 4 gets index 0, so the word reads right to left.
					int ConvertedIdx = StringLength - 1 - (x - ColumnH[HEmplasment]);

					// Anchors count from the bottom-left of the parent, so y = 0 is the bottom
					// row.
					Vector2 BL = new Vector2(BeginX + (XAncMin * (x)), BeginY + (YAncMin * y));
					Vector2 TR = new Vector2(BeginX + (XAncMin * (x + 1)), BeginY + (YAncMin * (y + 1)));

					CreateCase(BL, TR, x, y, HoroufH[HEmplasment][ConvertedIdx].ToString(), IDQuestH[HEmplasment], -1, HEmplasment, CaseShowen);
				}

				HEmplasment++;
			}
		}


		// Uses the same scheme for columns: one vertical word per column, with ColumnV sorted
		// ascending.
		for (int x = 0; x < GridDimLine; x++)
		{
			if (VEmplasment < ColumnV.Count && (x == ColumnV[VEmplasment]))
			{
				// The global id comes after all horizontal words. For example, with 3 horizontal
				// words the first vertical one is question 3.
				Answred = ImageQuestion.IsQuestionAnswred(HEmplasment + VEmplasment);
				if (Answred && NewLevel) NbResponse++;

				if (!NewLevel) Answred = true;

				int StringLength = HoroufV[VEmplasment].Length;

				for (int y = LineV[VEmplasment]; y < LineV[VEmplasment] + StringLength; y++)
				{
					bool CaseShowen = Answred;
					if (!Answred)
						CaseShowen = IsCaseSpecialShown(HEmplasment + VEmplasment, y - LineV[VEmplasment]);

					// The last character goes to the lowest cell, so a vertical word reads top to
					// bottom.
					int ConvertedIdx = StringLength - 1 - (y - LineV[VEmplasment]);

					Vector2 BL = new Vector2(BeginX + (XAncMin * (x)), BeginY + (YAncMin * y));
					Vector2 TR = new Vector2(BeginX + (XAncMin * (x + 1)), BeginY + (YAncMin * (y + 1)));

					CreateCase(BL, TR, x, y, HoroufV[VEmplasment][ConvertedIdx].ToString(), -1, IDQuestV[VEmplasment], HEmplasment + VEmplasment, CaseShowen);

				}

				VEmplasment++;
			}
		}

		NbQuestion = HEmplasment + VEmplasment;
	}

	void Update()
	{
		// Only the release of the first touch matters; it finishes the drag.
		if (!ModeImage && Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				EndSelection();
			}
		}
	}

	/// <summary>
	/// Creates the cell at (Idx, Idy) or, if a cell already exists there, attaches the other
	/// direction to it. Exactly one of HQuest and VQuest is expected to be -1, and ISH picks the
	/// list.
	/// </summary>
	private void CreateCase(Vector2 AnchorMin, Vector2 AnchorMax, int Idx, int Idy, String harf, int HQuest, int VQuest, int GlobalQuest, bool Answered)
	{
		bool ISH = (HQuest != -1);

		Case mCase = null;

		for (int i = 0; i < ListCaseH.Count; i++)
		{
			if (ListCaseH[i].IDX == Idx && ListCaseH[i].IDY == Idy)
			{
				mCase = ListCaseH[i];
				break;
			}
		}

		// A match in ListCaseV overrides one from ListCaseH, since a crossing cell is the same
		// object in both.
		for (int i = 0; i < ListCaseV.Count; i++)
		{
			if (ListCaseV[i].IDX == Idx && ListCaseV[i].IDY == Idy)
			{
				mCase = ListCaseV[i];
				break;
			}
		}

		if (mCase != null)
		{
			// Sharing happens only when the existing cell and the new word cover opposite
			// directions and carry the same letter. Otherwise an error is logged and nothing is
			// created.
			if ((HQuest == -1 && mCase.IDQuestionH != -1) || (HQuest != -1 && mCase.IDQuestionH == -1))
			{
				if ((VQuest == -1 && mCase.IDQuestionV != -1) || (VQuest != -1 && mCase.IDQuestionV == -1))
				{
					if (harf.Equals(mCase.Harf))
					{
						if (mCase.IDQuestionV == -1)
						{
							mCase.IdGQuestionV = GlobalQuest;
							mCase.IDQuestionV = VQuest;
							// The shared cell is revealed if either of its words is answered, and
							// the second word never hides it again.
							if (Answered)
							{
								mCase.ShowHarf(Answered, false);
							}
							ListCaseV.Add(mCase);
						}
						else
						{
							mCase.IdGQuestionH = GlobalQuest;
							mCase.IDQuestionH = HQuest;
							if (Answered)
							{
								mCase.ShowHarf(Answered, false);
							}
							ListCaseH.Add(mCase);
						}

						return;
					}
					else
					{
						print("ERROR... new harf = " + harf + "differ Found.Harf = " + mCase.Harf);
						return;
					}
				}
			}

			print("ERROR... double question");

			return;
		}

		// Once the initial capacity of 45 is reached, capacity grows by one slot at a time.
		if (ISH && ListCaseH.Count >= ListCaseH.Capacity)
			ListCaseH.Capacity = ListCaseH.Capacity + 1;

		if (!ISH && ListCaseV.Count >= ListCaseV.Capacity)
			ListCaseV.Capacity = ListCaseV.Capacity + 1;

		// The new cell is parented without keeping its world position. A zero sizeDelta makes it
		// fill its anchor rectangle exactly.
		GameObject Tmp = (GameObject)Instantiate(CaseTpl, Vector3.zero, Quaternion.identity);
		Tmp.transform.SetParent(this.transform, false);

		RectTransform RECT = (RectTransform)Tmp.transform;

		RECT.anchorMin = AnchorMin;
		RECT.anchorMax = AnchorMax;

		RECT.sizeDelta = Vector2.zero;

		Case TmpCaseScript = Tmp.GetComponent<Case>();

		if (TmpCaseScript)
		{
			TmpCaseScript.IDQuestionH = HQuest;
			TmpCaseScript.IDQuestionV = VQuest;
			TmpCaseScript.IDX = Idx;
			TmpCaseScript.IDY = Idy;
			TmpCaseScript.SetHarf(harf, Answered);
			TmpCaseScript.Manager = this;

			if (ISH)
			{
				TmpCaseScript.IdGQuestionH = GlobalQuest;
				ListCaseH.Add(TmpCaseScript);
			}
			else
			{
				TmpCaseScript.IdGQuestionV = GlobalQuest;
				ListCaseV.Add(TmpCaseScript);
			}
		}
	}

	/// <summary>
	/// Unhighlights every selected cell and clears the direction, so the next drag starts fresh.
	/// </summary>
	private void CancelSelection()
	{
		for (int i = 0; i < SelectedCases.Count; i++)
		{
			SelectedCases[i].Selecet(false);
		}

		SelectedCases.Clear();
		ShownCases.Clear();
		AlreadyAnswred = false;

		HQuestionID = -1;
		VQuestionID = -1;
		FirstX = 0;
		FirstY = 0;

		CanShowQuestion = false;
	}

	private void EndSelection()
	{
		// A drag of fewer than two cells is cancelled instead.
		if (CanShowQuestion)
		{
			// Blocks further drags while the word animates and the question is shown.
			ModeImage = true;

			if (HQuestionID != -1)
			{
				// The selection may run either way, so its ends are ordered with min and max. For
				// example, a word covering x = 1..5 with cells 4 then 3 selected gives FirstX = 3
				// and LX = 4. Cells 1 and 2 then get delays 2 and 1, cell 5 gets delay 1, and
				// FirstX ends as 1.
				FirstX = Mathf.Min(SelectedCases[0].IDX, SelectedCases[SelectedCases.Count - 1].IDX);
				int LX = Mathf.Max(SelectedCases[0].IDX, SelectedCases[SelectedCases.Count - 1].IDX);

				int MinX = FirstX;

				int FCaseIdx = -1;

				// The word is assumed answered until an unshown letter turns up.
				AlreadyAnswred = true;

				for (int i = 0; i < ListCaseH.Count; i++)
				{
					if (ListCaseH[i].IDQuestionH == HQuestionID)
					{
						// The first matching cell is the word's start, so ShownCases offsets match
						// the CaseSave indexing.
						if (FCaseIdx == -1)
							FCaseIdx = ListCaseH[i].IDX;

						if (ListCaseH[i].IsShown())
							ShownCases.Add(ListCaseH[i].IDX - FCaseIdx);
						else
							AlreadyAnswred = false;

						if (ListCaseH[i].IDX < FirstX)
						{
							if (ListCaseH[i].IDX < MinX)
							{
								MinX = ListCaseH[i].IDX;
							}

							ListCaseH[i].DelayedSelecet((FirstX - ListCaseH[i].IDX), true);

							if (SelectedCases.Contains(ListCaseH[i]))
							{
								print("ERROR... Num 1");
							}
							else
							{
								AddToSelectionList(ListCaseH[i]);
							}

						}
						else if (ListCaseH[i].IDX > LX)
						{
							ListCaseH[i].DelayedSelecet((ListCaseH[i].IDX - LX), true);

							if (SelectedCases.Contains(ListCaseH[i]))
							{
								print("ERROR... Num 2");
							}
							else
							{
								AddToSelectionList(ListCaseH[i]);
							}
						}
					}
				}

				FirstX = MinX;
			}
			else if (VQuestionID != -1)
			{
				FirstY = Mathf.Min(SelectedCases[0].IDY, SelectedCases[SelectedCases.Count - 1].IDY);
				int LY = Mathf.Max(SelectedCases[0].IDY, SelectedCases[SelectedCases.Count - 1].IDY);

				int MinY = FirstY;

				int FCaseIdx = -1;

				AlreadyAnswred = true;

				for (int i = 0; i < ListCaseV.Count; i++)
				{
					if (ListCaseV[i].IDQuestionV == VQuestionID)
					{
						if (FCaseIdx == -1)
							FCaseIdx = ListCaseV[i].IDY;

						if (ListCaseV[i].IsShown())
							ShownCases.Add(ListCaseV[i].IDY - FCaseIdx);
						else
							AlreadyAnswred = false;

						if (ListCaseV[i].IDY < FirstY)
						{
							if (ListCaseV[i].IDY < MinY)
								MinY = ListCaseV[i].IDY;

							ListCaseV[i].DelayedSelecet((FirstY - ListCaseV[i].IDY), true);

							if (SelectedCases.Contains(ListCaseV[i]))
							{
								print("ERROR... Num 3");
							}
							else
							{
								AddToSelectionList(ListCaseV[i]);
							}
						}
						else if (ListCaseV[i].IDY > LY)
						{
							ListCaseV[i].DelayedSelecet((ListCaseV[i].IDY - LY), true);


							if (SelectedCases.Contains(ListCaseV[i]))
							{
								print("ERROR... Num 4");
							}
							else
							{
								AddToSelectionList(ListCaseV[i]);
							}

						}
					}
				}

				FirstY = MinY;

			}
			else
			{
				print("ERROR... Num 5");
			}

			// With no delayed cells the question opens now. Otherwise RemoveFromDelayed opens it
			// when the last delay ends, because CanShowQuestion is still true.
			if (NbDelayed == 0)
			{
				ShowQuestion();
			}
		}
		else
		{
			CancelSelection();
		}


	}

	/// <summary>
	/// Drag handler: a cell joins only if it neighbours the last selected cell in the same word;
	/// the first neighbour fixes the direction. Re-entering an already selected cell drops the last
	/// selected one, so dragging back shortens the selection, and at one cell or fewer the
	/// direction is cleared.
	/// </summary>
	public void AddToSelection(Case _Case)
	{
		if (ModeImage)
			return;

		int NbrElements = SelectedCases.Count;

		if (!SelectedCases.Contains(_Case))
		{
			if (NbrElements >= 2)
				print("hna");

			// The first touched cell is always taken. The checks below then compare it with
			// itself, so nothing more is added in this call.
			if (NbrElements == 0)
			{
				ShownCases.Clear();
				AlreadyAnswred = false;
				AddToSelectionList(_Case);
				NbrElements++;
			}

			// A crossing cell passes both list tests. The horizontal test runs first, and once it
			// succeeds HQuestionID blocks the vertical one.
			if (VQuestionID == -1)
			{
				if (ListCaseH.Contains(_Case))
				{
					// A cell is adjacent when both cells share a horizontal question and their x
					// values differ by exactly one.
					int _CaseIdx = SelectedCases[NbrElements - 1].IDX;

					if (SelectedCases[NbrElements - 1].IDQuestionH == _Case.IDQuestionH)
					{
						if (_CaseIdx == _Case.IDX + 1 || _CaseIdx == _Case.IDX - 1)
						{
							HQuestionID = _Case.IDQuestionH;
							AddToSelectionList(_Case);

							NbrElements++;

						}

					}
				}
			}

			if (HQuestionID == -1)
			{
				if (ListCaseV.Contains(_Case))
				{
					int _CaseIdY = SelectedCases[NbrElements - 1].IDY;

					if (SelectedCases[NbrElements - 1].IDQuestionV == _Case.IDQuestionV)
					{
						if (_CaseIdY == _Case.IDY + 1 || _CaseIdY == _Case.IDY - 1)
						{
							VQuestionID = _Case.IDQuestionV;
							AddToSelectionList(_Case);

							NbrElements++;

						}
					}
				}
			}

			if (!CanShowQuestion && NbrElements >= 2)
			{
				CanShowQuestion = true;
			}
		}
		else
		{
			if (NbrElements > 1)
			{
				SelectedCases[NbrElements - 1].Selecet(false);
				SelectedCases.RemoveAt(NbrElements - 1);
				NbrElements--;

				if (NbrElements <= 1)
				{
					HQuestionID = -1;
					VQuestionID = -1;

					CanShowQuestion = false;
				}
			}
		}
	}

	/// <summary>
	/// Takes the global id from the first selected cell. Clearing CanShowQuestion makes the next
	/// zero of the delay counter release the grid instead of reopening the question.
	/// </summary>
	private void ShowQuestion()
	{
		CanShowQuestion = false;
		ModeImage = true;

		mMenu.OnGoNext();

		int GlobalId = (HQuestionID != -1) ? SelectedCases[0].IdGQuestionH : SelectedCases[0].IdGQuestionV;
		ImageQuestion.ShowQuestion((HQuestionID != -1) ? HQuestionID : VQuestionID, GlobalId, ShownCases, AlreadyAnswred);
	}

	private void AddToSelectionList(Case _Case)
	{
		SelectedCases.Add(_Case);
		_Case.Selecet(true);
	}

	public void AddToDelayed()
	{
		NbDelayed++;
	}

	public void RemoveFromDelayed()
	{
		NbDelayed--;

		// Extra calls are clamped to zero and logged.
		if (NbDelayed < 0)
		{
			NbDelayed = 0;
			print("Ma hada");
		}

		if (NbDelayed <= 0)
		{
			// Zero pending means either the word-expansion animation has ended or the deselection
			// after BackToGrid has.
			ModeImage = false;

			if (CanShowQuestion)
			{
				ShowQuestion();
			}
			else
			{
				CancelSelection();

				// The level is complete when every word is answered. The player gets 100 gold, the
				// next level is unlocked and the saved question, hint and letter flags are wiped.
				// The recap popup is shown, or the end popup once ProgressLevel reaches 19.
				if (NbResponse == NbQuestion)
				{
					GameManager.GoldScore += 100;
					GameManager.SetProgressLevel(GameManager.ProgressLevel + 1);
					Golds.text = GameManager.GoldScore.ToString();
					ImageQuestion.ResetSavePref();
					for (int i = 0; i < CaseSave.Length; i++)
					{
						mSaver.ResetBools("CaseSave_" + i, ref CaseSave[i]);
					}

					if (GameManager.ProgressLevel < 19)
					{
						A_Source.PlayOneShot(ClipRecap);
						PopUpRecap.SetActive(true);
					}
					else
					{
						A_Source.PlayOneShot(ClipRecap);
						PopUpEnd.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Unhighlights the selection with delays counted from the word start, so the change ripples
	/// along the word. With write true it also reveals every letter and marks the word answered by
	/// increasing NbResponse and setting and saving Quests for its global id. An empty selection
	/// changes nothing.
	/// </summary>
	public void BackToGrid(bool write)
	{
		int GlobalId = -1;

		for (int i = 0; i < SelectedCases.Count; i++)
		{
			if (HQuestionID != -1)
			{
				SelectedCases[i].DelayedSelecet((SelectedCases[i].IDX - FirstX), false);

				if (write)
				{
					SelectedCases[i].ShowHarf(true, true);
					GlobalId = SelectedCases[i].IdGQuestionH;
				}
			}
			else if (VQuestionID != -1)
			{
				SelectedCases[i].DelayedSelecet((SelectedCases[i].IDY - FirstY), false);

				if (write)
				{
					SelectedCases[i].ShowHarf(true, true);
					GlobalId = SelectedCases[i].IdGQuestionV;
				}
			}
		}

		if (GlobalId != -1)
		{
			NbResponse++;
			ImageQuestion.Quests[GlobalId] = true;
			ImageQuestion.SavePref();
		}
	}

	/// <summary>
	/// Reveals the letter at offset Id from the start of the selected word and records it in
	/// CaseSave, so GlobalInit shows it again later. Id uses the same offsets as ShownCases.
	/// </summary>
	public void ShowSpecialCase(int Id)
	{
		int GlobalId = -1;

		if (HQuestionID != -1)
		{
			int BeginIdx = -1;
			for (int i = 0; i < ListCaseH.Count; i++)
			{
				if (ListCaseH[i].IDQuestionH == HQuestionID)
				{
					GlobalId = ListCaseH[i].IdGQuestionH;

					if (BeginIdx == -1)
						BeginIdx = ListCaseH[i].IDX;

					if (Id == ListCaseH[i].IDX - BeginIdx)
					{
						ListCaseH[i].ShowHarf(true, false);
					}
				}
			}
		}
		else if (VQuestionID != -1)
		{

			int BeginIdy = -1;

			for (int i = 0; i < ListCaseV.Count; i++)
			{
				if (ListCaseV[i].IDQuestionV == VQuestionID)
				{
					GlobalId = ListCaseV[i].IdGQuestionV;

					if (BeginIdy == -1)
						BeginIdy = ListCaseV[i].IDY;

					if (Id == ListCaseV[i].IDY - BeginIdy)
					{
						ListCaseV[i].ShowHarf(true, false);
					}
				}
			}
		}

		// Gold is charged only if a cell of the selected word was found. Any cell of the word
		// supplies the global id, since all its cells share it.
		if (GlobalId != -1)
		{
			GameManager.GoldScore -= 20;
			GameManager.SaveGame = true;
			Golds.text = GameManager.GoldScore.ToString();
			CaseSave[GlobalId][Id] = true;
			mSaver.SaveBools("CaseSave_" + GlobalId, CaseSave[GlobalId]);
		}

	}

	/// <summary>
	/// Uses the same [global id][offset] indexing as ShowSpecialCase.
	/// </summary>
	private bool IsCaseSpecialShown(int IdGlobal, int IdCase)
	{
		return CaseSave[IdGlobal][IdCase];
	}

	/// <summary>
	/// Flags every cell for its exit animation; crossing cells are reached through both lists.
	/// </summary>
	public void PlayAnimBack()
	{
		foreach (var mCase in ListCaseH)
		{
			mCase.PlayAnimExit = true;
		}

		foreach (var mCase in ListCaseV)
		{
			mCase.PlayAnimExit = true;
		}
	}

}
