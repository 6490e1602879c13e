/*
 * Menu button handlers that show popups by activating the GameObject assigned to each field below.
 */
using UnityEngine;

public class MainMenuButton: MonoBehaviour
{
	/// <summary>
	/// Each popup field must be assigned, or its click handler throws.
	/// </summary>
	public GameObject popupMoreGame;
	public GameObject popupPrivcyPolicy;
	public GameObject popupFacebook;
	public GameObject popupFreeCash;
	public GameObject popupExit;

	public void OnClickExit()
	{
		popupExit.SetActive (true);
	}

	public void OnClickRateus()
	{
	}

	public void OnClickMoreGames()
	{
		popupMoreGame.SetActive(true);
	}

	public void OnClickPrivcyPolicy()
	{
		popupPrivcyPolicy.SetActive(true);
	}

	public void OnclickFacebook()
	{
		popupFacebook.SetActive(true);
	}

	public void OnClickbtnFreeCash()
	{
		popupFreeCash.SetActive(true);
	}
	public void OnClickBuyInApp(string IAsku)
	{
	}
}
