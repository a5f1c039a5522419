// The start: it does the engine player's part. It builds in code what each level holds, runs the frames,
// and takes the player's commands from standard input, printing after each what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string Usage = "commands: choose K N | press TEXT | hover X Y | click X Y\n";

	/// <summary>
	/// Both objects are returned, so the stub makes them live and sends them Awake and Start.
	/// </summary>
	public static GameObject[] ChooseLevel()
	{
		GameObject parameters = new GameObject();
		parameters.AddComponent<GameParams>();
		GameObject menu = new GameObject();
		menu.AddComponent<LevelChooser>().levels = new Texture[] { new Texture { name = "kalnai" }, new Texture { name = "jura" }, new Texture { name = "miskas" } };
		return new GameObject[] { parameters, menu };
	}

	/// <summary>
	/// The piece is left out of the returned array, so it never becomes live: it gets no messages,
	/// no search finds it, and only Game.piece holds it.
	/// </summary>
	public static GameObject[] GameLevel()
	{
		GameObject piece = new GameObject();
		piece.AddComponent<Renderer>();
		piece.AddComponent<Piece>();
		GameObject camera = new GameObject();
		camera.transform.localPosition = new Vector3(0, 1, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<Game>().piece = piece;
		return new GameObject[] { camera };
	}

	public static GameObject[] WinLevel()
	{
		GameObject picture = new GameObject();
		GameObject end = new GameObject();
		// The picture is returned too, so Run lists its Renderer, which EndGame holds as child.
		end.AddComponent<EndGame>().child = picture.AddComponent<Renderer>();
		return new GameObject[] { end, picture };
	}

	public static string Start()
	{
		Application.levels = new Dictionary<string, Func<GameObject[]>> { ["ChooseLevel"] = ChooseLevel, ["GameLevel"] = GameLevel, ["WinLevel"] = WinLevel };
		Application.LoadLevel("ChooseLevel");
		return Run();
	}

	public static string Do(string line)
	{
		string[] words = line.Split(' ');
		int a = 0;
		int b = 0;
		// True only for exactly three words whose last two are integers, e.g. "hover 2 1" gives a
		// 2 and b 1.
		bool cell = words.Length == 3 && int.TryParse(words[1], out a) && int.TryParse(words[2], out b);
		if (words[0] == "press" && words.Length > 1)
		{
			// Substring(6) skips "press " and keeps any later spaces, so "press Dar! Dar!" presses
			// the button "Dar! Dar!".
			GUILayout.pressed = line.Substring(6);
		}
		else if (cell && words[0] == "choose")
		{
			GUILayout.choices[a] = b;
		}
		else if (cell && (words[0] == "hover" || words[0] == "click"))
		{
			// Grid cells are 10 units apart on x and z, so "hover 2 1" points at (20, 0, 10).
			Application.mouse = new Vector3(a * 10, 0, b * 10);
			Application.click = words[0] == "click";
		}
		else
		{
			return Usage;
		}
		return Run();
	}

	static string Run()
	{
		// Runs frames until no coroutine is pending and no level has just loaded, so each
		// command's effects have settled before the screen is read.
		while (Application.Frame())
		{
		}
		string screen = string.Join("\n", GUILayout.drawn) + "\n";
		foreach (Camera camera in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
		{
			screen += "camera " + camera.transform.localPosition + "\n";
		}
		foreach (Renderer renderer in UnityEngine.Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>().OrderBy(r => r.transform.localPosition.z).ThenBy(r => r.transform.localPosition.x))
		{
			Material material = renderer.material;
			Vector3 position = renderer.transform.localPosition;
			// Dividing by 10 turns positions back into cell numbers; the loop lists rows by z,
			// then cells by x.
			screen += $"cell {position.x / 10},{position.z / 10}: {material.mainTexture?.name ?? "-"} offset {material.mainTextureOffset} scale {material.mainTextureScale} colour {material.color}\n";
		}
		return screen;
	}

	public static void Main()
	{
		Console.WriteLine(Start());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Do(line));
		}
	}
}
