/*
 * Each frame, running mirrors whether the Run button is held.
 */
using UnityEngine;

public class playercontroller : MonoBehaviour
{
	public bool running;

	void Update(){
		running=Input.GetButton("Run");
	}
}
