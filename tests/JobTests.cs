/*
 * Plays each job end to end through GameScene: restoring at start, menu buttons, level select with
 * locks and ads, drawing the grid, drag selection, the question panel, typing answers, buying
 * hints and letters, going back, finishing levels, rewarded videos and progress across restarts.
 * Each test starts the scene, sometimes with key=value settings, and sends command lines through
 * Do. It then asserts on the screen text, the printed log or the saved values.
 */
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test for each job of the game, played through the example's scene.</summary>
public class JobTests : SceneTest
{
	/// <summary>
	/// Level 0's grid as GridRows prints it, 7 rows of 5 with the top row first and every letter
	/// hidden; Revealed is the same grid solved.
	/// </summary>
	const string Hidden = ".#...\n.#...\n.#...\n.#...\n.#...\n#####\n.#...";
	const string Revealed = ".ا...\n.م...\n.ك...\n.ل...\n.ث...\nزوريف\n.م...";

	[Fact]
	public void StartRestoresTheSavedGameAndFadesTheMenuIn()
	{
		Start("GoldScore=250", "ProgressLevel=2", "IsSoundOn=-1");
		// Right after start the fade is opaque and the menu reports fading; after a wait, the fade
		// is gone.
		Assert.StartsWith("screen: menu, sound off, fading\ngold: 250\n", Scene.Show());
		Assert.Equal(1, Scene.Menu.BackGround.color.a);
		Assert.StartsWith("screen: menu, sound off\ngold: 250\n", Do("wait 0"));
		Assert.False(Scene.Menu.m_Audio.enabled);
		// With ProgressLevel 2, levels 0 and 1 show a star, level 2 an empty star and the rest are
		// locked.
		Assert.Contains("levels: **o#", Do("play"));
	}

	[Fact]
	public void MenuButtons()
	{
		Start();
		Assert.Contains("popups: help", Do("help"));
		Do("back", "rate");
		Assert.Contains("opened market://", Printed.ToString());
		Assert.Contains("popups: no internet", Do("offline", "rate"));
		Assert.StartsWith("screen: menu, sound off", Do("back", "sound"));
		Assert.False(Scene.Menu.m_Audio.enabled);
		Start();
		Assert.StartsWith("screen: menu, sound off", Scene.Show());
		Assert.StartsWith("screen: level select", Do("play"));
		Assert.EndsWith("ad: banner shown at Top\n", Printed.ToString());
		Do("back", "back");
		// From level select, one back returns to the menu and a second back quits.
		Assert.True(EngineHost.HasQuit);
		Start();
		Do("exit");
		Assert.True(EngineHost.HasQuit);
	}

	[Fact]
	public void LevelSelect()
	{
		Start("ProgressLevel=2");
		Assert.Contains("levels: **o################\n", Do("play"));
		// Level 3 is past progress 2, so it opens the locked popup instead of the puzzle.
		Assert.StartsWith("screen: level select\ngold: 100\npopups: locked", Do("level 3"));
		Do("back", "level 2", "back", "level 0", "back");
		Assert.DoesNotContain("interstitial", Printed.ToString());
		Assert.StartsWith("screen: puzzle", Do("level 1"));
		Assert.Contains("ad: interstitial shown", Printed.ToString());
		Do("back", "level 1");
		// Levels 0 and 2 show no interstitial, while level 1 shows one each time it opens.
		Assert.Equal(2, Printed.ToString().Split("interstitial shown").Length - 1);
		Assert.StartsWith("screen: menu", Do("back", "back"));
		Assert.EndsWith("ad: banner hidden\n", Printed.ToString());
	}

	[Fact]
	public void GridIsDrawnFromTheLevelData()
	{
		Start();
		Do("play", "level 0");
		Assert.Equal(Hidden, Grid);
		Start("ProgressLevel=1");
		Do("play", "level 0");
		Assert.Equal(Revealed, Grid);
	}

