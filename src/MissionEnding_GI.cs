/*
 * Waits five seconds in the ending scene, then loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MissionEnding_GI : MonoBehaviour
{
	private		float		timeEnding;
	private		float		waitEnding = 5;

	void Update ()
    {
		timeEnding += Time.deltaTime;
		if (timeEnding > waitEnding)
		{
			// Resetting the timer and raising the wait to 60 seconds stop a second load request in
			// the frames before the scene switch.
			timeEnding = 0;
			waitEnding = 60;
			SceneManager.LoadScene("MainMenu_GI");
		}
	}
}
