using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host: plays the phone's part. Keeps PlayerPrefs in PlayerPrefs.txt, starts at the "Loading"
/// scene and reads one command a line from standard input until it ends or the game quits.
/// </summary>
public static class Program
{
	const string Usage = "commands: wait S | tap NAME | hold X Y S | drag X1 Y1 X2 Y2 S | look | look NAME";

	public static void Main()
	{
		Engine.Reset("PlayerPrefs.txt");
		Scenes.Register();
		Engine.LoadScene("Loading");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (!Command(w)) Console.WriteLine(Usage);
		}
		if (!Engine.quit) PlayerPrefs.Save();
	}

	static bool Command(string[] w)
	{
		float[] n = new float[w.Length - 1];
		bool numbers = true;
		for (int i = 1; i < w.Length; i++) numbers &= float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]);
		switch (w[0])
		{
			case "wait" when numbers && n.Length == 1: Engine.Run(n[0]); return true;
			case "hold" when numbers && n.Length == 3: Engine.Hold(n[0], n[1], n[2]); return true;
			case "drag" when numbers && n.Length == 5: Engine.Drag(n[0], n[1], n[2], n[3], n[4]); return true;
			case "look" when w.Length == 1: Console.Write(Engine.Look()); return true;
			case "look" when w.Length == 2: Console.WriteLine(Engine.Look(w[1])); return true;
			case "tap" when w.Length == 2:
				if (!Engine.Tap(w[1])) Console.WriteLine("nothing named " + w[1] + " to tap on screen");
				return true;
		}
		return false;
	}
}
