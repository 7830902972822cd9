/*
 * Tests rules of single scripts on their own objects: how PuzzleHandler picks one puzzle's share
 * of the level entries, how SaveManager stores bool arrays in PlayerPrefs and how GameManager's
 * progress only rises. The constructor resets the shared static state before each test, and the
 * assembly attribute keeps the tests from running in parallel.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Rules that need no scene of the game's own.</summary>
public class RuleTests
{
	public RuleTests()
	{
		// xUnit makes a new instance for each test, so every test gets a fresh prefs file and
		// reset static progress, save flag and puzzle index.
		EngineHost.PrefsPath = Path.GetTempFileName();
		GameManager.ProgressLevel = 0;
		GameManager.SaveGame = false;
		PuzzleHandler.s_CurrentPuzzle = 0;
	}

	[Fact]
	public void PuzzleHandlerTakesEachPuzzlesShareOfTheEntries()
	{
		PuzzleHandler handler = null;
		EngineHost.LoadScene(() =>
		{
			handler = new GameObject("Puzzles").AddComponent<PuzzleHandler>();
			handler.CelebrityDatas = new CelebrityInfo { Names = new[] { "a", "b", "c", "d", "e", "f" } };
			handler.GridDatas = new GridInfo
			{
				Lines = new[] { 0, 2, 4, 1, 3 }, LinesStartIDs = new[] { 0, 0, 0, 5, 6 }, LinesIDs = new[] { 0, 1, 2, 3, 4 },
				Columns = new[] { 1, 0, 2 }, ColumnsStartIDs = new[] { 0, 7, 8 }, ColumnsIDs = new[] { 5, 0, 1 },
				LinesCount = new[] { 3, 2 }, ColumnsCount = new[] { 1, 2 }, LinesDim = new[] { 5, 6 }, ColumnsDim = new[] { 7, 8 },
			};
		});
		handler.SetCurrentPuzzle(1);
		var names = new List<string> { "kept" };
		List<int> ids = new List<int>(), rows = new List<int>(), starts = new List<int>();

		// Puzzle 0 owns the first 3 line entries, so puzzle 1 gets entries 3 and 4: names d and e
		// are appended after "kept", with rows 1 and 3 and starts 5 and 6. The return value is
		// LinesDim[1], 6.
		Assert.Equal(6, handler.FillLines(ref names, ref ids, ref rows, ref starts));
		Assert.Equal(new[] { "kept", "d", "e" }, names);
		Assert.Equal(new[] { 3, 4 }, ids);
		Assert.Equal(new[] { 1, 3 }, rows);
		Assert.Equal(new[] { 5, 6 }, starts);

		names.Clear(); ids.Clear(); rows.Clear(); starts.Clear();
		// With ColumnsCount {1, 2}, puzzle 1 takes column entries 1 and 2: ColumnsIDs 0 and 1 give
		// names a and b, rows 0 and 2, starts 7 and 8. The return value is ColumnsDim[1], 8.
		Assert.Equal(8, handler.FillColumns(ref names, ref ids, ref rows, ref starts));
		Assert.Equal(new[] { "a", "b" }, names);
		Assert.Equal(new[] { 0, 2 }, rows);
		Assert.Equal(new[] { 7, 8 }, starts);
	}

	[Fact]
	public void SaveManagerKeepsTrueAsAKeyAndFalseAsNone()
	{
		var saver = new GameObject("Saver").AddComponent<SaveManager>();
		PlayerPrefs.SetInt("lvl_1", 0);
		saver.SaveBools("lvl", new[] { true, false, true });

		Assert.True(PlayerPrefs.HasKey("lvl_0"));
		// Saving false deletes the stored lvl_1 entry instead of writing a 0.
		Assert.False(PlayerPrefs.HasKey("lvl_1"));
		var loaded = new bool[4];
		saver.LoadBools("lvl", ref loaded);
		// The fourth slot has no key, so it loads as false.
		Assert.Equal(new[] { true, false, true, false }, loaded);

		saver.ResetBools("lvl", ref loaded);
		Assert.False(PlayerPrefs.HasKey("lvl_2"));
		// Reset removes the keys and clears the array.
		Assert.Equal(new bool[4], loaded);
	}

	[Fact]
	public void ProgressOnlyMovesForward()
	{
		GameManager.SetProgressLevel(3);
		Assert.Equal(3, GameManager.ProgressLevel);
		Assert.True(GameManager.SaveGame);

		GameManager.SaveGame = false;
		GameManager.SetProgressLevel(3);
		GameManager.SetProgressLevel(1);
		Assert.Equal(3, GameManager.ProgressLevel);
		// Setting an equal or lower level changes nothing and leaves SaveGame unset; only a rise
		// sets it.
		Assert.False(GameManager.SaveGame);
	}
}
