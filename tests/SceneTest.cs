using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's stand-in is one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Small scenes built with the example's own scene parts, run frame by frame.</summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Clear();
		Time.timeScale = 1;
		UnityEngine.Random.InitState(7);
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	protected static MissionPlayManager_TR Play => GameObject.Find("MissionPlayManager_TR").GetComponent<MissionPlayManager_TR>();
	protected static MissionClientManager_TR Client => GameObject.Find("MissionClientManager_TR").GetComponent<MissionClientManager_TR>();
	protected static CombatManager_TR Combat => GameObject.Find("CombatManager_TR").GetComponent<CombatManager_TR>();

	protected static void Frame() => Scenes.Frame();
	protected static void Run(float seconds) => Scenes.Run(seconds);

	/// <summary>Runs frames until the condition holds, for at most that many seconds.</summary>
	protected static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Scenes.Step)
		{
			Frame();
			if (condition())
				return true;
		}
		return false;
	}

	/// <summary>Taps a button drawn last frame, runs the frame that takes the tap and the next, which acts on it and draws.</summary>
	protected static void Tap(string text)
	{
		Assert.True(Scenes.Tap(text), text + " is not drawn");
		Frame();
		Frame();
	}

	protected static bool Drawn(string text) => GUI.drawn.Any(d => d.text == text);
	protected static GameObject[] Live(string name) => Host.Objects.Where(o => o.name == name).ToArray();
	protected static string Asked => SceneManager.sceneAsked;

	/// <summary>Moves a unit after its Awake has spread it, so the test knows where it stands.</summary>
	protected static void Place(Component unit, float x, float z, float heading = 0)
	{
		unit.transform.position = new Vector3(x, 0, z);
		unit.transform.rotation = Quaternion.Euler(0, heading, 0);
	}
}
