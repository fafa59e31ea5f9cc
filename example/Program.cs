// The start: it does the host's part that the Unity editor and player do for the game. It builds
// the scene, reads commands from standard input, runs them as input and frames, and prints what changed.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Length in seconds of one simulated frame; Run turns a duration into frames of this length,
	/// so a 0.5 s wait runs 25 frames.
	/// </summary>
	public const float FrameTime = 0.02f;
	const string Usage = "usage: click N | drag X0 Y0 X1 Y1 S | touch X0 Y0 X1 Y1 S | key LeftArrow|RightArrow|UpArrow|DownArrow S | wait S | snap on|off | screen W H";

	public static GameGUI game;
	public static JoystickCircle joystick;
	public static CameraRelativeControlExt cameraControl;
	/// <summary>
	/// The lines Report printed last time, so it prints only lines that differ; BuildScene empties
	/// it so the first report prints every line.
	/// </summary>
	static string[] shown;

	public static void Main()
	{
		// Invariant culture makes floats print with a decimal point in the report, whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		BuildScene();
		Console.WriteLine("words: " + string.Join(" ", game.words));
		for (int row = 0; row < game.rows.Length; row++)
		{
			string line = "";
			for (int column = 0; column < game.rows[row].Length; column++)
				line += string.Format("{0,4}:{1}", row * game.rows[row].Length + column, game.rows[row][column]);
			Console.WriteLine(line);
		}
		Report();
		string command;
		// Reads until end of input; each command is echoed, and one that Execute rejects prints
		// the usage line but is still followed by a report.
		while ((command = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + command);
			if (!Execute(command))
				Console.WriteLine(Usage);
			Report();
		}
	}

	// The scene that the editor holds, started by its first frame
	public static void BuildScene()
	{
		// Reset empties the scene, time, input and log, so a second build starts the same as the
		// first.
		Engine.Reset();
		SnapView.isSnapView = false;
		shown = new string[0];

		GameObject pivot = new GameObject("CameraPivot");
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.SetParent(pivot.transform);
		cameraControl = pivot.AddComponent<CameraRelativeControlExt>();
		cameraControl.cameraPivot = pivot.transform;

		joystick = new GameObject("JoystickCircle").AddComponent<JoystickCircle>();
		joystick.cameraControl = cameraControl;
		cameraControl.joystickSingle = joystick;
		foreach (string part in new string[] { "ThumbArea", "ThumbFinger" })
		{
			GameObject thumb = new GameObject(part);
			thumb.transform.SetParent(joystick.transform);
			thumb.transform.localScale = new Vector3(0.2f, 0.2f, 1);
			thumb.AddComponent<GUITexture>().color = new Color(1, 1, 1, 0.5f);
			thumb.AddComponent<SetupScale>().aspectRatioTypeInEditorMode = SetupScale.AspectRatioExtended.iPhones;
		}

		game = new GameObject("GameGUI").AddComponent<GameGUI>();
		game.selectedEffectObject = new GameObject("SelectedEffect");
		game.selectedEffect2Object = new GameObject("SelectedEffect2");
		game.selectedMaterial = new Material { name = "Selected" };
		game.foundMaterial = new Material { name = "Found" };
		game.joystick = joystick;

		// one tile a letter of the puzzle's grid, named by its index
		string[] lines = ((TextAsset)Resources.Load("puzzle")).text.Trim().Split('\n');
		// The file's first line holds the words and the rest is the grid, so the column count
		// comes from the first grid row; tile i sits at column i % columns and row i / columns,
		// with rows going down as negative y.
		int columns = lines[1].Trim().Length;
		Material letter = new Material { name = "Letter" };
		for (int i = 0; i < (lines.Length - 1) * columns; i++)
		{
			GameObject tile = new GameObject(i.ToString());
			tile.transform.position = new Vector3(i % columns, -(i / columns), 0);
			tile.AddComponent<Renderer>().material = letter;
			tile.AddComponent<LetterTileScript>();
		}

		GameObject sound = new GameObject("SoundEffect");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundEffect>();
		// Registering takes the object out of the scene, so frames and Find skip it, and
		// Resources.Load("SoundEffect") returns it.
		Resources.Register("SoundEffect", sound);

		// This first frame runs Awake and Start on everything built, so GameGUI has read the
		// puzzle into words and rows before Main prints them.
		Engine.Frame(FrameTime);
	}

	// Runs one command as input and frames; false when it is not one
	public static bool Execute(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = w.Length > 0 ? w[0] : "";
		// n is indexed like w, so n[i] is the number in word i; a word that fails to parse leaves
		// 0 and is not counted, which lets the numbers checks reject text arguments.
		float[] n = new float[w.Length];
		int numbers = 0;
		for (int i = 1; i < w.Length; i++)
			if (float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
				numbers++;

		// The name must belong to an active object with a LetterTileScript; its mouse handlers are
		// then called around one frame, with the pointer held at screen centre.
		if (command == "click" && w.Length == 2 && GameObject.Find(w[1]) && GameObject.Find(w[1]).GetComponent<LetterTileScript>())
		{
			// the tile stands at the middle of the screen
			LetterTileScript tile = GameObject.Find(w[1]).GetComponent<LetterTileScript>();
			Press(false, Screen.width / 2f, Screen.height / 2f, TouchPhase.Began);
			tile.OnMouseDown();
			Run(FrameTime);
			tile.OnMouseUp();
			Release();
		}
		else if ((command == "drag" || command == "touch") && w.Length == 6 && numbers == 5)
		{
			bool touch = command == "touch";
			// Press, one frame; move to the end point, one frame; then hold still there for S
			// seconds, report while held, and release. For example, S = 1 holds for 50 frames.
			Press(touch, n[1], n[2], TouchPhase.Began);
			Run(FrameTime);
			Press(touch, n[3], n[4], TouchPhase.Moved);
			Run(FrameTime);
			Press(touch, n[3], n[4], TouchPhase.Stationary);
			Run(n[5]);
			Console.WriteLine("  held:");
			Report();
			Release();
		}
		else if (command == "key" && w.Length == 3 && numbers == 1 && Enum.IsDefined(typeof(KeyCode), w[1]))
		{
			// The key stays in the held set for S seconds of frames, then is removed.
			KeyCode key = Enum.Parse<KeyCode>(w[1]);
			Input.keysHeld.Add(key);
			Run(n[2]);
			Input.keysHeld.Remove(key);
		}
		else if (command == "snap" && w.Length == 2 && (w[1] == "on" || w[1] == "off"))
			SnapView.isSnapView = w[1] == "on";
		else if (command == "screen" && w.Length == 3 && numbers == 2)
		{
			// Sizes are cast to int, so 800.9 becomes 800.
			Screen.width = (int)n[1];
			Screen.height = (int)n[2];
		}
		else if (command == "wait" && w.Length == 2 && numbers == 1)
			Run(n[1]);
		else
			return false;
		// Every accepted command ends with one more frame, so scripts run once after the release
		// or change.
		Run(FrameTime);
		return true;
	}

	static void Press(bool touch, float x, float y, TouchPhase phase)
	{
		if (touch)
			Input.touches = new System.Collections.Generic.List<Touch> { new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase } };
		else
		{
			Input.mouseButtonHeld = true;
			Input.mousePosition = new Vector3(x, y, 0);
		}
	}

	static void Release()
	{
		Input.touches.Clear();
		Input.mouseButtonHeld = false;
	}

	static void Run(float seconds)
	{
		// The frame count is rounded, not truncated, so 0.5 s gives 25 frames, and a zero or
		// negative duration runs none.
		for (int i = 0; i < (int)Math.Round(seconds / FrameTime); i++)
			Engine.Frame(FrameTime);
	}

	// Prints the state that changed since the last report, and the log
	public static void Report()
	{
		// Lines are compared by position with the last report, so their order must stay fixed.
		string[] now = {
			"selected tile: " + (GameGUI.selectedtile ? GameGUI.selectedtile.name : "none"),
			"found: " + string.Join(" ", game.foundWords),
			"score: " + game.score,
			"paused: " + GameGUI.gamePaused,
			"camera pivot rotation: " + cameraControl.cameraPivot.rotation,
			"field of view: " + Camera.main.fieldOfView,
			"joystick angle: " + joystick.outputAngleRad.ToString("F3") + " rad, force: " + joystick.outputForce.ToString("F3") };
		for (int i = 0; i < now.Length; i++)
			if (i >= shown.Length || now[i] != shown[i])
				Console.WriteLine("  " + now[i]);
		shown = now;
		// Each log entry is printed once, because the log is cleared after each report.
		foreach (string entry in Debug.log)
			Console.WriteLine("  log: " + entry);
		Debug.log.Clear();
	}
}
