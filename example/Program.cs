// The console start. It plays the engine's part: it builds the game's two scenes in code, as the
// editor's scene files would hold them, runs frames at 60 a second, and turns each typed command
// into touches, keys and dialog answers, then prints a line of what the scene shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	static readonly string[] mouthFrames = { "1_1", "1_2", "1_3", "1_4", "1_5", "1_6", "1_7", "1_8", "loading" };

	/// <summary>The frames that the talking scene showed during the last command.</summary>
	public static List<string> shown = new List<string>();

	public static void mainScene () {
		var uiCam = new GameObject("UI Camera").AddComponent<Camera>();
		var mainCam = new GameObject("Main Camera").AddComponent<Camera>();
		mainCam.gameObject.tag = "MainCamera";
		var root = new GameObject("Root").AddComponent<UIRoot>();
		root.gameObject.SetActive(false);
		var enabler = new GameObject("Root Enabler").AddComponent<rootEnabler>();
		enabler.camUI = uiCam;
		enabler.rt = root;
		var bg = new GameObject("BG").AddComponent<mainController>();
		bg.cam = uiCam;
		bg.mainCam = mainCam;
		for(int i = 1; i <= 16; i++)
		{
			var sp = new GameObject("Sprite" + i);
			sp.AddComponent<UISprite>();
			sp.AddComponent<UISpriteAnimation>();
			sp.AddComponent<mainSelection>();
			var p = new GameObject("P" + i);
			p.transform.localPosition = new Vector3(0, 300, 0);
			typeof(mainController).GetField("sp" + i).SetValue(bg, sp);
			typeof(mainController).GetField("p" + i).SetValue(bg, p);
		}
		bg.sp1.transform.localPosition = new Vector3(0, 0, -400);
	}

	public static void talkingScene () {
		new GameObject("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
		var handler = new GameObject("Mic").AddComponent<micHandler>();
		handler.audiooo = handler.gameObject.AddComponent<AudioSource>();
		foreach(var name in mouthFrames)
		{
			var renderer = new GameObject(name).AddComponent<SpriteRenderer>();
			renderer.enabled = name == "loading";
			typeof(micHandler).GetField(name == "loading" ? name : "_" + name).SetValue(handler, renderer);
		}
	}

	/// <summary>What the engine does on launch: it knows the scenes and opens the first.</summary>
	public static void Launch () {
		Engine.scenes["mainScene"] = mainScene;
		Engine.scenes["talkingScene"] = talkingScene;
		Engine.Load("mainScene");
	}

	/// <summary>The mouth frame that the talking scene shows: 1 to 8, loading, or - for none.</summary>
	static string Shown () {
		var on = Engine.objects.FirstOrDefault(o => o.GetComponent<SpriteRenderer>()?.enabled == true);
		return on == null ? "-" : on.name.Replace("1_", "");
	}

	static void Frames (int count) {
		for(int i = 0; i < count && !Engine.quit; i++)
		{
			Engine.Frame();
			shown.Add(Shown());
		}
	}

	/// <summary>Runs one command; gives what was wrong with it, or null.</summary>
	public static string Run (string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.FirstOrDefault(), arg = words.Length > 1 ? words[1] : null;
		float number;
		bool isNumber = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		var target = arg == null ? null : GameObject.Find(arg);
		var bg = GameObject.Find("BG");
		shown.Clear();
		if(command == "wait" && isNumber)
		{
			Frames((int)Math.Round(number / Engine.frameTime));
		}
		else if(command == "drag" && isNumber && bg != null)
		{
			// NGUI sends the drag to the background; the finger reaches its end in five frames.
			UICamera.lastTouchPosition = new Vector2(0, 0);
			bg.SendMessage("OnDragStart");
			for(int i = 1; i <= 5; i++)
			{
				UICamera.lastTouchPosition = new Vector2(number * i / 5, 0);
				Frames(1);
			}
			bg.SendMessage("OnDragEnd");
		}
		else if(command == "tap" && target != null)
		{
			target.SendMessage("OnClick");
			Frames(1);
		}
		else if(command == "touch" || command == "back")
		{
			if(command == "touch")
			{
				Input.touches.Add(new Touch { phase = TouchPhase.Ended });
			}
			else
			{
				Input.keys.Add(KeyCode.Escape);
			}
			Frames(1);
		}
		else if(command == "answer" && AndroidPopUp.open.Count > 0)
		{
			if(!AndroidPopUp.open.Last().Answer(arg))
			{
				return "the dialog takes no answer " + arg;
			}
			Frames(1);
		}
		else
		{
			return command == "tap" ? "no object named " + arg : command == "answer" ? "no dialog is open" : "unknown command: " + line + " (wait SECONDS, drag PIXELS, tap NAME, touch, back, answer WORD)";
		}
		return null;
	}

	public static string Status () {
		string status = Engine.scene;
		if(Engine.scene == "mainScene")
		{
			var mouths = Engine.objects.Where(o => o.GetComponent<UISprite>() != null).ToArray();
			status += " | front " + mouths.OrderByDescending(m => m.GetComponent<UISprite>().depth).First().name
				+ " | animate " + string.Join(" ", mouths.Where(m => m.GetComponent<UISpriteAnimation>().framesPerSecond > 0).Select(m => m.name))
				+ " | P y " + string.Join(" ", Enumerable.Range(1, 16).Select(i => GameObject.Find("P" + i).transform.localPosition.y.ToString("F1", CultureInfo.InvariantCulture)))
				+ " | Root " + (GameObject.Find("Root") != null ? "on" : "off")
				+ " | UI camera y " + GameObject.Find("UI Camera").transform.localPosition.y.ToString("F1", CultureInfo.InvariantCulture);
		}
		else
		{
			status += " | mouth " + Singleton<GV>.Instance.selectedMouth
				+ " | frames loaded " + Engine.objects.Count(o => o.GetComponent<SpriteRenderer>()?.sprite != null)
				+ " | shown " + string.Join(" ", Runs(shown));
		}
		return status + (AndroidPopUp.open.Count > 0 ? " | dialog " + AndroidPopUp.open.Last().title : "");
	}

	/// <summary>Runs of the same value, such as 1x40 7x12.</summary>
	static IEnumerable<string> Runs (List<string> values) {
		for(int i = 0, j; i < values.Count; i = j)
		{
			for(j = i; j < values.Count && values[j] == values[i]; j++) { }
			yield return values[i] + "x" + (j - i);
		}
	}

	static void Main () {
		Launch();
		Frames(1);
		Console.WriteLine(Status());
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Run(line) ?? (Engine.quit ? "quit" : Status()));
		}
	}
}
