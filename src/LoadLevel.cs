/*
 * Loads scene index 2 after Delay seconds.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {

	public float Delay = 3f;

	void Start () {
	
		// Invoke uses scaled time, so a zero timeScale would stall it.
		Time.timeScale = 1.0f;
		Invoke ("nextLevel", Delay);
	}

	public void nextLevel()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(2);
	}
}
