using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads Menu, then reads lines such as "40 Horizontal=1 Fire3" or "1 Fire1 mouse=512,384",
/// steps that many frames at 1/60 s with that input held, and prints the time, the level and the player.
/// </summary>
public static class Program {
	public static void Main() {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Levels.Register();
		Engine.LoadLevel("Menu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			Input.SetAxis("Horizontal", 0);
			foreach (string word in words.Skip(1).Where(w => w.Contains('='))) {
				string[] pair = word.Split('=');
				if (pair[0] == "mouse") {
					float[] xy = pair[1].Split(',').Select(float.Parse).ToArray();
					Input.mousePosition = new Vector3(xy[0], xy[1], 0);
				} else {
					Input.SetAxis(pair[0], float.Parse(pair[1]));
				}
			}
			Input.SetButtons(words.Skip(1).Where(w => !w.Contains('=')).ToArray());
			for (int i = int.Parse(words[0]); i > 0 && !Engine.quit; i--) {
				Engine.Step(1 / 60f);
			}
			GameObject player = GameObject.Find("Player");
			Console.WriteLine("t={0:F2} level={1}{2}", Time.time + Time.deltaTime, Engine.level,
				player ? " player=" + player.transform.position + " checkpoint=" + MyGameManager.checkPoint : "");
		}
	}
}
