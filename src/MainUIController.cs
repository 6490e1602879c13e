/*
 * Each Awake publishes this controller and its audio source through the static Instance.
 */
using UnityEngine;

public class MainUIController : MonoBehaviour
{
	public static MainUIController Instance;
	public AudioSource source;

	private void Awake()
	{
		Instance = this;
	}
}