	[Fact]
	public void DraggingTwoCellsOfAWordOpensItsQuestion()
	{
		Start();
		Do("play", "level 0");
		Assert.DoesNotContain("question", Do("drag 0,1"));
		// A single cell, or two cells that share no word, open nothing.
		Assert.DoesNotContain("question", Do("drag 0,1 1,2"));
		var screen = Do("drag 2,1 3,1");
		Assert.Contains("question: picture of فيروز\n", screen);
		Assert.Contains("line 1: _____\n", screen);
		// A path that runs back and forth over cells of one word still opens that word.
		Do("back", "drag 0,1 1,1 2,1 1,1");
		Answer();
		Assert.Contains("\nزوريف\n", Grid);
	}

	[Fact]
	public void QuestionPanel()
	{
		Start("ProgressLevel=5");
		var screen = Do("play", "level 5", "drag 0,1 1,1");
		Assert.Contains("question: picture of محمود درويش\nhint 0: covered\nhint 1: covered\nhint 2: covered\nline 1: _____\nline 2: _____\n", screen);
		var keys = Scene.Keys.m_Buttons.Where(b => b.gameObject.activeSelf).Select(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text).ToList();
		Assert.Equal(16, keys.Count);
		foreach (var letter in "محموددرويش")
			Assert.True(keys.Remove(letter.ToString()));
	}

	[Fact]
	public void AnsweringWithTheKeys()
	{
		Start();
		// Keeps the keys text printed after the empty line, so later checks can compare the
		// keyboard with it.
		string keys = Do("play", "level 0", "drag 0,1 1,1").Split("line 1: _____\n")[1];
		var screen = Do(Key("ف"));
		Assert.Contains("line 1: ____ف\n", screen);
		Assert.DoesNotContain(keys, screen);
		// Tapping box 4 gives its letter back, and the keys line matches the original again.
		Assert.EndsWith("line 1: _____\n" + keys, Do("box 4"));
		Assert.Contains("sound: letter given back", Printed.ToString());
		Do(Key("ف"), Key("ي"), Key("ر"), Key("و"), Key("ض"));
		Assert.Contains("sound: wrong answer", Printed.ToString());
		screen = Do("box 0", Key("ز"));
		Assert.Contains("sound: right answer", Printed.ToString());
		Assert.StartsWith("screen: puzzle\n", screen);
		Assert.Contains("\nزوريف\n", screen);
		Assert.Contains("BoolQuestion_0=1", Saved);
	}

	[Fact]
	public void HintsCostGoldAndStayBought()
	{
		Start("GoldScore=70");
		Do("play", "level 0", "drag 0,1 1,1");
		// Hint 2 costs 40 (70 to 30) and hint 0 costs 20 (30 to 10); with 10 left, hint 1 offers a
		// video instead.
		Assert.Contains("gold: 30\n", Do("hint 2"));
		var screen = Do("hint 0");
		Assert.Contains("gold: 10\n", screen);
		Assert.Contains("hint 0: مطربة لبنانية\nhint 1: covered\nhint 2: غنت زهرة المدائن\n", screen);
		Assert.Contains("popups: video offer", Do("hint 1"));
		screen = Do("back", "back", "drag 0,1 1,1");
		Assert.Contains("gold: 10\n", screen);
		Assert.Contains("hint 0: مطربة لبنانية\nhint 1: covered\nhint 2: غنت زهرة المدائن\n", screen);
	}

	[Fact]
	public void RevealingALetter()
	{
		Start("GoldScore=30");
		Do("play", "level 0", "drag 0,1 1,1");
		var screen = Do("letter");
		// A revealed letter costs 20, from 30 to 10, and with 10 left a second letter offers a
		// video.
		Assert.Contains("gold: 10\n", screen);
		Assert.Contains("line 1: ____ف\n", screen);
		Assert.Contains("\n####ف\n", screen);
		Assert.Contains("popups: video offer", Do("letter"));
		screen = Do("back", "back", "drag 0,1 1,1");
		Assert.Contains("line 1: ____ف\n", screen);
		Assert.Contains("\n####ف\n", screen);
	}

