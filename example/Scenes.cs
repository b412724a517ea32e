using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part that the Unity editor's scenes would play: each scene that the scripts ask for
/// is built by its name, with the named managers, the view, the ground, the units and plain
/// prefabs tagged as the scripts compare them. There is no art: every texture and sound is a
/// blank placeholder named after its field.
/// </summary>
public static class Scenes
{
	public const float Step = 1 / 30f;
	static GameObject explosion, burning, smoke, decal, yakSound, bullet, bomb;
	static GameObject[] tankHE, artilleryHE;	// [0] player, [1] enemy

	/// <summary>Builds the scene of that name; false for a main menu, whose scripts are not part of this code.</summary>
	public static bool Load(string name)
	{
		Host.Clear();
		if (name == "MissionEnding_Kursk")
			new GameObject("MissionEnding_TR").AddComponent<MissionEnding_TR>();
		else if (name == "MissionEnding_GI")
			new GameObject("MissionEnding_GI").AddComponent<MissionEnding_GI>();
		else if (name.StartsWith("Mission_") && name.EndsWith("_Kursk"))
			Mission_TR(int.Parse(name.Substring(8, 2)));
		else if (name.StartsWith("Mission_") && name.EndsWith("_GI"))
			Mission_GI(int.Parse(name.Substring(8, 2)));
		else
			return false;
		return true;
	}

	/// <summary>A TR battle: three companies of ten tanks, the 4th company's artillery and a bomber and a fighter a side against ten tanks and two guns.</summary>
	static void Mission_TR(int num)
	{
		Base_TR(num);
		for (int company = 1; company <= 3; company++)
			for (int i = 0; i < 10; i++)
				Tank(false, company, new Vector3((company - 2) * 700 + (i - 5) * 20, 0, 0), 0);
		for (int i = 0; i < 3; i++)
			Artillery(false, new Vector3(i * 60 - 60, 0, -600), 0);
		for (int i = 0; i < 10; i++)
			Tank(true, 0, new Vector3(i * 140 - 700, 0, 3500), 180);
		for (int i = 0; i < 2; i++)
			Artillery(true, new Vector3(i * 400 - 200, 0, 4500), 180);
		Aircraft(false, false, new Vector3(0, 0, -1500), 0);
		Aircraft(false, true, new Vector3(300, 0, -1500), 0);
		Aircraft(true, false, new Vector3(0, 0, 5500), 180);
	}

	/// <summary>What every TR mission scene holds before its units: managers, view, the six points and the ground.</summary>
	public static MissionPlayManager_TR Base_TR(int num)
	{
		MakePrefabs();
		var play = new GameObject("MissionPlayManager_TR").AddComponent<MissionPlayManager_TR>();
		play.thisMissionNum = num;
		play.isFinalMission = num == 10;
		play.enemyTactics = num % 3;
		Art(new GameObject("MissionClientManager_TR").AddComponent<MissionClientManager_TR>());
		new GameObject("CombatManager_TR").AddComponent<CombatManager_TR>();
		new GameObject("MissionIntro_TR").AddComponent<MissionIntro_TR>();
		var effects = new GameObject("MissionEffectManager_TR");
		effects.AddComponent<AudioSource>();
		Art(effects.AddComponent<MissionEffectManager_TR>());
		var view = new GameObject("MissionView_TR") { tag = "MainCamera" };
		view.AddComponent<Camera>();
		view.transform.position = new Vector3(0, 300, -700);
		view.transform.LookAt(new Vector3(0, 0, 100));
		Point("point_PlayerBase", 0, 0);
		Point("point_PlayerEnd", 0, -2000);
		Point("point_EnemyBase", 0, 4000);
		Point("point_EnemyEnd", 0, 6000);
		Point("point_ForwardDirection", 0, 1000);
		Point("point_RightDirection", 1000, 0);
		var land = new GameObject("Land") { tag = "Land" };
		land.AddComponent<BoxCollider>().size = new Vector3(40000, 10, 40000);
		land.transform.position = new Vector3(0, -5, 0);
		return play;
	}

	static void Point(string name, float x, float z) => new GameObject(name).transform.position = new Vector3(x, 0, z);

