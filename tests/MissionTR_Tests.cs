/*
 * Exercises the TR mission managers through battles built from scene parts: victory and defeat,
 * not ending early, the pause menu, the intro caption, company orders and rally points.
 * Small_Battle gives each side one tank, the enemy far off along z, and runs a first frame so the
 * GUI has drawn before any Tap, which needs its text drawn on the last frame. Results are read
 * from the play manager's public fields, drawn text and the recorded scene name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>MissionPlayManager_TR, MissionClientManager_TR and MissionIntro_TR as a scene joins them.</summary>
public class MissionTR_Tests : SceneTest
{
	static Ctrl_Tank_TR Small_Battle(int num)
	{
		Scenes.Base_TR(num);
		Ctrl_Tank_TR tank = Scenes.Tank(false, 1, new Vector3(), 0);
		Scenes.Tank(true, 0, new Vector3(0, 0, 8000), 180);
		Frame();
		return tank;
	}

	[Theory]
	[InlineData(1, "Mission_02_Kursk")]
	[InlineData(10, "MissionEnding_Kursk")]
	public void The_last_enemy_destroyed_ends_the_mission_in_victory_and_confirm_loads_the_next(int num, string next)
	{
		Small_Battle(num);
		Run(1);
		Assert.False(Play.missionFinished);
		// A second of plain running left the mission open, so only this Delete press can be what
		// ends it within the next second.
		Input.Press(KeyCode.Delete);
		Assert.True(RunUntil(() => Play.missionFinished, 1));
		Assert.Equal(1, Play.missionStatus);
		Assert.True(Drawn("image_Victory"));
		Run(1);
		Tap("image_ConfirmButton");
		Assert.Equal(next, Asked);
	}

	[Fact]
	public void The_last_player_unit_lost_ends_the_mission_in_defeat_and_confirm_loads_the_main_menu()
	{
		// Setting the player tank's HP to 0 directly; two frames later the status must be -1 and
		// only the defeat image drawn.
		Small_Battle(1).myHP = 0;
		Frame();
		Frame();
		Assert.Equal(-1, Play.missionStatus);
		Assert.True(Drawn("image_Defeat") && !Drawn("image_Victory"));
		// The company buttons must be gone once the result screen shows.
		Assert.False(Drawn("Company 1"));
		Run(1);
		Tap("image_ConfirmButton");
		Assert.Equal("MainMenu_Kursk", Asked);
	}

	[Fact]
	public void The_mission_does_not_end_before_both_sides_have_units()
	{
		Scenes.Base_TR(1);
		Scenes.Tank(false, 1, new Vector3(), 0);
		// Only the player side exists, so a second of running must not be taken as a win.
		Run(1);
		Assert.False(Play.missionFinished);
	}

	[Fact]
	public void The_pause_menu_stops_time_and_resumes_restarts_or_goes_home()
	{
		Ctrl_Tank_TR tank = Small_Battle(4);
		Tap("image_Menu");
		Assert.True(Client.menuOn);
		Assert.Equal(0, Time.timeScale);
		// While the menu is open, the intro caption, the company buttons and the exit button are
		// all hidden.
		Assert.False(Drawn("Mission 4") || Drawn("Company 1") || Drawn("image_ExitButton"));
		Vector3 at = tank.transform.position;
		// With timeScale 0, a second of frames leaves the tank exactly where it was.
		Run(1);
		Assert.Equal(at, tank.transform.position);
		Tap("image_ReturnButton");
		Assert.Equal(1, Time.timeScale);
		Frame();
		Tap("image_Menu");
		Tap("image_RestartButton");
		Assert.Equal("Mission_04_Kursk", Asked);
		// SceneTest sets LinuxPlayer, where the exit button is absent; switching to WindowsEditor
		// must bring it after one frame.
		Application.platform = RuntimePlatform.WindowsEditor;
		Frame();
		Assert.True(Drawn("image_ExitButton"));
		Tap("image_HomeButton");
		Assert.Equal("MainMenu_Kursk", Asked);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void The_intro_shows_the_mission_caption_while_the_mission_runs()
	{
		Small_Battle(3);
		Assert.True(Drawn("Mission 3"));
		Tap("image_Menu");
		Assert.False(Drawn("Mission 3"));
	}

	[Fact]
	public void Orders_reach_the_units_the_commander_drives_to_its_rally_point_and_followers_form_a_wedge()
	{
		Scenes.Base_TR(1);
		var tanks = Enumerable.Range(0, 3).Select(i => Scenes.Tank(false, 1, new Vector3(), 0)).ToArray();
		var guns = Enumerable.Range(0, 3).Select(i => Scenes.Artillery(false, new Vector3(), 0)).ToArray();
		Scenes.Tank(true, 0, new Vector3(0, 0, 20000), 180);
		Frame();
		Tap("Company 4");
		Tap("Column");
		// Column applied to company 4 gives it tactic 2 while company 1 keeps 0, so tactics are
		// held per company.
		Assert.Equal((4, 2, 0), (Play.selected_Company, Play.tactics_4thCompany, Play.tactics_1stCompany));
		Tap("Legion");
		Tap("Company 1");
		Run(1);
		// The rally point is offset -300 in x and 800 in z from the lead tank, for example (-300,
		// 0, 800) for a tank at the origin.
		Vector3 rally = tanks[0].transform.position + new Vector3(-300, 0, 800);
		Scenes.TapGround(rally);
		Frame();
		Assert.True(Play.rallyPointIsIndicated_1stCompany && !Play.rallyPointIsIndicated_4thCompany);
		Assert.True(Vector3.Distance(rally, Play.point_PlayerRally_1stCompany) < 5);
		// The camera must sit within 50 of the point 300 up and 700 back in the lead tank's
		// turret-axis frame.
		Assert.True(Vector3.Distance(Camera.main.transform.position, tanks[0].axis_Turret.TransformPoint(new Vector3(0, 300, -700))) < 50);
		Assert.True(RunUntil(() => Vector3.Distance(tanks[0].transform.position, rally) < 36, 90));
		Tap("Wedge");
		Run(30);
		Transform commander = tanks[0].transform;
		// After 30 seconds in wedge, tank 1 must be about 60 to the commander's right and tank 2
		// about 90 to its left, each within 40, measured in the commander's own frame through
		// TransformPoint.
		Assert.True(Vector3.Distance(tanks[1].transform.position, commander.TransformPoint(Vector3.right * 60)) < 40);
		Assert.True(Vector3.Distance(tanks[2].transform.position, commander.TransformPoint(Vector3.right * -90)) < 40);
		Tap("Map View");
		Run(2);
		// Map view swaps the button text to Third-Person View, and after two seconds the camera
		// must be within 40 of the turret axis.
		Assert.True(Play.mapViewSelected && Drawn("Third-Person View"));
		Assert.True(Vector3.Distance(Camera.main.transform.position, tanks[0].axis_Turret.position) < 40);
	}

	[Fact]
	public void The_artillery_given_a_rally_point_under_legion_turns_to_it_and_fires_there()
	{
		Scenes.Base_TR(1);
		Ctrl_Artillery_TR gun = Scenes.Artillery(false, new Vector3(), 0);
		Scenes.Tank(true, 0, new Vector3(0, 0, 20000), 180);
		Frame();
		// The gun stands at the origin facing +z, so the bearing to (1500, 0, 2500) is known:
		// atan2(1500, 2500) is about 31 degrees, inside the 20 to 40 range checked below.
		Place(gun, 0, 0, 0);
		Tap("Company 4");
		Run(1);
		Vector3 target = new Vector3(1500, 0, 2500);
		Scenes.TapGround(target);
		Frame();
		Assert.True(Play.rallyPointIsIndicated_4thCompany);
		Assert.True(RunUntil(() => Live("ArtilleryHE(Clone)").Any(), 30));
		Assert.InRange(gun.transform.rotation.eulerAngles.y, 20, 40);
		Assert.True(RunUntil(() => Live("Explosion(Clone)").Any(), 30));
		// Shells may scatter, so the first explosion only needs to land within 600 of the recorded
		// rally point.
		Assert.True(Vector3.Distance(Live("Explosion(Clone)")[0].transform.position, Play.point_PlayerRally_4thCompany) < 600);
	}
}