	[Fact]
	public void BackFromTheQuestionAndFromTheGrid()
	{
		Start();
		Do("play", "level 0", "drag 0,1 1,1");
		Assert.StartsWith("screen: puzzle\n", Do("back"));
		Assert.Contains("question: picture of ام كلثوم", Do("drag 1,3 1,2"));
		Do("back");
		var cell = Scene.Grid.GetComponentsInChildren<Case>()[0].transform;
		float before = cell.position.x;
		Assert.StartsWith("screen: level select", Do("back"));
		// Going back to level select moves the grid's cells left.
		Assert.True(cell.position.x < before);
	}

	[Fact]
	public void FinishingALevel()
	{
		Start();
		Do("play", "level 0", "drag 1,3 1,2", "letter", "back");
		Solve(0);
		var screen = Scene.Show();
		// Gold goes from 100, less 20 for the letter, to 180 at the recap.
		Assert.Contains("gold: 180\npopups: recap\n", screen);
		Assert.Equal(Revealed, Grid);
		// After the level only GoldScore and ProgressLevel stay saved; the answered-question keys
		// are gone.
		Assert.Equal("GoldScore=180\nProgressLevel=1\n", Saved);
		Start("ProgressLevel=18");
		Do("play", "level 18");
		Solve(18);
		Assert.Contains("popups: end\n", Scene.Show());
	}

	[Fact]
	public void RewardedVideo()
	{
		Start();
		Do("offline", "online", "play", "level 0", "drag 0,1 1,1", "video");
		Assert.Contains("popups: no internet", Do("watch"));
		var screen = Do("back", "video", "watch");
		Assert.Contains("ad: rewarded video played", Printed.ToString());
		// A watched video adds 100 gold, from 100 to 200, and the new total is saved.
		Assert.Contains("gold: 200\npopups: none", screen);
		Assert.Contains("GoldScore=200", Saved);
		Assert.Contains("popups: no internet", Do("offline", "video", "watch"));
	}

	[Fact]
	public void BackClosesTheFirstOpenPopupOnly()
	{
		Start();
		var screen = Do("help", "offline", "rate", "back");
		// Back closes help, which comes first in popup order, leaves no internet open and doesn't
		// quit.
		Assert.StartsWith("screen: menu, sound on\ngold: 100\npopups: no internet\n", screen);
		Assert.False(EngineHost.HasQuit);
	}

	[Fact]
	public void SavedProgressComesBackAtTheNextStart()
	{
		Start();
		Do("play", "level 0", "drag 0,1 1,1");
		Answer();
		Do("drag 1,3 1,2", "hint 1", "letter");
		Start();
		var screen = Do("play", "level 0", "drag 1,3 1,2");
		// 100 gold less hint 1 and a revealed letter leaves 60, and all of it is still there after
		// a restart.
		Assert.Contains("gold: 60\n", screen);
		Assert.Contains(".ا...\n.#...\n.#...\n.#...\n.#...\nزوريف\n.#...", screen);
		Assert.Contains("hint 0: covered\nhint 1: لقبت بكوكب الشرق\nhint 2: covered\nline 1: _و___ _ا\n", screen);
	}

	[Fact]
	public void HintTextsScaleToTheScreen()
	{
		Start();
		// Build sets 40, and the size is 44 once the scene has started.
		Assert.Equal(44, Scene.Question.InfosTexts[0].fontSize);
	}

	[Fact]
	public void AdsAreRequestedAtStartAndAgainAfterShowing()
	{
		Start();
		Do("wait 0");
		Assert.Equal("ad: banner hidden\n", Printed.ToString());
		Do("play", "back");
		Assert.EndsWith("ad: banner shown at Top\nad: banner hidden\n", Printed.ToString());
		Do("play", "level 0", "drag 0,1 1,1", "video", "watch", "video", "watch");
		Assert.Equal(2, Printed.ToString().Split("rewarded video played").Length - 1);
	}
}