	public static Ctrl_Tank_TR Tank(bool isEnemy, int company, Vector3 position, float heading)
	{
		GameObject go = Unit("Tank", isEnemy, position, heading, new Vector3(10, 6, 14));
		var tank = Art(go.AddComponent<Ctrl_Tank_TR>());
		tank.isLive = true;
		tank.isEnemy = isEnemy;
		tank.myCompany = company;
		tank.myHP = 100;
		tank.tank_HE = tankHE[isEnemy ? 1 : 0];
		tank.explosionEffect = explosion;
		tank.burningEffect = burning;
		tank.muzzleSmoke = smoke;
		tank.axis_Turret = Child(go.transform, "axis_Turret", 0, 3, 0);
		tank.axis_Gun = Child(tank.axis_Turret, "axis_Gun", 0, 1, 2);
		tank.point_Muzzle = Child(tank.axis_Gun, "point_Muzzle", 0, 0, 6);
		tank.point_BarrelInit = Child(tank.axis_Turret, "point_BarrelInit", 0, 1, 2);
		tank.point_BarrelRetreat = Child(tank.axis_Turret, "point_BarrelRetreat", 0, 1, 1);
		tank.point_TurretLeft = Child(tank.axis_Turret, "point_TurretLeft", -3, 0, 0);
		tank.point_TurretRight = Child(tank.axis_Turret, "point_TurretRight", 3, 0, 0);
		tank.point_BodyLeft = Child(go.transform, "point_BodyLeft", -5, 1, 0);
		tank.point_BodyRight = Child(go.transform, "point_BodyRight", 5, 1, 0);
		return tank;
	}

	/// <summary>A field gun; a player's belongs to the 4th company. Its fire axis is raised 45 degrees.</summary>
	public static Ctrl_Artillery_TR Artillery(bool isEnemy, Vector3 position, float heading)
	{
		GameObject go = Unit("Artillery", isEnemy, position, heading, new Vector3(8, 5, 10));
		var gun = Art(go.AddComponent<Ctrl_Artillery_TR>());
		gun.isLive = true;
		gun.isEnemy = isEnemy;
		gun.myCompany = isEnemy ? 0 : 4;
		gun.myHP = 100;
		gun.artillery_HE = artilleryHE[isEnemy ? 1 : 0];
		gun.explosionEffect = explosion;
		gun.burningEffect = burning;
		gun.muzzleSmoke = smoke;
		gun.axis_Turret = Child(go.transform, "axis_Turret", 0, 2, 0);
		gun.axis_Base = Child(go.transform, "axis_Base", 0, 2, 0);
		gun.axis_Fire = Child(go.transform, "axis_Fire", 0, 2, 0);
		gun.axis_Fire.localRotation = Quaternion.Euler(-45, 0, 0);
		gun.axis_Gun = Child(go.transform, "axis_Gun", 0, 2, 0);
		gun.axis_Barrel = Child(gun.axis_Gun, "axis_Barrel", 0, 0, 2);
		gun.point_Muzzle = Child(gun.axis_Gun, "point_Muzzle", 0, 0, 6);
		gun.point_BarrelInit = Child(gun.axis_Gun, "point_BarrelInit", 0, 0, 2);
		gun.point_BarrelRetreat = Child(gun.axis_Gun, "point_BarrelRetreat", 0, 0, 1);
		gun.point_TurretLeft = Child(gun.axis_Turret, "point_TurretLeft", -3, 0, 0);
		gun.point_TurretRight = Child(gun.axis_Turret, "point_TurretRight", 3, 0, 0);
		gun.point_BodyLeft = Child(go.transform, "point_BodyLeft", -4, 1, 0);
		gun.point_BodyRight = Child(go.transform, "point_BodyRight", 4, 1, 0);
		return gun;
	}

	/// <summary>A bomber, or a fighter (isYak); it lifts itself into the air as it spawns.</summary>
	public static Ctrl_Aircraft_TR Aircraft(bool isEnemy, bool isYak, Vector3 position, float heading)
	{
		GameObject go = Unit("Aircraft", isEnemy, position, heading, new Vector3(12, 3, 10));
		var plane = Art(go.AddComponent<Ctrl_Aircraft_TR>());
		plane.isLive = true;
		plane.isEnemy = isEnemy;
		plane.isBomber = !isYak;
		plane.isYak = isYak;
		plane.explosion = explosion;
		plane.bomb = bomb;
		plane.bullet = bullet;
		plane.yakSoundEffect = yakSound;
		plane.point_GunL = Child(go.transform, "point_GunL", -2, -1, 3);
		plane.point_GunR = Child(go.transform, "point_GunR", 2, -1, 3);
		plane.point_Detect = Child(go.transform, "point_Detect", 0, 0, 6);
		plane.point_Left = Child(go.transform, "point_Left", -6, 0, 0);
		plane.point_Right = Child(go.transform, "point_Right", 6, 0, 0);
		plane.point_Up = Child(go.transform, "point_Up", 0, 2, 0);
		plane.point_Down = Child(go.transform, "point_Down", 0, -2, 0);
		plane.point_Front = Child(go.transform, "point_Front", 0, 0, 6);
		plane.point_Behind = Child(go.transform, "point_Behind", 0, 0, -6);
		return plane;
	}

