/*
 * Keeps ammo and grenade counts and shows or hides the aim object.
 */
using UnityEngine;

public class weaponselector : MonoBehaviour
{
	public int currentammo;
	public int grenade;
	public float lastGrenade;
	public GameObject aim;

	public void InitCurrentWeaponAmmo(int ammo){
		currentammo=ammo;
	}
	public void showAIM(bool show){
		aim.SetActive(show);
	}
}
