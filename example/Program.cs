using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start. It does Unity's part on the engine's stand-in in stubs/UnityEngine: it builds the
/// scenes that the scripts ask for, steps their frames and plays as a player would, printing what
/// the screen shows and each scene that the scripts ask for. Its argument: the TR mission number, 1 to 10 (1 by default).
/// </summary>
public static class Program
{
	static string lastScreen, printed;

	public static void Main(string[] args)
	{
		int num = args.Length > 0 ? int.Parse(args[0]) : 1;
		UnityEngine.Random.InitState(num);
		Load($"Mission_{num:00}_Kursk");
		Play_TR();
		Follow(SceneManager.sceneAsked);
		Load("Mission_15_GI");
		Play_GI();
		Follow(SceneManager.sceneAsked);
	}

	static void Load(string scene)
	{
		Console.WriteLine($"== scene {scene}");
		lastScreen = printed = null;
		Scenes.Load(scene);
	}

	/// <summary>Runs the scene asked for: an ending to its main menu, or a mission's first seconds.</summary>
	static void Follow(string scene)
	{
		while (scene != null && Scenes.Load(scene))
		{
			Console.WriteLine($"== scene {scene}");
			for (int frame = 0; frame < 300 && SceneManager.sceneAsked == null; frame++)
				Frame();
			if (scene.StartsWith("Mission_"))
				return;
			scene = SceneManager.sceneAsked;
		}
		Console.WriteLine(scene == null ? "== no scene asked for; the run ends" : $"== scene {scene}: a main menu, not part of these scripts; the run ends");
	}

	static void Play_TR()
	{
		var play = GameObject.Find("MissionPlayManager_TR").GetComponent<MissionPlayManager_TR>();
		Run(1);
		Console.WriteLine("-- orders: 1st company in wedge to a rally point ahead");
		Tap("Company 1");
		Tap("Wedge");
		Scenes.TapGround(new Vector3(-700, 0, 1200));
		Frame();
		Console.WriteLine("-- orders: 2nd and 3rd companies in legion, toward the enemy");
		Order(2, new Vector3(0, 0, 3000));
		Order(3, new Vector3(700, 0, 3000));
		Console.WriteLine("-- orders: 4th company's artillery, legion, fires on the enemy's ground");
		Order(4, new Vector3(0, 0, 3000));
		Tap("Company 1");
		Console.WriteLine("-- the menu, opened and closed");
		Tap("image_Menu");
		Run(1);
		Tap("image_ReturnButton");
		for (int second = 0; second < 900 && !play.missionFinished; second += 15)
		{
			Run(15);
			Console.WriteLine($"-- {Time.time:F0} s: player units {play.total_Player}, enemy units {play.total_Enemy}");
		}
		Run(1);
		Tap("image_ConfirmButton");
	}

	/// <summary>Selects a company, waits for the view to reach its commander, and taps its rally point.</summary>
	static void Order(int company, Vector3 rallyPoint)
	{
		Tap("Company " + company);
		Run(1);
		Scenes.TapGround(rallyPoint);
		Frame();
	}

	static void Play_GI()
	{
		var play = GameObject.Find("MissionPlayManager_GI").GetComponent<MissionPlayManager_GI>();
		Run(1);
		Console.WriteLine("-- the menu, opened and closed");
		Tap("image_Menu");
		Run(1);
		Tap("image_ReturnButton");
		Run(1);
		Console.WriteLine("-- the mission's own units (not part of these scripts) win it: their outcome and totals are set");
		play.missionFinished = true;
		play.missionStatus = 1;
		play.num_Commitment = 120;
		play.num_ArtilleryFire = 45;
		play.num_FlightsNumber = 6;
		play.num_DeadSoldiers = 31;
		play.num_DestroyedTanks = 4;
		play.num_EnemyTroopsKilled = 150;
		play.num_EnemyVehiclesDestroyed = 12;
		Run(6);
		Tap("image_ConfirmButton");
	}

	static void Tap(string button)
	{
		if (lastScreen != printed)
			Print(lastScreen);
		Console.WriteLine($"-- tap {button}");
		Scenes.Tap(button);
		Frame();
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Scenes.Step)
			Frame();
	}

	/// <summary>A frame; the screen is printed when what it shows changes, counts aside.</summary>
	static void Frame()
	{
		Scenes.Frame();
		var markers = GUI.drawn.Count(d => d.text == "image_TI");
		var shown = GUI.drawn.Where(d => d.text != "image_TI" && !(d.kind == "Label" && d.text.Length == 1)).Select(d => d.ToString());
		string screen = string.Join(", ", shown) + (markers > 0 ? $" + unit markers" : "");
		if (Regex.Replace(screen, @"\d+", "#") != Regex.Replace(printed ?? "", @"\d+", "#"))
			Print(screen);
		lastScreen = screen;
		if (SceneManager.sceneAsked != null)
			Console.WriteLine($"   scene asked for: {SceneManager.sceneAsked}");
	}

	static void Print(string screen)
	{
		Console.WriteLine($"   {Time.time,6:F1} s screen: {(screen == "" ? "(nothing drawn)" : screen)}");
		printed = screen;
	}
}
