/*
 * Builds the game's whole scene in code, then drives it with text commands and reads it back as
 * text. Load hands Build to EngineHost.LoadScene, and Build creates every object, fills the
 * scripts' public fields with shared references and wires the buttons. Each button that a command
 * can tap is recorded in Buttons under its command word. Do parses a command into an Action, runs
 * it and advances frames, while Show, GridRows and Line turn the current objects into lines of
 * text. Do and Show read the fields that Build sets, so both work only after the scene has been
 * built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: builds the game's scene in code, as the scene would hold it, with
/// the level data shipped in src/Data; takes a player's actions and tells what the screen shows.
/// Pictures and sounds are blank placeholders named after what they stand for.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Frames per simulated second: Do steps time by 1/60 s, so its default 3 seconds is 180
	/// frames.
	/// </summary>
	public const int FramesASecond = 60;

	public MainMenu Menu;
	public Grid Grid;
	public QuestionManager Question;
	public TypingZone Zone;
	public KeyBoard Keys;
	public PuzzleHandler Puzzles;
	/// <summary>
	/// Filled by Build; Show lists each active popup by its GameObject name.
	/// </summary>
	GameObject[] Popups;
	/// <summary>
	/// Maps a command word to its button: the menu words, "hint i", "key i", "letter", "video" and
	/// "watch". A word with no entry throws KeyNotFoundException in Parse, which Do reports as an
	/// unknown action.
	/// </summary>
	readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

	/// <summary>Builds the scene and loads it: the scripts wake, the menu's first.</summary>
	public static GameScene Load()
	{
		var scene = new GameScene();
		EngineHost.LoadScene(scene.Build);
		return scene;
	}

	void Build()
	{
		// GameManager and SaveManager share one object, and this saver is handed to Grid and
		// QuestionManager below.
		var managers = new GameObject("GameManager");
		managers.AddComponent<GameManager>();
		var saver = managers.AddComponent<SaveManager>();
		new GameObject("AdsManager").AddComponent<AdsManager>();
		Puzzles = new GameObject("PuzzleHandler").AddComponent<PuzzleHandler>();
		Puzzles.CelebrityDatas = Data<CelebrityInfo>("CelebrityInfo.json");
		Puzzles.GridDatas = Data<GridInfo>("GridInfo.json");
		var names = Puzzles.CelebrityDatas.Names;
		// Makes one sprite per name, in Names order, named "picture of " plus the name with a
		// space inserted at its Fassila index. Show prints this sprite name as the question.
		Puzzles.CelebrityDatas.Images = names.Select((n, i) => Art("picture of " + Spaced(n, Puzzles.CelebrityDatas.Fassila[i]))).ToArray();
		// One source plays the music and the game's sounds; the sound button mutes it.
		var audio = new GameObject("Audio").AddComponent<AudioSource>();

		var canvas = new GameObject("Canvas").transform;
		// This one Text is handed to Menu, Grid, QuestionManager and VideoManager, and Show reads
		// its text as the gold.
		var gold = Add<Text>("Gold", canvas);

		var menuPhase = Make("Menu", canvas);
		var soundImage = Add<Image>("Sound", menuPhase.transform);
		// This same sprite later becomes Menu.SoundOn, and Show prints its name while the menu is
		// shown.
		soundImage.sprite = Art("sound on");
		foreach (var name in new[] { "play", "help", "rate", "exit" })
			Buttons[name] = Add<Button>(name, menuPhase.transform);
		// The button goes on the sound image itself, so tapping the icon is the tap.
		Buttons["sound"] = soundImage.gameObject.AddComponent<Button>();

		var levelPhase = Make("Level select", canvas);
		// Creates 19 level buttons, indexes 0 to 18. Each gets a Lock image, which Show prints as
		// '*' for Star, 'o' for StarEmpty and '#' for any other sprite, including the lock art set
		// here.
		var levels = new Button[19];
		var locks = new Image[levels.Length];
		var lockArt = Art("lock");
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i] = Add<Button>("Level " + i, levelPhase.transform);
			locks[i] = Add<Image>("Lock", levels[i].transform);
			locks[i].sprite = lockArt;
		}

		var puzzlePhase = Make("Puzzle", canvas);
		Grid = Add<Grid>("Grid", puzzlePhase.transform);
		// The grid's area, as Grid lays its cells out: 90% of the screen's width, 70% of its height.
		var area = (RectTransform)Grid.transform;
		area.anchorMin = new Vector2(0.05f, 0.25f);
		area.anchorMax = new Vector2(0.95f, 0.95f);

		Question = Add<QuestionManager>("Question", puzzlePhase.transform);
		var picture = Add<ImageAnimation>("Picture", Question.transform);
		// The picture gets its Image, the shared audio source and its clip here; Show prints this
		// Image's sprite name as the question.
		picture.m_Image = picture.gameObject.AddComponent<Image>();
		picture.mAudio = audio;
		picture.mClip = Clip("picture shown");
		Question.MainImage = picture;
		// Creates three hints, each a button with a Text and a Cover image. Show prints "covered"
		// while the cover is active and the text otherwise.
		Question.InfosButtons = new Button[3];
		Question.InfosTexts = new Text[3];
		Question.InfosBG = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			Buttons["hint " + i] = Question.InfosButtons[i] = Add<Button>("Hint " + i, Question.transform);
			Question.InfosTexts[i] = Add<Text>("Text", Question.InfosButtons[i].transform);
			// Starts at 40, but JobTests expects 44 once the scene has started, so the size
			// changes after this line.
			Question.InfosTexts[i].fontSize = 40;
			Question.InfosTexts[i].gameObject.AddComponent<TextFontResizer>();
			Question.InfosBG[i] = Add<Image>("Cover", Question.InfosButtons[i].transform).gameObject;
		}

		Zone = Add<TypingZone>("Typing", Question.transform);
		Keys = Add<KeyBoard>("Keyboard", Question.transform);
		Zone.Zone1 = Add<Image>("Line 1", Zone.transform);
		Zone.Zone2 = Add<Image>("Line 2", Zone.transform);
		// Creates two lines of ten typing boxes, which share the one audio source.
		Zone.BoxZone1 = Boxes(Zone.Zone1.transform, audio);
		Zone.BoxZone2 = Boxes(Zone.Zone2.transform, audio);
		// Creates two containers of eight keys: key i goes into container i / 8, so keys 0 to 7 go
		// into "Keys 0" and keys 8 to 15 into "Keys 1".
		Keys.ButtonContainer = new[] { Make("Keys 0", Keys.transform), Make("Keys 1", Keys.transform) };
		Keys.m_Buttons = new Button[16];
		for (int i = 0; i < Keys.m_Buttons.Length; i++)
		{
			Buttons["key " + i] = Keys.m_Buttons[i] = Add<Button>("Key " + i, Keys.ButtonContainer[i / 8].transform);
			Add<Text>("Text", Keys.m_Buttons[i].transform);
		}
		// This button is both Keys.HelpBtn and the "letter" command, and it calls Zone.RemoveHarf.
		Buttons["letter"] = Keys.HelpBtn = Add<Button>("Reveal a letter", Keys.transform);
		Buttons["video"] = Add<Button>("Gold for a video", Question.transform);
		var video = Add<VideoManager>("Video", canvas);

		// The index order is fixed: 0 locked, 1 help, 2 no internet, 3 recap, 4 end, 5 video
		// offer, 6 video failure. The assignments below use these indexes, so reordering the names
		// rewires the popups.
		Popups = new[] { "locked", "help", "no internet", "recap", "end", "video offer", "video failure" }.Select(n => Make(n, canvas)).ToArray();
		foreach (var popup in Popups)
			popup.SetActive(false);
		Buttons["watch"] = Add<Button>("Watch", Popups[5].transform);
		// Starts opaque black. Menu receives it as BackGround, and Show reports "fading" while its
		// object is active.
		var fade = Add<Image>("Fade", canvas);
		fade.color = Color.black;

		// The cell template is a prefab: it lies outside the live scene, so it never wakes itself.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		var cell = Add<Case>("Case", prefabs.transform);
		cell.gameObject.AddComponent<Image>();
		Add<Text>("Letter", cell.transform);
		cell.SelectImage = Add<Image>("Select", cell.transform);
		// The select overlay starts fully transparent.
		cell.SelectImage.color = new Color(1, 1, 1, 0);
		cell.SpeedPos = 2.0f;
		cell.Spped = 4.0f;

		// MainMenu hides level select and the puzzle as it wakes, so it wakes after the rest.
		Menu = Add<MainMenu>("MainMenu", canvas);
		// The phase order is 0 menu, 1 level select, 2 puzzle, and it must match the names Show
		// uses for the first active phase.
		Menu.GoPhases = new[] { menuPhase, levelPhase, puzzlePhase };
		Menu.BackGround = fade;
		Menu.Levels = levels;
		Menu.Locks = locks;
		Menu.Star = Art("star");
		Menu.StarEmpty = Art("empty star");
		Menu.SoundOn = soundImage.sprite;
		Menu.SoundOff = Art("sound off");
		Menu.BtnSound = soundImage;
		Menu.m_Audio = audio;
		Menu.Golds = gold;
		Menu.QManager = Question;
		Menu.mGrid = Grid;
		Menu.PopUpLocked = Popups[0];
		Menu.PopUpHelp = Popups[1];
		Menu.PopUpNoInternet = Popups[2];
		Menu.AllPopUps = Popups;

		// This is the inactive template; GridRows and Drag look for cells among Grid's Case
		// children by IDX and IDY.
		Grid.CaseTpl = cell.gameObject;
		Grid.ImageQuestion = Question;
		Grid.mMenu = Menu;
		Grid.PopUpRecap = Popups[3];
		Grid.PopUpEnd = Popups[4];
		Grid.Golds = gold;
		Grid.A_Source = audio;
		Grid.ClipRecap = Clip("level complete");
		Grid.mSaver = saver;

		Question.ZoneTyp = Zone;
		Question.m_KeyBoard = Keys;
		Question.mGrid = Grid;
		Question.Golds = gold;
		Question.m_Menu = Menu;
		Question.mSaver = saver;
		Question.V_Manager = video;

		Zone.KBoard = Keys;
		Zone.mGrid = Grid;
		Zone.PopUpVideo = Popups[5];
		Zone.A_Source = audio;
		Zone.ClipRight = Clip("right answer");
		Zone.ClipWrong = Clip("wrong answer");
		// Every box on both lines needs the keyboard.
		foreach (var box in Zone.BoxZone1.Concat(Zone.BoxZone2))
			box.m_KeyBoard = Keys;

		Keys.manager = Question;
		Keys.TypingName = Zone;

		video.PopUpVideo = Popups[5];
		video.PopUpNoInternet = Popups[2];
		video.PopUpFailure = Popups[6];
		video.Golds = gold;

		Buttons["play"].onClick.AddListener(Menu.OnGoNext);
		Buttons["help"].onClick.AddListener(Menu.ShowHelp);
		Buttons["rate"].onClick.AddListener(Menu.RateUs);
		Buttons["sound"].onClick.AddListener(Menu.SwitchSoun);
		Buttons["exit"].onClick.AddListener(Menu.Exit);
		Wire(levels, Menu.LoadLevel);
		Wire(Question.InfosButtons, Question.ShowInfo);
		Wire(Keys.m_Buttons, Keys.OnButtonClicked);
		Keys.HelpBtn.onClick.AddListener(Zone.RemoveHarf);
		Buttons["video"].onClick.AddListener(video.ShowVideo);
		// UnityEvent runs listeners in the order they were added, so the offer popup closes before
		// AcceptShowVideo runs.
		Buttons["watch"].onClick.AddListener(() => Popups[5].SetActive(false));
		Buttons["watch"].onClick.AddListener(video.AcceptShowVideo);
	}

	/// <summary>Each button calls the method with its own index.</summary>
	static void Wire(Button[] buttons, Action<int> click)
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			// A for loop shares one variable i across iterations, so each lambda needs its own
			// copy. Without it, every button would pass buttons.Length.
			int index = i;
			buttons[i].onClick.AddListener(() => click(index));
		}
	}

	/// <summary>
	/// Reads a JSON file from the Data folder beside the app's base directory. IncludeFields lets
	/// public fields be filled as well as properties, and a missing file makes File.ReadAllText
	/// throw.
	/// </summary>
	static T Data<T>(string file) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)), new JsonSerializerOptions { IncludeFields = true });
	/// <summary>
	/// Inserts one space at index fassila, so "abcdef" with 2 becomes "ab cdef". Zero or less
	/// leaves the name as it is, and an index past the end throws ArgumentOutOfRangeException.
	/// </summary>
	static string Spaced(string name, int fassila) => fassila > 0 ? name.Insert(fassila, " ") : name;
	static Sprite Art(string name) => new Sprite { name = name };
	static AudioClip Clip(string name) => new AudioClip { name = name };

	static GameObject Make(string name, Transform parent)
	{
		var go = new GameObject(name);
		// Passing false keeps the object's local values instead of preserving its world position.
		go.transform.SetParent(parent, false);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

	static TypingBox[] Boxes(Transform line, AudioSource audio)
	{
		// Each box is an Image carrying a TypingBox and a child Text, and each gets its own
		// "letter given back" clip.
		var boxes = new TypingBox[10];
		for (int i = 0; i < boxes.Length; i++)
		{
			var image = Add<Image>("Box " + i, line);
			boxes[i] = image.gameObject.AddComponent<TypingBox>();
			Add<Text>("Text", image.transform);
			boxes[i].A_Source = audio;
			boxes[i].Clip = Clip("letter given back");
		}
		return boxes;
	}

	/// <summary>
	/// Applies one action, then lets 3 seconds of frames pass; an action it doesn't know is printed
	/// and changes nothing.
	/// </summary>
	public void Do(string line)
	{
		// Splitting drops empty entries, so extra spaces don't matter. An empty line gives no
		// words, and words[0] then throws IndexOutOfRangeException, which the catch below absorbs.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Action act = null;
		// "wait n" adds n to this through ref, so "wait 0" still runs the default 3 seconds.
		float seconds = 3;
		try
		{
			// Only format, index and missing-key errors are swallowed, leaving act null, so "level
			// x", "level 40" and "key 99" all print as unknown. Any other exception propagates.
			act = Parse(words, ref seconds);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
		{
		}
		if (act == null)
		{
			Console.WriteLine("unknown action: " + line);
			return;
		}
		// The action runs once, then up to seconds × 60 frames follow, stopping early once the
		// host has quit.
		act();
		for (int i = 0; i < seconds * FramesASecond && !EngineHost.HasQuit; i++)
			EngineHost.Frame(1f / FramesASecond);
	}

	Action Parse(string[] words, ref float seconds)
	{
		// Builds the action without running it; only "wait" has an effect now, by changing
		// seconds.
		switch (words[0])
		{
			case "play": case "help": case "rate": case "sound": case "exit": case "letter": case "video": case "watch":
				return Tap(Buttons[words[0]]);
			case "level":
				return Tap(Menu.Levels[int.Parse(words[1])]);
			case "hint": case "key":
				// int.Parse normalizes the number, so "key 03" finds the "key 3" entry.
				return Tap(Buttons[words[0] + " " + int.Parse(words[1])]);
			case "box":
				return Click(Zone.BoxZone1[int.Parse(words[1])]);
			case "box2":
				return Click(Zone.BoxZone2[int.Parse(words[1])]);
			case "back":
				return () => EngineHost.Press(KeyCode.Escape);
			case "offline":
				return () => EngineHost.Network = NetworkReachability.NotReachable;
			case "online":
				return () => EngineHost.Network = NetworkReachability.ReachableViaLocalAreaNetwork;
			case "wait":
				seconds += float.Parse(words[1]);
				return () => { };
			case "drag":
				// The coordinates are parsed here, inside Do's try, so a non-numeric word makes
				// the whole line unknown. Each "x,y" word becomes an int array.
				var cells = words.Skip(1).Select(w => w.Split(',').Select(int.Parse).ToArray()).ToList();
				return () => Drag(cells);
		}
		// An unknown first word gives null, which Do prints as an unknown action.
		return null;
	}

	/// <summary>A tap reaches a button only while it is on the screen and interactable.</summary>
	static Action Tap(Button button) => () =>
	{
		// A refused tap prints "no <name> to tap", and Do still advances the frames.
		if (button.gameObject.activeInHierarchy && button.interactable)
			button.onClick.Invoke();
		else
			Console.WriteLine("no " + button.gameObject.name + " to tap");
	};

	static Action Click(TypingBox box) => () =>
	{
		// A box is checked only for being active, and it gets a fresh, empty PointerEventData.
		if (box.gameObject.activeInHierarchy)
			((IPointerClickHandler)box).OnPointerClick(new PointerEventData());
		else
			Console.WriteLine("no " + box.gameObject.name + " to tap");
	};

	/// <summary>The finger enters the cells in order, leaving each for the next, then lifts.</summary>
	void Drag(List<int[]> path)
	{
		// One pointer event is shared by every enter and exit call of the drag.
		var pointer = new PointerEventData();
		Case last = null;
		foreach (var at in path)
		{
			// Looks the cell up afresh at each step. A coordinate with no cell is skipped, so
			// "drag 0,1 9,9 1,1" acts like "drag 0,1 1,1".
			var cell = Grid.GetComponentsInChildren<Case>().FirstOrDefault(c => c.IDX == at[0] && c.IDY == at[1]);
			if (cell == null)
				continue;
			// The previous cell is exited before the next is entered, and a revisited cell is
			// entered again.
			last?.OnPointerExit(pointer);
			cell.OnPointerEnter(pointer);
			last = cell;
		}
		last?.OnPointerExit(pointer);
		// The finger lifts after the last exit even when no cell was found.
		EngineHost.Touch(TouchPhase.Ended);
	}

	/// <summary>What the screen shows now.</summary>
	public string Show()
	{
		var screen = new StringBuilder();
		// Takes the index of the first active phase object. If none is active, it is -1 and the
		// name lookup throws IndexOutOfRangeException.
		int phase = Array.FindIndex(Menu.GoPhases, p => p.activeSelf);
		screen.Append("screen: " + new[] { "menu", "level select", "puzzle" }[phase]);
		if (phase == 0)
			screen.Append(", " + Menu.BtnSound.sprite.name);
		if (Question.gameObject.activeInHierarchy)
			screen.Append(", question open");
		if (Menu.BackGround.gameObject.activeSelf)
			screen.Append(", fading");
		screen.AppendLine();
		screen.AppendLine("gold: " + Menu.Golds.text);
		// Open popups are listed in array order, not in the order they opened.
		var open = Popups.Where(p => p.activeSelf).Select(p => p.name).ToArray();
		screen.AppendLine("popups: " + (open.Length > 0 ? string.Join(", ", open) : "none"));
		if (phase == 1)
			screen.AppendLine("levels: " + string.Concat(Menu.Locks.Select(l => l.sprite == Menu.Star ? '*' : l.sprite == Menu.StarEmpty ? 'o' : '#')));
		if (phase == 2)
			foreach (var row in GridRows())
				screen.AppendLine(row);
		if (Question.gameObject.activeInHierarchy)
		{
			screen.AppendLine("question: " + Question.MainImage.m_Image.sprite.name);
			for (int i = 0; i < 3; i++)
				screen.AppendLine("hint " + i + ": " + (Question.InfosBG[i].activeSelf ? "covered" : Question.InfosTexts[i].text));
			screen.AppendLine("line 1: " + Line(Zone.BoxZone1));
			if (Zone.BoxZone2.Any(b => b.gameObject.activeSelf))
				screen.AppendLine("line 2: " + Line(Zone.BoxZone2));
			// Hidden keys drop out while shown ones keep their index, so with keys 1 and 2
			// inactive the line reads like "0=x 3=y".
			var keys = Keys.m_Buttons.Select((b, i) => b.gameObject.activeSelf ? i + "=" + b.GetComponentInChildren<Text>().text : null);
			screen.AppendLine("keys: " + string.Join(" ", keys.Where(k => k != null)));
		}
		return screen.ToString();
	}

	/// <summary>The grid, top row first: a shown letter, # for a hidden one, . where there is no cell.</summary>
	public IEnumerable<string> GridRows()
	{
		// Reads the static current puzzle. ColumnsDim gives the number of rows and LinesDim the
		// width.
		int puzzle = PuzzleHandler.s_CurrentPuzzle;
		var cells = Grid.GetComponentsInChildren<Case>();
		// Counts y down so the top row prints first: with ColumnsDim 7 the rows come out for y = 6
		// down to 0.
		for (int y = Puzzles.GridDatas.ColumnsDim[puzzle] - 1; y >= 0; y--)
		{
			var row = new StringBuilder();
			for (int x = 0; x < Puzzles.GridDatas.LinesDim[puzzle]; x++)
			{
				var cell = cells.FirstOrDefault(c => c.IDX == x && c.IDY == y);
				row.Append(cell == null ? "." : cell.IsShown() ? cell.Harf : "#");
			}
			yield return row.ToString();
		}
	}

	/// <summary>A line of letter boxes in screen order: its letter, _ when empty, a space for a gap.</summary>
	static string Line(TypingBox[] boxes)
	{
		// Trailing inactive boxes are cut off, and if none is active, last is -1 and the line is
		// empty. With boxes 0 to 4 and 6 to 7 active and box 5 inactive, the line is five
		// characters, a space, then two.
		int last = Array.FindLastIndex(boxes, b => b.gameObject.activeSelf);
		// An inactive box before the last active one prints a space, an empty box prints "_", and
		// a filled box prints its GetText.
		return string.Concat(boxes.Take(last + 1).Select(b => !b.gameObject.activeSelf ? " " : b.GetText() == "" ? "_" : b.GetText()));
	}
}
