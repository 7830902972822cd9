using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Plays the game through the example's scene and actions, as a player does.</summary>
public abstract class SceneTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter Printed = new StringWriter();
	protected readonly string Prefs = Path.GetTempFileName();
	protected GameScene Scene;

	protected SceneTest() => Console.SetOut(Printed);

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(Prefs);
	}

	/// <summary>Starts the game as a new run would, with these saved prefs if any are given.</summary>
	protected void Start(params string[] prefs)
	{
		if (prefs.Length > 0)
			File.WriteAllLines(Prefs, prefs);
		GameManager.GoldScore = 100;
		GameManager.ProgressLevel = 0;
		GameManager.SaveGame = false;
		PuzzleHandler.s_CurrentPuzzle = 0;
		EngineHost.Network = NetworkReachability.ReachableViaLocalAreaNetwork;
		EngineHost.PrefsPath = Prefs;
		Scene = GameScene.Load();
	}

	protected string Do(params string[] actions)
	{
		foreach (var action in actions)
			Scene.Do(action);
		return Scene.Show();
	}

	protected string Grid => string.Join("\n", Scene.GridRows());
	protected string Saved => File.ReadAllText(Prefs);

	/// <summary>The action that taps a shown key with this letter.</summary>
	protected string Key(string letter) =>
		"key " + Array.FindIndex(Scene.Keys.m_Buttons, b => b.gameObject.activeSelf && b.GetComponentInChildren<Text>().text == letter);

	/// <summary>Taps the keys of the open question's answer, in the order the boxes fill.</summary>
	protected void Answer()
	{
		foreach (var box in Scene.Zone.BoxZone1.Reverse().Concat(Scene.Zone.BoxZone2.Reverse()))
			if (box.gameObject.activeSelf && box.IsAvailable())
				Do(Key(box.CorrectText));
	}

	/// <summary>Drags over each word of the open level and answers it.</summary>
	protected void Solve(int level)
	{
		var data = Scene.Puzzles.GridDatas;
		int across = data.LinesCount.Take(level).Sum(), down = data.ColumnsCount.Take(level).Sum();
		for (int i = across; i < across + data.LinesCount[level]; i++)
		{
			Do($"drag {data.LinesStartIDs[i]},{data.Lines[i]} {data.LinesStartIDs[i] + 1},{data.Lines[i]}");
			Answer();
		}
		for (int i = down; i < down + data.ColumnsCount[level]; i++)
		{
			Do($"drag {data.Columns[i]},{data.ColumnsStartIDs[i]} {data.Columns[i]},{data.ColumnsStartIDs[i] + 1}");
			Answer();
		}
	}
}
