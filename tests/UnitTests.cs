/*
 * Runs xUnit tests on TR scenes through the SceneTest helpers, then checks CombatManager_TR state
 * (Combat), the play totals (Play), unit fields and spawned copies found by name. Each test loads
 * a mission or builds a base scene and spawns units. It runs one Frame before repositioning them
 * with Place or asserting on them. Time then advances with Frame, Run or RunUntil.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The TR units and munitions, through CombatManager_TR as a scene joins them.</summary>
public class UnitTests : SceneTest
{
	[Fact]
	public void Units_register_with_their_company_IDs_and_commanders()
	{
		Scenes.Load("Mission_01_Kursk");
		Frame();
		// Only player tanks are kept, in the order Host.Objects lists them.
		var tanks = Host.Objects.Select(o => o.GetComponent<Ctrl_Tank_TR>()).Where(t => t != null && !t.isEnemy).ToArray();
		Assert.Equal(Enumerable.Range(1, 30), tanks.Select(t => t.ID_Unit));
		// The company is (ID - 1) / 10 + 1. ID 10 gives 9 / 10 = 0, so company 1. ID 11 gives
		// company 2. ID 30 gives company 3.
		Assert.All(tanks, t => Assert.Equal((t.ID_Unit - 1) / 10 + 1, t.myCompany));
		var guns = Host.Objects.Select(o => o.GetComponent<Ctrl_Artillery_TR>()).Where(a => a != null && !a.isEnemy);
		// Guns are numbered after the 30 tanks, so the 4th company's commander is ID 31.
		Assert.Equal(new[] { 31, 32, 33 }, guns.Select(a => a.ID_Unit));
		Assert.Equal((1, 11, 21, 31), (Combat.ID_Commander_1stCompany, Combat.ID_Commander_2ndCompany, Combat.ID_Commander_3rdCompany, Combat.ID_Commander_4thCompany));
		Assert.Equal(1, Combat.ID_Commander_Enemy);
		Assert.True(Combat.commanderIsExist_Enemy && Combat.isCommander_Enemy[1] && !Combat.isCommander_Enemy[2]);
		// Enemy arrays are indexed by unit ID from 1. This mission has enemies up to ID 12 only.
		Assert.True(Combat.isLive_Enemy[12] && !Combat.isLive_Enemy[13]);
		Assert.Equal((35, 13), (Play.total_Player, Play.total_Enemy));
	}

	[Fact]
	public void A_tank_in_range_turns_its_turret_fires_and_destroys_the_enemy()
	{
		Scenes.Base_TR(1);
		Ctrl_Tank_TR tank = Scenes.Tank(false, 1, new Vector3(), 0), enemy = Scenes.Tank(true, 0, new Vector3(), 0);
		Frame();
		Place(tank, 0, 0);
		// The enemy sits 300 across and 500 ahead. atan(300 / 500) is about 31 degrees, inside the
		// 15 to 50 turret range checked below.
		Place(enemy, 300, 500, 180);
		Assert.True(RunUntil(() => Live("TankHE(Clone)").Any(), 30));
		Assert.Equal(1, Combat.myTargetID_Player[1]);
		Assert.InRange(tank.axis_Turret.rotation.eulerAngles.y, 15, 50);
		Assert.True(RunUntil(() => !enemy.isLive, 60));
		Assert.False(Combat.isLive_Enemy[1]);
		Assert.Equal((0, 1), (Play.total_Enemy, Play.missionPoint_Player));
		// After 4 more seconds the destroyed enemy's object must be gone from the scene.
		Run(4);
		Assert.Empty(Live("Tank_Enemy"));
	}

	[Fact]
	public void A_tank_targets_the_nearest_enemy_in_range_and_none_out_of_range()
	{
		Scenes.Base_TR(1);
		Ctrl_Tank_TR tank = Scenes.Tank(false, 1, new Vector3(), 0);
		// Both enemies start 3000 and 4000 away, out of range, so no target is held. They are then
		// moved to 800 and 1000, and the one now nearer must be chosen.
		Ctrl_Tank_TR far = Scenes.Tank(true, 0, new Vector3(0, 0, 3000), 180), near = Scenes.Tank(true, 0, new Vector3(0, 0, 4000), 180);
		Frame();
		Assert.False(Combat.haveOwnTarget_Player[1]);
		Place(near, 0, 800, 180);
		Place(far, 0, 1000, 180);
		Frame();
		Assert.True(Combat.haveOwnTarget_Player[1]);
		Assert.Equal(near.ID_Unit, Combat.myTargetID_Player[1]);
	}

	[Fact]
	public void When_a_commander_dies_the_next_live_tank_takes_command_and_is_followed()
	{
		Scenes.Base_TR(1);
		var tanks = Enumerable.Range(0, 3).Select(i => Scenes.Tank(false, 1, new Vector3(), 0)).ToArray();
		Frame();
		Place(tanks[0], 0, 0);
		Place(tanks[1], 0, 100);
		Place(tanks[2], 0, -800);
		// Setting HP to zero kills the commander by hand. One Frame is enough for command to pass
		// to ID 2.
		tanks[0].myHP = 0;
		Frame();
		Assert.Equal(2, Combat.ID_Commander_1stCompany);
		Assert.Equal((2, 1), (Play.total_Player, Play.missionPoint_Enemy));
		Run(30);
		// tanks[2] starts 800 behind and must close within 400 of the new commander.
		Assert.True(Vector3.Distance(tanks[2].transform.position, tanks[1].transform.position) < 400);
	}

	[Fact]
	public void The_selected_commanders_turret_turns_with_arrow_keys_and_drags()
	{
		Scenes.Base_TR(1);
		Ctrl_Tank_TR commander = Scenes.Tank(false, 1, new Vector3(), 0), follower = Scenes.Tank(false, 1, new Vector3(), 0);
		Frame();
		for (int i = 0; i < 30; i++)
		{
			Input.Hold(KeyCode.LeftArrow);
			Frame();
		}
		// localEulerAngles wraps to 0 to 360, so a left turn of 20 to 40 degrees reads as 320 to
		// 340. The follower's turret must not move.
		Assert.InRange(commander.axis_Turret.localEulerAngles.y, 320, 340);
		Assert.InRange(follower.axis_Turret.localEulerAngles.y, 0, 1);
		for (int i = 0; i < 45; i++)
		{
			// Each frame drags 5 pixels to the right, which turns the turret back past zero to 10
			// to 25 degrees.
			Input.Drag(new Vector2(500, 100), new Vector2(5, 0));
			Frame();
		}
		Assert.InRange(commander.axis_Turret.localEulerAngles.y, 10, 25);
	}

	[Fact]
	public void Unit_markers_show_after_two_seconds()
	{
		Scenes.Base_TR(1);
		Ctrl_Tank_TR tank = Scenes.Tank(true, 0, new Vector3(), 0);
		Frame();
		Place(tank, 0, 1000);
		// At 1.5 seconds the marker is still hidden. At 2.5 seconds it must be drawn.
		Run(1.5f);
		Assert.False(Drawn("image_TI"));
		Run(1);
		Assert.True(Drawn("image_TI"));
	}

	[Fact]
	public void An_enemy_gun_targets_a_live_player_unit_and_fires()
	{
		Scenes.Base_TR(1);
		Ctrl_Tank_TR tank = Scenes.Tank(false, 1, new Vector3(), 0);
		Ctrl_Artillery_TR gun = Scenes.Artillery(true, new Vector3(), 0);
		Frame();
		Place(tank, 0, 0);
		Place(gun, 500, 2000, 180);
		Frame();
		// The enemy table is indexed by the gun's ID and holds the ID of the tank it aims at.
		Assert.Equal(tank.ID_Unit, Combat.myTargetID_Enemy[gun.ID_Unit]);
		Assert.True(RunUntil(() => Live("ArtilleryHE(Clone)").Any(), 30));
	}

	/// <summary>Every copy made from a prefab that appears while the scene runs for that long.</summary>
	static HashSet<GameObject> Seen(float seconds)
	{
		var seen = new HashSet<GameObject>();
		// The predicate always returns false, so the run lasts the full time. Every frame adds the
		// current copies, so short-lived ones still count, and each counts once.
		RunUntil(() => { seen.UnionWith(Host.Objects.Where(o => o.name.EndsWith("(Clone)"))); return false; }, seconds);
		return seen;
	}

	[Fact]
	public void An_enemy_shell_waits_for_a_target_then_flies_to_it_and_explodes_once_on_the_ground()
	{
		Scenes.Base_TR(1);
		Ctrl_Artillery_TR gun = Scenes.Artillery(true, new Vector3(), 0);
		Frame();
		Place(gun, 0, 20000, 180);
		GameObject shell = Object.Instantiate(gun.artillery_HE, new Vector3(0, 10, 3000), Quaternion.Euler(-45, 180, 0));
		Run(2);
		// With no player unit in the scene the shell stays put at exactly z = 3000.
		Assert.Equal(3000, shell.transform.position.z);
		Ctrl_Tank_TR tank = Scenes.Tank(false, 1, new Vector3(), 0);
		Frame();
		Place(tank, 0, 0);
		tank.myHP = 1000;
		var seen = Seen(30);
		// Each effect must appear exactly once, near the tank, with y between -10 and 0, at ground
		// level.
		GameObject explosion = Assert.Single(seen, o => o.name == "Explosion(Clone)");
		Assert.Single(seen, o => o.name == "DeathZone_Enemy(Clone)");
		Assert.Single(seen, o => o.name == "ExplosionDecal(Clone)");
		Assert.True(Vector3.Distance(explosion.transform.position, tank.transform.position) < 500);
		Assert.InRange(explosion.transform.position.y, -10, 0);
	}
}
