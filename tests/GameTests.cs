/*
 * Each test resets the engine with Open, drives the rebuilt scene with the host's text commands
 * and then checks objects, PlayerPrefs and recorded calls. The tests share static engine state, so
 * the assembly attribute runs them one at a time. Reset gives PlayerPrefs an empty dictionary, so
 * no saved file reaches a test, and every test runs frames before checking, since Awake and Start
 * happen only inside a frame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	static void Open()
	{
		Engine.Reset();
		Game.Build();
	}

	static void Play(params string[] commands)
	{
		foreach (var c in commands) Game.Run(c);
	}

	static GameObject Obj(string name) => Engine.objects.Find(g => g.name == name);
	static bool Shown(string day, string part) => Obj(day).transform.Find(part).gameObject.activeInHierarchy;
	static int Cash => PlayerPrefs.GetInt("TotalCash");
	static shovel Shovel => Obj("Shovel").GetComponent<shovel>();
	static float Push => Obj("Target").GetComponent<Rigidbody>().velocity.z;

	/// <summary>
	/// Seeds the last sign-in time daysAgo days back and the streak count, under the keys the
	/// first-sign-in test sees written.
	/// </summary>
	static void SignedBefore(int daysAgo, int signed)
	{
		PlayerPrefs.SetString("signData", DateTime.Now.AddDays(-daysAgo).ToString());
		PlayerPrefs.SetInt("signNum", signed);
	}

	[Fact]
	public void SplashLoadsSceneTwoAfterItsDelayEvenFromTimeScaleZero()
	{
		Open();
		Time.timeScale = 0;
		// wait 2.9 runs 174 frames and wait 0.2 twelve more, so scene 2 must load between 2.9 and
		// 3.1 seconds of frames.
		Play("wait 2.9");
		Assert.Equal(-1, SceneManager.last);
		Play("wait 0.2");
		Assert.Equal(2, SceneManager.last);
	}

	[Fact]
	public void EachMenuHandlerShowsItsOwnPopup()
	{
		Open();
		Play("wait 0.1");
		var handlers = new[] { ("OnClickExit", "popupExit"), ("OnClickMoreGames", "popupMoreGame"), ("OnClickPrivcyPolicy", "popupPrivcyPolicy"), ("OnclickFacebook", "popupFacebook"), ("OnClickbtnFreeCash", "popupFreeCash") };
		for (int i = 0; i < handlers.Length; i++)
		{
			Play("send Menu " + handlers[i].Item1);
			Assert.NotNull(GameObject.Find(handlers[i].Item2));
			Assert.Equal(i + 1, Engine.objects.Count(g => g.name.StartsWith("popup") && g.activeInHierarchy));
		}
	}

	[Fact]
	public void FirstSignInClaimsDayOneOnce()
	{
		Open();
		Play("wait 0.1");
		Assert.True(Shown("Day1", "GetBG"));
		Play("click GetBtn");
		Assert.Equal(100, Cash);
		Assert.Equal(1, PlayerPrefs.GetInt("signNum"));
		Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString("signData")).Date);
		Assert.True(Shown("Day1", "GrayBG"));
		Play("click GetBtn");
		Assert.Equal(100, Cash);
	}

	[Fact]
	public void VideoClaimDoublesTheDaysCash()
	{
		Open();
		Play("wait 0.1", "click GetBtn_1");
		Assert.Equal("ShowVideoAD 1314", AndroidJavaObject.last);
		Assert.Equal(0, Cash);
		// The ad call alone pays nothing; the Pulldown message pays twice day one's 100.
		Play("send SignIn Pulldown");
		Assert.Equal(200, Cash);
	}

	/// <summary>
	/// Yesterday with 2 signed makes day 3 current; a two-day gap or a finished week restarts at
	/// day 1; signing today hides the panel and marks no day.
	/// </summary>
	[Theory]
	[InlineData(1, 2, 3)]
	[InlineData(2, 2, 1)]
	[InlineData(1, 7, 1)]
	[InlineData(0, 2, 0)]
	public void StreakGoesOnFromYesterdayAndStartsOverAfterAGapOrAWeek(int daysAgo, int signed, int day)
	{
		Open();
		SignedBefore(daysAgo, signed);
		Play("wait 0.1");
		Assert.Equal(day > 0, Obj("Panel").activeInHierarchy);
		for (int i = 1; i <= 7; i++) Assert.Equal(i < day, Shown("Day" + i, "GrayBG"));
		for (int i = 1; i <= 7; i++) Assert.Equal(i == day, Shown("Day" + i, "GetBG"));
	}

	[Fact]
	public void DaySevenShownAgainStillUnlocksGunTwoInsteadOfCash()
	{
		Open();
		SignedBefore(1, 6);
		PlayerPrefs.SetInt("once", 1);
		Play("wait 0.1", "click GetBtn");
		Assert.Equal(PrefsManager.unLocked, PlayerPrefs.GetInt("GunStatus2"));
		Assert.Equal(0, Cash);
		Assert.True(Shown("Day7", "GrayBG"));
	}

	[Fact]
	public void PanelAdsRewardsCloseAndWipe()
	{
		Open();
		Play("wait 0.1", "send SignIn WatchVideo");
		Assert.True(MainUIController.Instance.source.isPlaying);
		Assert.Equal("ShowVideoAD 520", AndroidJavaObject.last);
		// GetReward pays 500 and Reward 999 more, for 1499; Q then wipes every pref.
		Play("send SignIn GetReward");
		Assert.Equal(500, Cash);
		Play("send SignIn Reward");
		Assert.Equal(1499, Cash);
		Play("send SignIn Sign_btn");
		Assert.Equal("ShowInter", AndroidJavaObject.last);
		Play("click CloseBtn");
		Assert.False(Obj("Panel").activeInHierarchy);
		Play("key Q");
		Assert.Empty(PlayerPrefs.all);
	}

	[Fact]
	public void ShovelReadiesAtStart()
	{
		Open();
		Play("wait 0.02");
		var firer = Shovel.rayfirer.GetComponent<raycastfire>();
		Assert.True(Shovel.GetComponent<Animation>().isPlaying);
		Assert.True(Shovel.myAudioSource.isPlaying);
		Assert.Equal(Shovel.readySound, Shovel.myAudioSource.clip);
		Assert.Equal((50f, 2f, 500f, 0.02f, 1), (firer.damage, firer.range, firer.force, firer.inaccuracy, firer.projectilecount));
		Assert.Equal(0, Obj("Player").GetComponent<weaponselector>().currentammo);
		Assert.Null(GameObject.Find("Aim"));
	}

	/// <summary>
	/// The target sphere's radius of 0.5 puts its near side at distance minus 0.5 on the firer's
	/// forward ray: 1.0 is within the range of 2 checked above, 2.5 is not. A hit adds 500 over
	/// mass 1 to velocity, and aim jitter of up to 0.02 on x and y still leaves about 499.8 on z,
	/// hence the bound of 499.
	/// </summary>
	[Theory]
	[InlineData(1.5f, true)]
	[InlineData(3f, false)]
	public void SwingPushesATargetInRangeAfterThreeTenths(float distance, bool pushed)
	{
		Open();
		Obj("Target").transform.localPosition = new Vector3(0, 0, distance);
		// wait 0.25 is 15 frames after Fire1 and wait 0.1 six more, so the blow must land between
		// 0.25 and 0.35 seconds.
		Play("wait 1", "hold Fire1", "wait 0.25");
		Assert.Equal(0, Push);
		Play("wait 0.1");
		Assert.Equal(pushed, Push > 499);
	}

	[Fact]
	public void RunHoldsTheShovelInItsRunPose()
	{
		Open();
		Play("hold Run", "wait 1");
		Assert.Equal(Shovel.runposition, Shovel.transform.localPosition);
		// Quaternion x is the sine of half the angle, so 0.17 to 0.18 means about a 20 degree tilt
		// around the x axis.
		Assert.InRange(Shovel.transform.localRotation.x, 0.17f, 0.18f);
		Play("release Run", "wait 1");
		Assert.Equal(Shovel.normalposition, Shovel.transform.localPosition);
	}

	[Fact]
	public void MeleeWeaponShowsForItsClipAndBlocksSwings()
	{
		Open();
		Play("wait 1", "hold Melee", "wait 0.1", "release Melee", "hold Fire1", "wait 0.5");
		Assert.NotNull(GameObject.Find("MeleeWeapon"));
		Assert.Equal(0, Push);
		// The weapon is expected through 0.6 seconds and gone after 1.1, bracketing the one-second
		// clip Game.Build gives it.
		Play("release Fire1", "wait 0.5");
		Assert.Null(GameObject.Find("MeleeWeapon"));
	}

	[Fact]
	public void GrenadeThrowNeedsAGrenadeInStock()
	{
		Open();
		Play("wait 1");
		var inventory = Obj("Player").GetComponent<weaponselector>();
		inventory.grenade = 0;
		Play("hold ThrowGrenade", "wait 0.1");
		Assert.Null(GameObject.Find("GrenadeThrower"));
		inventory.grenade = 2;
		Play("wait 0.1", "release ThrowGrenade");
		Assert.NotNull(GameObject.Find("GrenadeThrower"));
		Play("wait 1");
		Assert.Null(GameObject.Find("GrenadeThrower"));
	}
}