	/// <summary>A unit's body: tagged by side, a box collider, and on the Ignore Raycast layer so that rays reach the ground under it.</summary>
	static GameObject Unit(string name, bool isEnemy, Vector3 position, float heading, Vector3 size)
	{
		var go = new GameObject(name + (isEnemy ? "_Enemy" : "_Player")) { tag = isEnemy ? "Enemy" : "Player", layer = 2 };
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = new Vector3(0, size.y / 2, 0);
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0, heading, 0);
		return go;
	}

	static Transform Child(Transform parent, string name, float x, float y, float z)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = new Vector3(x, y, z);
		t.localRotation = Quaternion.identity;
		return t;
	}

	/// <summary>The munitions, effects and damage zones that the units instantiate.</summary>
	static void MakePrefabs()
	{
		explosion = Host.Prefab("Explosion");
		burning = Host.Prefab("Burning");
		smoke = Host.Prefab("MuzzleSmoke");
		decal = Host.Prefab("ExplosionDecal");
		yakSound = Host.Prefab("YakSoundEffect");
		GameObject[] zone = { Zone("DeathZone_Player", "PlayerHE"), Zone("DeathZone_Enemy", "EnemyHE") };
		tankHE = new GameObject[2];
		artilleryHE = new GameObject[2];
		for (int side = 0; side < 2; side++)
		{
			Ctrl_Bomb_TR he = Munition<Ctrl_Bomb_TR>("TankHE", side == 0 ? "PlayerHE" : "EnemyHE");
			he.isEnemy = side == 1;
			he.isTankHE = true;
			he.deathZone = zone[side];
			tankHE[side] = he.gameObject;
			Ctrl_ArtilleryHE_TR shell = Munition<Ctrl_ArtilleryHE_TR>("ArtilleryHE", side == 0 ? "PlayerHE" : "EnemyHE");
			shell.isEnemy = side == 1;
			shell.explosion = explosion;
			shell.deathZone = zone[side];
			shell.explosionDecal = decal;
			artilleryHE[side] = shell.gameObject;
		}
		Ctrl_Bomb_TR dropped = Munition<Ctrl_Bomb_TR>("Bomb", "Bomb");
		dropped.isAircraftBomb = true;
		dropped.deathZone = Zone("DeathZone_Bomb", "Bomb");
		bomb = dropped.gameObject;
		Ctrl_Bomb_TR shot = Munition<Ctrl_Bomb_TR>("Bullet", "Bullet");
		shot.isYakBullet = true;
		shot.deathZone = smoke;
		bullet = shot.gameObject;
	}

	static T Munition<T>(string name, string tag) where T : MonoBehaviour, new()
	{
		GameObject go = Host.Prefab(name);
		go.tag = tag;
		go.AddComponent<AudioSource>();
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		T script = Art(go.AddComponent<T>());
		if (script is Ctrl_Bomb_TR b)
		{
			b.explosion = explosion;
			b.explosionDecal = decal;
		}
		return script;
	}

	static GameObject Zone(string name, string tag)
	{
		GameObject go = Host.Prefab(name);
		go.tag = tag;
		go.AddComponent<BoxCollider>().size = new Vector3(40, 20, 40);
		return go;
	}

	/// <summary>A GI mission: its managers and caption. The GI mission's own units are not part of this code.</summary>
	static void Mission_GI(int num)
	{
		var play = new GameObject("MissionPlayManager_GI").AddComponent<MissionPlayManager_GI>();
		play.thisMissionNum = num;
		play.isFinalMission = num == 15;
		Art(new GameObject("MissionClientManager_GI").AddComponent<MissionClientManager_GI>());
		new GameObject("MissionIntro_GI").AddComponent<MissionIntro_GI>().str_MissionIntro = "Mission " + num;
		var effects = new GameObject("MissionEffectManager_GI");
		effects.AddComponent<AudioSource>();
		Art(effects.AddComponent<MissionEffectManager_GI>());
	}

	/// <summary>Blank placeholder art: each texture and sound field gets an empty one named after the field.</summary>
	static T Art<T>(T script)
	{
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			if (f.FieldType == typeof(Texture))
				f.SetValue(script, new Texture { name = f.Name });
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(script, new AudioClip { name = f.Name });
		}
		return script;
	}

	/// <summary>
	/// One frame, then the plain prefabs' own lifetime: effects, decals and damage zones that no
	/// script keeps go a second after they appear, as their particle systems would.
	/// </summary>
	public static void Frame()
	{
		Host.Frame(Step);
		foreach (GameObject o in Host.Objects)
			if (o.name.EndsWith("(Clone)") && o.GetComponent<MonoBehaviour>() == null)
				Object.Destroy(o, 1f);
	}

	/// <summary>Frames for that many seconds of unscaled time.</summary>
	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Step)
			Frame();
	}

	/// <summary>Taps the centre of the button or image drawn last frame whose text or texture name is given.</summary>
	public static bool Tap(string text)
	{
		GUI.Drawn d = GUI.drawn.Find(x => x.text == text);
		if (d != null)
			Input.Tap(d.rect.center);
		return d != null;
	}

	/// <summary>Taps the screen where the main camera sees that world point.</summary>
	public static void TapGround(Vector3 point)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(point);
		Input.Tap(new Vector2(s.x, Screen.height - s.y));
	}
}
