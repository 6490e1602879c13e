using UnityEngine;

/// <summary>
/// The game's saved values, kept in the PlayerPrefs keys TotalCash and GunStatus followed by the gun's number.
/// </summary>
public static class PrefsManager
{
	public const int unLocked = 1;

	//增加总金币
	public static void setTotalCash(int cash)
	{
		PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + cash);
	}

	public static void setGunStatus(int gun, int status)
	{
		PlayerPrefs.SetInt("GunStatus" + gun, status);
	}
}
