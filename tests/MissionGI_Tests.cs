/*
 * Loads whole example scenes by name and drives them only through taps on drawn GUI text, direct
 * field changes on the managers and elapsed time. It then reads back drawn text, Time.timeScale
 * and the scene name that SceneManager.LoadScene recorded. Because LoadScene only records a name,
 * a test can tap several buttons in a row and see each request overwrite the last.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The GI mission scripts, the endings and the sound managers, in the example's scenes.</summary>
public class MissionGI_Tests : SceneTest
{
	/// <summary>
	/// Found anew on each use, so it reads the manager of the scene loaded in that test.
	/// </summary>
	static MissionPlayManager_GI PlayGI => GameObject.Find("MissionPlayManager_GI").GetComponent<MissionPlayManager_GI>();

	[Fact]
	public void The_intro_shows_its_caption_while_the_mission_runs()
	{
		Scenes.Load("Mission_04_GI");
		Frame();
		Assert.True(Drawn("Mission 4"));
		Tap("image_Menu");
		// GUI.drawn is cleared every frame, so after the tap's two frames only what the menu-open
		// frame drew counts.
		Assert.False(Drawn("Mission 4"));
	}

	[Fact]
	public void The_pause_menu_stops_time_and_resumes_restarts_or_goes_home()
	{
		Scenes.Load("Mission_04_GI");
		Frame();
		Tap("image_Menu");
		Assert.Equal(1, GameObject.Find("MissionClientManager_GI").GetComponent<MissionClientManager_GI>().signal_MenuOn);
		// A timeScale of 0 makes Host.Frame compute a deltaTime of 0 and skip FixedUpdate and
		// triggers.
		Assert.Equal(0, Time.timeScale);
		Tap("image_ReturnButton");
		Assert.Equal(1, Time.timeScale);
		// One frame after resuming, so the menu button has been drawn again before Tap asserts it.
		Frame();
		Tap("image_Menu");
		Tap("image_RestartButton");
		Assert.Equal("Mission_04_GI", Asked);
		// Restart only records a scene name and loads nothing, so the menu is still open and Home
		// can be tapped next; timeScale must be back at 1 afterwards.
		Tap("image_HomeButton");
		Assert.Equal("MainMenu_GI", Asked);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(4, 1, "Mission_05_GI")]
	[InlineData(15, 1, "MissionEnding_GI")]
	[InlineData(4, -1, "MainMenu_GI")]
	public void The_result_screen_counts_up_and_confirm_loads_the_next_scene(int num, int status, string next)
	{
		// The 00 format pads to two digits: 4 gives Mission_04_GI and 15 gives Mission_15_GI.
		Scenes.Load($"Mission_{num:00}_GI");
		Frame();
		PlayGI.missionFinished = true;
		PlayGI.missionStatus = status;
		PlayGI.num_Commitment = 3;
		PlayGI.num_EnemyVehiclesDestroyed = 40;
		Frame();
		// The first frame after the result fields are set shows the ending image with both
		// counters still at 0.
		Assert.True(Drawn(status == 1 ? "image_Victory" : "image_Defeat"));
		Assert.True(Drawn("Commitment: 0") && Drawn("Enemy Vehicles Destroyed: 0"));
		Frame();
		Frame();
		// Two more frames bring both counters to 2, and two seconds later they rest at the values
		// set, 3 and 40, with the unset artillery count at 0.
		Assert.True(Drawn("Commitment: 2") && Drawn("Enemy Vehicles Destroyed: 2"));
		Run(2);
		Assert.True(Drawn("Commitment: 3") && Drawn("Enemy Vehicles Destroyed: 40") && Drawn("Artillery Fire: 0"));
		Tap("image_ConfirmButton");
		Assert.Equal(next, Asked);
	}

	[Theory]
	[InlineData("MissionEnding_GI", 5, "MainMenu_GI")]
	[InlineData("MissionEnding_Kursk", 3, "MainMenu_Kursk")]
	public void An_ending_returns_to_the_main_menu_after_its_wait(string ending, float wait, string menu)
	{
		Scenes.Load(ending);
		// The wait is bracketed: for wait 5 nothing is asked for at 4.8 seconds, and the menu is
		// asked for by 5.1.
		Run(wait - 0.2f);
		Assert.Null(Asked);
		Run(0.3f);
		Assert.Equal(menu, Asked);
	}

	[Theory]
	[InlineData("Mission_01_GI", "MissionEffectManager_GI")]
	[InlineData("Mission_01_Kursk", "MissionEffectManager_TR")]
	public void The_effect_manager_loops_its_gunfire_clip_from_start(string scene, string manager)
	{
		Scenes.Load(scene);
		Frame();
		AudioSource source = GameObject.Find(manager).GetComponent<AudioSource>();
		Assert.True(source.isPlaying && source.loop);
		Assert.Equal(("clip_GunfireBGM", 0.3f), (source.clip.name, source.volume));
	}

	[Fact]
	public void The_start_plays_a_TR_mission_to_its_result_then_a_GI_mission_to_its_ending()
	{
		// Console output is captured for the whole run and restored in finally, so a throwing Main
		// still hands the console back.
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { Program.Main(new[] { "10" }); }
		finally { Console.SetOut(console); }
		string run = output.ToString();
		Assert.Contains("Label 'Mission 10'", run);
		Assert.Contains("Texture 'image_Victory', Button 'image_ConfirmButton'", run);
		Assert.Contains("scene asked for: MissionEnding_Kursk", run);
		Assert.Contains("scene asked for: MainMenu_Kursk", run);
		Assert.Contains("Label 'Enemy Vehicles Destroyed: 12'", run);
		Assert.Contains("scene asked for: MissionEnding_GI", run);
		// EndsWith, newline included, makes this the very last line written, so nothing runs after
		// the GI ending returns to its menu.
		Assert.EndsWith("MainMenu_GI: a main menu, not part of these scripts; the run ends" + Environment.NewLine, run);
	}
}
