// The start: does Unity's part with the stand-ins of stubs/. Registers the prefabs and the two
// scenes, loads "main", sends the player's heroes against the first tribe, plays the battle to its
// end panel, clicking OK on every pop, and goes back to "main".
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

	public static int Main() {
		// Set before any scene is built, so scripts reading Application.persistentDataPath see a
		// save folder under the working directory.
		Application.persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
		// Must run before the first frame: the frame that handles a pending scene looks its
		// builder up in Engine.scenes, and panels are loaded by path from Resources.
		Setup();
		// Only records the name; main is built and woken at the end of the next Engine.Frame.
		SceneManager.LoadScene("main");
		// Frame one builds main and runs every Awake, so GameManager.data is loaded; frame two
		// runs the Start methods, where MainPage fills its windows.
		Run(2);
		// Uses the save's own tribe list, so index 0 must exist in GameManager.data.enemies.
		Fight(GameManager.data.enemies[0]);
		// Each frame is 0.1 s of real time times Time.timeScale, so 20000 frames is 2000 s of game
		// time at speed 1; exit code 1 means no EndBattlePanel appeared in that span.
		if (!RunUntil(() => GameObject.FindObjectOfType<EndBattlePanel>() != null, 20000)) return 1;
		// Runs the listener EndBattlePanel.Refresh put on the button, which hands the load of main
		// to Util.LoadGap.
		GameObject.FindObjectOfType<EndBattlePanel>().backBtn.onClick.Invoke();
		// FindObjectOfType sees only active objects still in the scene, so this waits for main to
		// be rebuilt.
		if (!RunUntil(() => GameObject.FindObjectOfType<MainPage>() != null, 100)) return 1;
		// Two more frames let the rebuilt MainPage run Start, which may open result pops.
		Run(2);
		return 0;
	}

	/// <summary>Puts our heroes with troops on our grid and loads the battle against the tribe.</summary>
	public static void Fight(EnemyData enemy) {
		// Living heroes go in column 1, rows 1, 2 and on in list order; a hero with hp 0 is
		// skipped and takes no row, so hp 1000, 0, 500 gives rows 1 and 2.
		var mes = new List<DotData>();
		foreach (HeroData h in GameManager.data.heros) {
			if (h.hp > 0) mes.Add(new DotData() { X = 1, Y = mes.Count + 1, data = h });
		}
		// Static fields outlive the teardown of main, which is how the battle scene receives the
		// line-up and the tribe.
		GameManager.meBridgeData = mes;
		GameManager.enemyBridgeData = enemy;
		SceneManager.LoadScene("battle");
		// One frame builds and wakes the battle scene, so it exists when Fight returns.
		Engine.Frame();
	}

	/// <summary>Runs frames, clicking OK on each pop, until done says so or the frames run out.</summary>
	public static bool RunUntil(Func<bool> done, int frames) {
		// done is checked before each frame and once more after the last, so frames = 0 only
		// evaluates it once.
		for (int i = 0; i < frames; i++) {
			if (done()) return true;
			// Only the first active pop is answered per frame; its Close queues a Destroy that
			// takes effect at the end of the following frame, so a second pop waits its turn.
			GameObject.FindObjectOfType<PopPanel>()?.okBtn.onClick.Invoke();
			Engine.Frame();
		}
		return done();
	}

	public static void Run(int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame();
	}

	/// <summary>
	/// Builds by hand what the game loads through Resources: clips under Sound/ for
	/// AudioManager.PlayEfm, and each panel under Panel/ plus its PanelType name for
	/// UIManager.ShowPanel. Children are named after what they show, since a Text prints its
	/// object's name with each value.
	/// </summary>
	public static void Setup() {
		foreach (string clip in new[] { "gap", "gap2", "gapover", "skill" }) {
			Resources.Add("Sound/" + clip, new AudioClip() { name = clip });
		}
		var pop = Panel<PopPanel>(PanelType.PopPanel);
		pop.nameTxt = UI<Text>(pop, "name");
		pop.contentTxt = UI<Text>(pop, "content");
		pop.icon = UI<RawImage>(pop, "icon");
		pop.okBtn = UI<Button>(pop, "ok");
		// The label is a child of its button's object, not of the panel.
		pop.okTxt = UI<Text>(pop.okBtn, "okText");
		pop.cancelBtn = UI<Button>(pop, "cancel");
		pop.cancelTxt = UI<Text>(pop.cancelBtn, "cancelText");
		var hero = Panel<HeroDetailPanel>(PanelType.HeroDetailPanel);
		hero.nameTxt = UI<Text>(hero, "heroName");
		hero.hpTxt = UI<Text>(hero, "troops");
		hero.img = UI<RawImage>(hero, "icon");
		hero.soilderBtn = UI<Button>(hero, "recruit");
		var friend = Panel<FriendDetailPanel>(PanelType.friendDetail);
		friend.nameTxt = UI<Text>(friend, "tribeName");
		friend.valueTxt = UI<Text>(friend, "relationship");
		friend.img = UI<RawImage>(friend, "icon");
		var end = Panel<EndBattlePanel>(PanelType.endBattlePanel);
		end.resultTxt = UI<Text>(end, "result");
		end.contentTxt = UI<Text>(end, "summary");
		end.backBtn = UI<Button>(end, "back");
		var soilder = Panel<GetSoilderPanel>(PanelType.GetSoilderPanel);
		soilder.slider = UI<Slider>(soilder, "slider");
		soilder.sureBtn = UI<Button>(soilder, "sure");
		soilder.now = UI<Text>(soilder, "now");
		soilder.total = UI<Text>(soilder, "total");
		soilder.content = UI<Text>(soilder, "cost");
		soilder.img = UI<RawImage>(soilder, "icon");
		var waiting = Panel<WaitingPanel>(PanelType.WaitingPanel);
		waiting.nameTxt = UI<Text>(waiting, "taskName");
		waiting.contentTxt = UI<Text>(waiting, "task");
		waiting.bar = UI<Image>(waiting, "bar");
		// Gap and Gap2 sit in the same panel folder, both carrying a Gap script.
		Resources.Add(Const.panelFloder + "Gap", Engine.Asset(new GameObject("Gap")).AddComponent<Gap>().gameObject);
		Resources.Add(Const.panelFloder + "Gap2", Engine.Asset(new GameObject("Gap2")).AddComponent<Gap>().gameObject);
		// These builders run inside Engine.Frame when LoadScene has left their name pending;
		// waking is held off during the build and done on every root afterwards.
		Engine.scenes["main"] = BuildMain;
		Engine.scenes["battle"] = BuildBattle;
	}

	/// <summary>
	/// GameManager is the first root created, so in the wake pass after the build its Awake, which
	/// loads GameManager.data when still null, runs before those of later roots.
	/// </summary>
	static void BuildMain() {
		new GameObject("GameManager").AddComponent<GameManager>();
		Audio();
		var page = new GameObject("MainPage").AddComponent<MainPage>();
		// The window is a child of the page object, so it is active only while the page is.
		var heroWindow = page.heroWindow = UI<HeroWindow>(page, "heroWindow");
		heroWindow.container = UI<Transform>(heroWindow, "heros").gameObject;
		heroWindow.tgl = UI<Toggle>(heroWindow, "heroToggle");
		heroWindow.anim = Tween(heroWindow);
		// Item prefabs are assets, and each child parented to them leaves the scene at once, so
		// nothing in them wakes or updates until the window instantiates copies.
		var heroItem = Prefab<HeroWindowsItem>("heroItem");
		heroItem.redDotGo = UI<Image>(heroItem, "redDot").gameObject;
		heroItem.btn = heroItem.gameObject.AddComponent<Button>();
		heroItem.img = UI<RawImage>(heroItem, "icon");
		heroItem.num = UI<Text>(heroItem, "heroTroops");
		heroWindow.prefab = heroItem.gameObject;
		var friendWindow = page.friendWindow = UI<FriendWindow>(page, "friendWindow");
		friendWindow.container = UI<Transform>(friendWindow, "tribes").gameObject;
		friendWindow.tgl = UI<Toggle>(friendWindow, "friendToggle");
		friendWindow.anim = Tween(friendWindow);
		var friendItem = Prefab<FriendWindowItem>("tribeItem");
		friendItem.btn = friendItem.gameObject.AddComponent<Button>();
		friendItem.img = UI<RawImage>(friendItem, "icon");
		friendItem.numMask = UI<Image>(friendItem, "mask");
		friendItem.num = UI<Text>(friendItem, "tribeRelationship");
		friendItem.c1 = Color.red;
		friendItem.c2 = new Color(1, 0.5f, 0);
		friendItem.c3 = new Color(1, 1, 0);
		friendItem.c4 = Color.green;
		friendItem.c5 = Color.blue;
		friendWindow.prefab = friendItem.gameObject;
		new GameObject("cloud").AddComponent<CloudMove>();
		var bg = new GameObject("background");
		bg.AddComponent<Image>();
		bg.AddComponent<RandomColor>().colors = new[] { Color.red, Color.green, Color.blue };
	}

	/// <summary>
	/// AudioManager, GameMsgWindow and BattleManager are created in that order, which is the order
	/// their Awake methods run after the build.
	/// </summary>
	static void BuildBattle() {
		Audio();
		var msg = new GameObject("GameMsgWindow").AddComponent<GameMsgWindow>();
		msg.item = UI<Text>(msg, "msg").gameObject;
		msg.itemContainer = UI<Transform>(msg, "msgs").gameObject;
		var bm = new GameObject("BattleManager").AddComponent<BattleManager>();
		// Both controls are TouchMove, a Button subclass, so they carry an onClick event.
		bm.exitBtn = UI<TouchMove>(bm, "exit");
		bm.speedBtn = UI<TouchMove>(bm, "speed");
		bm.meHeroGo = Hero("meHero");
		bm.EnemyHeroGo = Hero("enemyHero");
		bm.meSkillGo = SkillItem("meSkill");
		bm.meSkillContainer = UI<Transform>(bm, "meSkills").gameObject;
		bm.eSkillGo = SkillItem("eSkill");
		bm.eSkillContainer = UI<Transform>(bm, "eSkills").gameObject;
		bm.meBar = UI<Image>(bm, "meBar");
		bm.eBar = UI<Image>(bm, "eBar");
		bm.meHpTxt = UI<Text>(bm, "meHp");
		bm.eHpTxt = UI<Text>(bm, "eHp");
		bm.roundTxt = UI<Text>(bm, "round");
		bm.timeSpeedTxt = UI<Text>(bm, "timeSpeed");
		var skillAnim = Prefab<SkillAnim>("skillPop");
		skillAnim.skillName = UI<Text>(skillAnim, "skillPopName");
		skillAnim.heroIcon = UI<RawImage>(skillAnim, "heroIcon");
		skillAnim.skillIcon = UI<RawImage>(skillAnim, "skillIcon");
		bm.skillUIItem = skillAnim.gameObject;
		bm.skillContainer = UI<Transform>(bm, "skillPops").gameObject;
		// Our grid stands at negative x and the enemy's at positive x.
		bm.dotsMe = Grid(bm, "meDot", -1);
		bm.dotEnemy = Grid(bm, "eDot", 1);
	}

	static void Audio() {
		var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
		audio.efmSource = audio.gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// The damage popup is a separate asset, not a child; Instantiate finds no copy of it in its
	/// map and keeps the reference, so every hero copy shares the one popup prefab that
	/// HeroSpirite.ShowNum instantiates.
	/// </summary>
	static GameObject Hero(string name) {
		var hero = Prefab<HeroSpirite>(name);
		hero.gameObject.AddComponent<HeroHealth>();
		hero.gameObject.AddComponent<HeroAnim>();
		hero.gameObject.AddComponent<Animator>();
		var damage = Prefab<DamageUI>("damage");
		damage.txt = damage.gameObject.AddComponent<Text>();
		hero.damageGo = damage.gameObject;
		return hero.gameObject;
	}

	static GameObject SkillItem(string name) {
		var item = Prefab<SkillItem>(name);
		// The label child is named after the item plus "Name", e.g. meSkillName.
		item.skillName = UI<Text>(item, name + "Name");
		item.heroIcon = UI<RawImage>(item, "heroIcon");
		return item.gameObject;
	}

	//4 x 4 grid, X and Y from 1 to 4
	static List<GameObject> Grid(Component parent, string name, int side) {
		var dots = new List<GameObject>();
		for (int x = 1; x < 5; x++) {
			for (int y = 1; y < 5; y++) {
				var dot = UI<Dot>(parent, name + x + y);
				dot.X = x;
				dot.Y = y;
				// side mirrors x: our dot X 2, Y 3 stands at (−2, 3, 0), the enemy's at (2, 3, 0).
				dot.transform.position = new Vector3(side * x, y, 0);
				dots.Add(dot.gameObject);
			}
		}
		return dots;
	}

	/// <summary>
	/// The window's tween heads for position (3, 0, 0) over 0.5 s of game time.
	/// </summary>
	static DOTweenAnimation Tween(Component window) {
		var anim = window.gameObject.AddComponent<DOTweenAnimation>();
		anim.endValue = new Vector3(3, 0, 0);
		anim.duration = 0.5f;
		return anim;
	}

	/// <summary>
	/// Concatenating the enum gives its name, e.g. Panel/PopPanel, the same key UIManager.ShowPanel
	/// builds.
	/// </summary>
	static T Panel<T>(PanelType type) where T : Component, new() {
		T panel = Prefab<T>(type.ToString());
		Resources.Add(Const.panelFloder + type, panel.gameObject);
		return panel;
	}

	static T Prefab<T>(string name) where T : Component, new() {
		// Engine.Asset takes the new object out of the scene, so this component gets no Awake or
		// Update; only copies made by Instantiate run.
		return Engine.Asset(new GameObject(name)).AddComponent<T>();
	}

	/// <summary>A child object of parent holding a T.</summary>
	static T UI<T>(Component parent, string name) where T : Component, new() {
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		// Every GameObject already has a Transform, so for T = Transform the existing one is
		// returned instead of adding a second.
		return typeof(T) == typeof(Transform) ? go.transform as T : go.AddComponent<T>();
	}
}
