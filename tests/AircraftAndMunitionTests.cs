/*
 * Drives small battle scenes through the shared scene host and checks aircraft and munitions only
 * through what the scene exposes: live objects found by clone name, destroyed objects comparing
 * equal to null, positions, and the mission manager's unit totals. Each test builds a base, adds
 * units, runs one frame, then steps time with Run or RunUntil, whose false result on timeout fails
 * the assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Ctrl_Aircraft_TR and Ctrl_Bomb_TR in small scenes.</summary>
public class AircraftAndMunitionTests : SceneTest
{
	[Fact]
	public void A_bomber_flies_to_a_live_enemy_drops_its_bombs_and_turns_home()
	{
		Scenes.Base_TR(1);
		Ctrl_Tank_TR enemy = Scenes.Tank(true, 0, new Vector3(0, 0, 2000), 180);
		Ctrl_Aircraft_TR plane = Scenes.Aircraft(false, false, new Vector3(), 0);
		Frame();
		Vector3 spawn = plane.transform.position;
		// RunUntil checks after every frame, so the plane's position is read on the first frame a
		// bomb clone is live; being within 250 of the enemy shows the drop happened at the target.
		Assert.True(RunUntil(() => Live("Bomb(Clone)").Any(), 60));
		Assert.True(Vector3.Distance(plane.transform.position, enemy.transform.position) < 250);
		Assert.True(RunUntil(() => Play.total_Player == 0, 5));
		// Host.Objects holds only live objects, so this counts bombs still in flight, not ones
		// already removed.
		Assert.Equal(4, Host.Objects.Count(o => o.name == "Bomb(Clone)"));
		// Measured while the plane still exists; the later check that this exceeds 500 shows it
		// had flown away from its spawn before being removed.
		float away = Vector3.Distance(plane.transform.position, spawn);
		Assert.True(RunUntil(() => plane == null, 60));
		Assert.True(away > 500);
		Assert.Equal(0, Play.total_Player);
	}

	[Fact]
	public void An_aircraft_that_touches_ground_explodes_and_is_counted_off_once()
	{
		Scenes.Base_TR(1);
		Ctrl_Aircraft_TR plane = Scenes.Aircraft(true, true, new Vector3(), 0);
		Frame();
		Assert.Equal(1, Play.total_Enemy);
		// Moving the plane below height 0 makes it touch ground at once instead of waiting for it
		// to descend.
		plane.transform.position = new Vector3(0, -1, 0);
		Run(0.5f);
		// Half a second of frames after the contact, exactly one explosion must be live and the
		// enemy total must have dropped by exactly one.
		Assert.Single(Live("Explosion(Clone)"));
		Assert.Equal(0, Play.total_Enemy);
		Assert.True(plane == null);
	}

	[Fact]
	public void A_dropped_bomb_falls_and_explodes_once_on_the_ground()
	{
		Scenes.Base_TR(1);
		Ctrl_Aircraft_TR plane = Scenes.Aircraft(false, false, new Vector3(0, 0, 100000), 0);
		Frame();
		// Instantiate copies the prefab the plane holds into the scene at height 100 and runs its
		// Awake, so the bomb falls on its own.
		GameObject bomb = Object.Instantiate(plane.bomb, new Vector3(0, 100, 0), Quaternion.identity);
		Assert.True(RunUntil(() => Live("Explosion(Clone)").Any(), 10));
		// A y between -10 and 0 on the first explosion frame pins where the fall stopped.
		Assert.InRange(bomb.transform.position.y, -10, 0);
		Run(0.5f);
		Assert.Single(Live("Explosion(Clone)"));
		Assert.Single(Live("DeathZone_Bomb(Clone)"));
		// The bomb object outlives its explosion and must be gone two seconds later.
		Run(2);
		Assert.True(bomb == null);
	}

	[Fact]
	public void Tank_HE_passes_its_own_side_and_explodes_on_an_opposing_unit()
	{
		Scenes.Base_TR(1);
		Ctrl_Tank_TR own = Scenes.Tank(false, 1, new Vector3(), 0), enemy = Scenes.Tank(true, 0, new Vector3(), 0);
		Frame();
		// Place runs after the first frame, so it overrides where the units' own Awake put them:
		// own tank at z 40, enemy at z 120 turned 180 degrees.
		Place(own, 0, 40);
		Place(enemy, 0, 120, 180);
		// Set on the prefab's component, the flag reaches the copy, because Instantiate clones
		// each component's field values.
		own.tank_HE.GetComponent<Ctrl_Bomb_TR>().isNotRandomPosition = true;
		GameObject he = Object.Instantiate(own.tank_HE, new Vector3(0, 3, 0), Quaternion.identity);
		Assert.True(RunUntil(() => Live("Explosion(Clone)").Any(), 5));
		// The shell starts at z 0 and the own tank stands at 40, so z past 100 at the first
		// explosion means it passed its own side and burst near the enemy at 120.
		Assert.True(he.transform.position.z > 100);
		Assert.True(own.isLive);
		Assert.False(enemy.isLive);
	}
}
