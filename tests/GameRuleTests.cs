/*
 * Checks single game rules by playing commands through the built scene: crossing words sharing or
 * skipping a cell, which drags select a word, typing-zone layout and revealed letters, the
 * keyboard's letters, replayed levels and failed videos. Each test calls Start, sometimes with
 * key=value settings, then asserts on the screen text that Do returns or on the scripts' fields.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, in the game's scene.</summary>
public class GameRuleTests : SceneTest
{
	/// <summary>
	/// Single throws unless exactly one Case sits at the coordinates, so it also catches duplicated
	/// cells.
	/// </summary>
	Case Cell(int x, int y) => Scene.Grid.GetComponentsInChildren<Case>().Single(c => c.IDX == x && c.IDY == y);

	[Fact]
	public void GridCrossingKeepsOneCellForBothWords()
	{
		Start();
		Do("play", "level 0");
		Assert.Equal(11, Scene.Grid.GetComponentsInChildren<Case>().Length);
		// Cell (1,1) belongs to horizontal word 0 and vertical word 1, and holds their shared
		// letter.
		Assert.Equal((0, 1, "و"), (Cell(1, 1).IDQuestionH, Cell(1, 1).IDQuestionV, Cell(1, 1).Harf));
	}

	[Fact]
	public void GridSkipsACrossingWhoseLettersDiffer()
	{
		Start();
		// Changing name 1 before the level loads makes its letter at the crossing differ. The cell
		// then keeps only word 0, with IDQuestionV -1, and the cell count stays 11.
		Scene.Puzzles.CelebrityDatas.Names[1] = "امكلثزم";
		Do("play", "level 0");
		Assert.Equal(11, Scene.Grid.GetComponentsInChildren<Case>().Length);
		Assert.Equal((0, -1, "و"), (Cell(1, 1).IDQuestionH, Cell(1, 1).IDQuestionV, Cell(1, 1).Harf));
	}

	[Fact]
	public void GridSelectionNeedsNeighboursOfOneWord()
	{
		Start();
		Do("play", "level 0");
		// Cells two apart, or a path that returns to its start, open nothing; two adjacent cells
		// of one word open that word.
		Assert.DoesNotContain("question", Do("drag 0,1 2,1"));
		Assert.DoesNotContain("question", Do("drag 0,1 1,1 0,1"));
		Assert.Contains("question: picture of ام كلثوم", Do("drag 1,1 1,2"));
		Assert.Contains("question: picture of فيروز", Do("back", "drag 1,1 0,1"));
	}

	[Fact]
	public void TypingZoneLaysOutOneOrTwoPartsOnOneRow()
	{
		Start();
		Do("play", "level 0");
		Assert.Contains("line 1: _____\nkeys", Do("drag 0,1 1,1"));
		Do(Key("ف"), Key("ي"), Key("ر"), Key("و"), Key("ز"));
		// After the first word is answered, the second shows as two parts on one line, split by a
		// space, with the shared letter already in its box.
		Assert.Contains("line 1: _و___ __\nkeys", Do("drag 1,3 1,2"));
	}

	[Fact]
	public void TypingZonePutsRevealedLettersOfTwoRowsInTheirBoxes()
	{
		Start("ProgressLevel=5");
		Do("play", "level 5");
		Solve(5);
		Start("ProgressLevel=5", "BoolQuestion_1=1", "BoolQuestion_2=1");
		var screen = Do("play", "level 5", "drag 0,1 1,1");
		Assert.Contains("line 1: ___ح_\nline 2: __و__\n", screen);
		screen = Do("letter");
		Assert.Contains("line 1: ___حم\n", screen);
		// The revealed letters show both in the typing line and in the grid row.
		Assert.Contains("\n##و#####حم\n", screen);
	}

	[Fact]
	public void KeyBoardHoldsEveryLetterOfEachName()
	{
		Start();
		Do("play", "level 0", "drag 0,1 1,1");
		var names = Scene.Puzzles.CelebrityDatas.Names;
		for (int id = 0; id < names.Length; id++)
		{
			Scene.Keys.Initialize(names[id], id, false);
			var keys = Scene.Keys.m_Buttons.Where(b => b.gameObject.activeSelf).Select(b => b.GetComponentInChildren<Text>().text).ToList();
			Assert.Equal(16, keys.Count);
			// Removing one key per letter checks counts too: a letter that appears twice in a name
			// needs two keys.
			Assert.All(names[id], letter => Assert.True(keys.Remove(letter.ToString()), names[id]));
		}
	}

	[Fact]
	public void QuestionManagerCountsAReplayedLevelAsAnswered()
	{
		Start("ProgressLevel=1");
		var screen = Do("play", "level 0", "drag 1,3 1,2");
		Assert.Contains("gold: 100\n", screen);
		Assert.Contains("hint 0: مطربة مصرية\nhint 1: لقبت بكوكب الشرق\nhint 2: غنت الاطلال\nline 1: موثلك ما\nkeys: \n", screen);
		Assert.False(Scene.Keys.HelpBtn.interactable);
		Assert.True(Scene.Question.IsQuestionAnswred(7));
		Assert.False(Scene.Question.IsQuestionAnswred(8));
	}

	[Fact]
	public void AdsManagerReportsAVideoThatCannotLoadAsAFailure()
	{
		Start();
		AdsManager.Instance.ShowRewardBasedVideo(Scene.Question.V_Manager.gameObject);
		// "wait 0" still runs the default 3 seconds of frames, enough for the failure popup to
		// open.
		Assert.Contains("popups: video failure", Do("wait 0"));
	}
}
