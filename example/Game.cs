/*
 * Main builds the scene once, hands each input line to Run until input ends, and only then writes
 * PlayerPrefs to disk. Build makes all objects through Go and wires the game's scripts by setting
 * their fields to the children, cameras, clips and sounds it creates. Run maps commands onto the
 * engine: waits become fixed frames, clicks and messages reach active objects by name, held
 * buttons and keys feed Input, and show prints every object and pref.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The host's part: builds the scene as the editor would and runs commands from standard input.
public static class Game
{
	const float Step = 1 / 60f;

	static void Main()
	{
		Build();
		for (string line; (line = Console.ReadLine()) != null;) Run(line);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// An object made inactive is skipped, with its children, by frames and by GameObject.Find
	/// until something activates it.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// The new clip also becomes the default clip, so the last Clip call on an Animation decides
	/// what its plain Play runs; on the shovel that is swing2.
	/// </summary>
	static AnimationClip Clip(Animation a, string name, float length)
	{
		a.clip = new AnimationClip { name = name, length = length };
		a.AddClip(a.clip, name);
		return a.clip;
	}

	public static void Build()
	{
		Go("Splash").AddComponent<LoadLevel>();
		var ui = Go("MainUI");
		ui.AddComponent<MainUIController>().source = ui.AddComponent<AudioSource>();

		var menu = Go("Menu");
		var buttons = menu.AddComponent<MainMenuButton>();
		// Every public MainMenuButton field whose name starts with popup gets an inactive child of
		// Menu with the field's name, so each popup can be found by that name once shown.
		foreach (var f in typeof(MainMenuButton).GetFields()) if (f.Name.StartsWith("popup")) f.SetValue(buttons, Go(f.Name, menu.transform, false));

		var sign = Go("SignIn");
		sign.AddComponent<SignInManager>();
		var panel = Go("Panel", sign.transform).transform;
		foreach (var b in new[] { "GetBtn", "GetBtn_1", "CloseBtn" }) Go(b, panel).AddComponent<Button>();
		var days = Go("DayItem", panel).transform;
		for (int i = 1; i <= 7; i++)
		{
			var day = Go("Day" + i, days).transform;
			Go("GrayBG", day, false);
			Go("GetBG", day, false);
			var cash = Go("CashText", day).transform;
			// Days 1 to 6 get a child named after their cash, 100 to 600; day 7 gets none.
			if (i < 7) Go((i * 100).ToString(), cash);
		}

		var player = Go("Player").transform;
		player.gameObject.AddComponent<playercontroller>();
		var inventory = player.gameObject.AddComponent<weaponselector>();
		inventory.aim = Go("Aim", player);
		inventory.grenade = 2;
		var main = Go("MainCamera", player);
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		var weapon = Go("Shovel", player);
		var s = weapon.AddComponent<shovel>();
		s.player = player;
		s.weaponcamera = Go("WeaponCamera", player).AddComponent<Camera>();
		s.rayfirer = Go("RayFirer", player).transform;
		s.rayfirer.gameObject.AddComponent<raycastfire>();
		foreach (var n in new[] { "GrenadeThrower", "MeleeWeapon" }) Clip(Go(n, player, false).AddComponent<Animation>(), n, 1);
		// Transform.Find matches direct children by name, so the inactive objects made just above
		// are still found.
		s.grenadethrower = player.Find("GrenadeThrower");
		s.meleeweapon = player.Find("MeleeWeapon");
		var anim = weapon.AddComponent<Animation>();
		s.readyAnim = Clip(anim, "ready", 0.5f);
		s.hideAnim = Clip(anim, "hide", 0.5f);
		s.fireAnims = new[] { Clip(anim, "swing", 0.6f), Clip(anim, "swing2", 0.6f) };
		s.myAudioSource = weapon.AddComponent<AudioSource>();
		s.fireAudioSource = weapon.AddComponent<AudioSource>();
		s.readySound = new AudioClip { name = "ready" };
		s.fireSounds = new[] { new AudioClip { name = "swing" } };
		s.normalposition = weapon.transform.localPosition = new Vector3(0.3f, -0.3f, 0.5f);
		s.runposition = new Vector3(0.1f, -0.4f, 0.4f);
		s.retractPos = new Vector3(0.3f, -1, 0.3f);

		var target = Go("Target");
		target.transform.localPosition = new Vector3(0, 0, 1.5f);
		target.AddComponent<SphereCollider>();
		target.AddComponent<Rigidbody>();
	}

	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

	public static void Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length > 0 ? w[0] : "")
		{
			case "wait":
				// Seconds round to whole frames of Step: wait 0.25 runs 15 frames, and anything
				// under half a step runs none.
				for (int n = (int)MathF.Round(float.Parse(w[1]) / Step); n > 0; n--) Engine.Frame(Step);
				break;
			case "click":
				var button = GameObject.Find(w[1]).GetComponent<Button>();
				// A listener that throws is logged by Engine.Try instead of ending the input loop.
				if (button.interactable) Engine.Try(button.onClick.Invoke);
				break;
			case "send":
				GameObject.Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
				break;
			case "hold":
				Input.held.Add(w[1]);
				break;
			case "release":
				Input.held.Remove(w[1]);
				break;
			case "key":
				// down is cleared at the end of every frame, so the key reads as pressed for this
				// one frame only.
				Input.down.Add(Enum.Parse<KeyCode>(w[1]));
				Engine.Frame(Step);
				break;
			case "show":
				foreach (var g in Engine.objects)
				{
					var text = $"{Path(g.transform)} active={g.activeInHierarchy} at {g.transform.localPosition}";
					if (g.GetComponent<Button>() is Button b) text += " interactable=" + b.interactable;
					if (g.GetComponent<Camera>() is Camera c) text += " fov=" + c.fieldOfView;
					if (g.GetComponent<Rigidbody>() is Rigidbody r) text += " velocity=" + r.velocity;
					Console.WriteLine(text);
				}
				foreach (var p in PlayerPrefs.all) Console.WriteLine($"{p.Key} = {p.Value}");
				break;
		}
	}
}
