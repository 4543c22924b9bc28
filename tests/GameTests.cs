/*
 * Drives the game headlessly through its scenes and checks battles, panels, recruiting, saving and
 * helper utilities against fixed expected values. The constructor gives every test a new temporary
 * persistent data path and clears the previous test's scene and the static GameManager bridge
 * fields. It also pins Time.timeScale to 1, seeds UnityEngine.Random with 1, loads the main scene
 * and runs two frames. Tests share static game state, so the assembly attribute turns off xunit
 * parallel runs. Battle helpers write heroes into both the save data and the bridge fields before
 * loading the battle scene, then read results back through BattleManager.Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//每个测试从新游戏的主场景开始，存档放在自己的临时目录
public class GameTests : IDisposable {

	public GameTests() {
		// Each test gets its own newly created directory, so a save written by one test cannot
		// make CheckSave true in another.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Program.Setup();
		//先结束上一个测试的场景
		Engine.scenes["none"] = () => { };
		SceneManager.LoadScene("none");
		// Unity applies LoadScene on the next frame, so this frame must run before the static
		// fields below are reset.
		Engine.Frame();
		// With data cleared, the main scene starts from new-game data, which NewGameSaveAndLoad
		// relies on.
		GameManager.data = null;
		GameManager.BattleOverBridgeData = null;
		GameManager.BattleOverBridgeDataskill = null;
		Time.timeScale = 1;
		// A fixed seed keeps random results, such as the relationship ranges asserted below,
		// repeatable between runs.
		UnityEngine.Random.InitState(1);
		SceneManager.LoadScene("main");
		Program.Run(2);
	}

	public void Dispose() {
		// Only the save file is removed; the temporary directory itself is left in place.
		File.Delete(Application.persistentDataPath + "\\papertribe");
	}

	static T Find<T>() where T : class {
		return GameObject.FindObjectOfType<T>();
	}

	static DotData Dot(int x, int y, int hp = 100) {
		// Id and name join x and y as text, so Dot(2, 3) gets id "h23"; hp and maxHp start equal
		// and attack is 1.
		return new DotData() { X = x, Y = y, data = new HeroData() { id = "h" + x + y, Name = "兵" + x + y, hp = hp, maxHp = hp, attack = 1 } };
	}

	static EnemyData Enemy(params DotData[] heros) {
		// Every enemy built here shares the id "test", whatever heroes it holds.
		return new EnemyData() { id = "test", Name = "测试部落", heros = heros.ToList() };
	}

	//我方英雄同时放进存档
	static BattleManager Battle(List<DotData> mes, EnemyData e) {
		// The save holds the same HeroData objects as the bridge list, so exp and hp changed in
		// battle can be read straight from GameManager.data.heros.
		GameManager.data.heros = mes.Select(d => d.data).ToList();
		GameManager.meBridgeData = mes;
		GameManager.enemyBridgeData = e;
		SceneManager.LoadScene("battle");
		Engine.Frame();
		return BattleManager.Instance;
	}

	static int Hp(HeroSpirite h) {
		return h.GetComponent<HeroHealth>().currentHp;
	}

	static void KillAll(BattleManager bm, bool enemies, int smart = 100000) {
		// The flag goes in as DoSkill's isMe argument, so true wipes the enemy side and false
		// wipes the player's, as SkillTargets shows for eAll; the large smart default is meant to
		// be lethal.
		bm.DoSkill(new SkillData() { type = SkillType.eAll }, enemies, new HeroData() { smart = smart });
	}

	static string PopContent() {
		// Returns null when no PopPanel is open.
		return Find<PopPanel>()?.contentTxt.text;
	}

	[Fact]
	public void WinBattle() {
		Program.Fight(GameManager.data.enemies[0]);
		// The battle is left to run by itself for up to 5000 frames.
		Assert.True(Program.RunUntil(() => Find<EndBattlePanel>() != null, 5000));
		BattleManager bm = BattleManager.Instance;
		Assert.Equal("0/600", bm.eHpTxt.text);
		Assert.StartsWith("第", bm.roundTxt.text);
		Assert.Contains(GameMsgWindow.Instance.msgs, m => m.isSkill && m.d.Contains("释放技能"));
		Assert.Contains(GameMsgWindow.Instance.msgs, m => !m.isSkill && m.d.Contains("伤害"));
		// Exactly one skill icon is expected on the player's side after the fight.
		Assert.Single(bm.meSkillContainer.transform.children);
		Assert.Equal("胜利", Find<EndBattlePanel>().resultTxt.text);
		Assert.Equal(100, GameManager.data.enemies[0].relationshipValue);
		Assert.Equal(6, GameManager.data.heros[0].exp);
		// The hero hp kept in the save must equal the battle sprite's remaining hp.
		Assert.Equal(Hp(bm.meInstance[0]), GameManager.data.heros[0].hp);
		Assert.True(Util.CheckSave());
		Find<EndBattlePanel>().backBtn.onClick.Invoke();
		Assert.True(Program.RunUntil(() => Find<MainPage>() != null, 30));
	}

	[Fact]
	public void LoseBattle() {
		// Lowering hp to 30 makes the same fight that WinBattle wins end in defeat.
		GameManager.data.heros[0].hp = 30;
		Program.Fight(GameManager.data.enemies[0]);
		Assert.True(Program.RunUntil(() => Find<EndBattlePanel>() != null, 5000));
		Assert.Equal("失败", Find<EndBattlePanel>().resultTxt.text);
		Assert.Equal(0, GameManager.data.heros[0].hp);
		// Losing lowers the relationship from its starting 60 into 31..45.
		Assert.InRange(GameManager.data.enemies[0].relationshipValue, 31, 45);
		Assert.Equal(0, Util.Load("").heros[0].hp);
	}

	[Fact]
	public void BeatBoss() {
		// Attack 5000 makes the boss fight end in a win.
		GameManager.data.heros[0].attack = 5000;
		GameManager.data.boss.Add(GameManager.GetBoss(1));
		Program.Fight(GameManager.data.boss[0]);
		Assert.True(Program.RunUntil(() => Find<EndBattlePanel>() != null, 5000));
		// Beating the level 1 boss leaves levels 1, 2 and 3 in the list.
		Assert.Equal(new[] { 1, 2, 3 }, GameManager.data.boss.Select(b => b.lv));
		Find<EndBattlePanel>().backBtn.onClick.Invoke();
		Program.Run(15);
		Assert.Equal("获得技能【烈焰焚天】", PopContent());
		Assert.Equal("huoyan", GameManager.data.skills.Single().id);
	}

	[Fact]
	public void Retreat() {
		Program.Fight(GameManager.data.enemies[0]);
		// Waits for at least two battle messages, so the fight is under way before retreating.
		Program.RunUntil(() => GameMsgWindow.Instance.msgs.Count > 1, 10);
		BattleManager bm = BattleManager.Instance;
		bm.exitBtn.onClick.Invoke();
		// Opening the exit prompt pauses the game, and cancelling resumes it.
		Assert.Equal(0, Time.timeScale);
		Find<PopPanel>().cancelBtn.onClick.Invoke();
		Assert.Equal(1, Time.timeScale);
		Engine.Frame();
		bm.exitBtn.onClick.Invoke();
		// Confirming the retreat saves and costs the same relationship range as a loss.
		Find<PopPanel>().okBtn.onClick.Invoke();
		Engine.Frame();
		Assert.True(Util.CheckSave());
		Assert.InRange(GameManager.data.enemies[0].relationshipValue, 31, 45);
		// Dismisses the second popup, then the main page shows a relationship-drop message.
		Find<PopPanel>().okBtn.onClick.Invoke();
		Program.Run(15);
		Assert.NotNull(Find<MainPage>());
		Assert.Contains("关系下降", PopContent());
	}

	[Fact]
	public void BattleSpeed() {
		Program.Fight(GameManager.data.enemies[0]);
		// Z sets speed 5 and W resets it to 1.
		Engine.Press(KeyCode.Z);
		Engine.Frame();
		Assert.Equal(5, Time.timeScale);
		Engine.Press(KeyCode.W);
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		BattleManager bm = BattleManager.Instance;
		bm.speedBtn.onClick.Invoke();
		Assert.Equal("x2", bm.timeSpeedTxt.text);
		Assert.Equal(2, Time.timeScale);
		// From x2, two more presses return to x1, so the button cycles through three settings.
		bm.speedBtn.onClick.Invoke();
		bm.speedBtn.onClick.Invoke();
		Assert.Equal("x1", bm.timeSpeedTxt.text);
	}

	//2,2 格释放，两边都是 4 x 4 满格
	[Fact]
	public void SkillTargets() {
		var mes = new List<DotData>();
		var es = new List<DotData>();
		// Both sides get the same sixteen cells, 11 through 44, in x-then-y order.
		for (int x = 1; x < 5; x++) {
			for (int y = 1; y < 5; y++) {
				mes.Add(Dot(x, y));
				es.Add(Dot(x, y));
			}
		}
		BattleManager bm = Battle(mes, Enemy(es.ToArray()));
		var heros = bm.meInstance.Concat(bm.eInstance).ToList();
		string Cast(SkillType type, bool isMe) {
			// Hp is snapshotted per hero so the result lists only heroes whose hp changed, in
			// my-side-then-enemy order, tagged m or e, the cell, and + or -.
			int[] before = heros.Select(Hp).ToArray();
			bm.DoSkill(new SkillData() { type = type, thisX = 2, thisY = 2 }, isMe, new HeroData() { smart = 10 });
			return string.Join(" ", heros.Select((h, i) => (h, d: Hp(h) - before[i])).Where(p => p.d != 0)
				.Select(p => (bm.meInstance.Contains(p.h) ? "m" : "e") + p.h.data.X + p.h.data.Y + (p.d > 0 ? "+" : "-")));
		}
		string Cells(string side, string cells, string sign) {
			return string.Join(" ", cells.Split(' ').Select(c => side + c + sign));
		}
		// Cells the round skill types are expected to reach when cast at 2,2.
		string round = "11 13 21 22 23 31 33";
		string all = string.Join(" ", mes.Select(d => "" + d.X + d.Y));
		Assert.Equal("m22+", Cast(SkillType.meSingle, true));
		Assert.Equal("e22-", Cast(SkillType.enemySingle, true));
		Assert.Equal(Cells("m", all, "+"), Cast(SkillType.meAll, true));
		Assert.Equal(Cells("e", all, "-"), Cast(SkillType.eAll, true));
		Assert.Equal(Cells("m", round, "+"), Cast(SkillType.meRound, true));
		Assert.Equal(Cells("e", round, "-"), Cast(SkillType.eRound, true));
		// With isMe false, every skill type hits the opposite side from the true cases.
		Assert.Equal("e22+", Cast(SkillType.meSingle, false));
		Assert.Equal("m22-", Cast(SkillType.enemySingle, false));
		Assert.Equal(Cells("e", all, "+"), Cast(SkillType.meAll, false));
		Assert.Equal(Cells("m", all, "-"), Cast(SkillType.eAll, false));
		Assert.Equal(Cells("e", round, "+"), Cast(SkillType.meRound, false));
		Assert.Equal(Cells("m", round, "-"), Cast(SkillType.eRound, false));
		//死亡的英雄不受影响
		bm.eInstance[5].isDead = true;
		Assert.Equal(Cells("e", "11 13 21 23 31 33", "-"), Cast(SkillType.eRound, true));
		Assert.DoesNotContain("e22", Cast(SkillType.eAll, true));
		Assert.DoesNotContain("e22", Cast(SkillType.meAll, false));
	}

	[Fact]
	public void HeroWindow() {
		HeroWindow w = MainPage.Instance.heroWindow;
		// The new game's single hero shows 1000 troops.
		Assert.Equal("1000人", w.container.transform.children.Single().GetComponent<HeroWindowsItem>().num.text);
		w.container.transform.children[0].GetComponent<Button>().onClick.Invoke();
		Engine.Frame();
		Assert.Equal("1000/1000", HeroDetailPanel.Instance.hpTxt.text);
		w.tgl.isOn = true;
		Program.Run(10);
		// After ten frames with the toggle on the window sits at x = 3; switching off returns it
		// to 0 without running a frame.
		Assert.Equal(3, w.transform.position.x);
		w.tgl.isOn = false;
		Assert.Equal(0, w.transform.position.x);
	}

	[Fact]
	public void TribeWindow() {
		FriendWindow w = MainPage.Instance.friendWindow;
		FriendWindowItem item = w.container.transform.children.Single().GetComponent<FriendWindowItem>();
		Assert.Equal("60", item.num.text);
		item.btn.onClick.Invoke();
		Assert.Equal("石人部落", Find<FriendDetailPanel>().nameTxt.text);
		// Each band is checked at both edges: 20 is c1 and 21 is c2, up to 90 as c4 and 91 as c5,
		// so every band includes its upper bound.
		var bands = new[] { (20, item.c1), (21, item.c2), (40, item.c2), (41, item.c3), (60, item.c3), (61, item.c4), (90, item.c4), (91, item.c5) };
		foreach (var (value, color) in bands) {
			item.Init(new EnemyData() { relationshipValue = value });
			Assert.Equal(color, item.numMask.color);
		}
		w.tgl.isOn = true;
		Program.Run(10);
		Assert.Equal(3, w.transform.position.x);
	}

	GetSoilderPanel OpenRecruit(int hp) {
		GameManager.data.heros[0].hp = hp;
		// Refresh and a frame rebuild the hero list so the clicked item reflects the new hp.
		MainPage.Instance.heroWindow.Refresh();
		Engine.Frame();
		MainPage.Instance.heroWindow.container.transform.children[0].GetComponent<Button>().onClick.Invoke();
		HeroDetailPanel.Instance.soilderBtn.onClick.Invoke();
		return Find<GetSoilderPanel>();
	}

	[Fact]
	public void Recruit() {
		AttributeData a = GameManager.data.attribute;
		a.population = 5000;
		GetSoilderPanel panel = OpenRecruit(500);
		// The slider asks for 2000, but with hp 500 of 1000 only 500 are recruited.
		panel.slider.value = 2000;
		Assert.Equal("本次征兵:500\n消耗500肉、500金币、5000粮食", panel.content.text);
		int meat = a.meat, food = a.food, fruit = a.fruit;
		panel.sureBtn.onClick.Invoke();
		Assert.Equal(1000, GameManager.data.heros[0].hp);
		// 500 recruits cost 500 population, 500 meat, 5000 food, and 500 from fruit, which the
		// message calls gold.
		Assert.Equal(new[] { 4500, meat - 500, food - 5000, fruit - 500 }, new[] { a.population, a.meat, a.food, a.fruit });
		Assert.Equal("1000/1000", HeroDetailPanel.Instance.hpTxt.text);
		Engine.Frame();
		Assert.Equal("1000人", Find<HeroWindowsItem>().num.text);
	}

	[Fact]
	public void RecruitRefusals() {
		AttributeData a = GameManager.data.attribute;
		var cases = new (Action set, string says)[] {
			(() => a.population = 999, "当前居民小于1000人"),
			(() => a.population = 1499, "征兵后居民小于1000人"),
			(() => a.meat = 499, "肉不够"),
			(() => a.food = 4999, "粮食不够"),
			(() => a.fruit = 499, "金币不够"),
		};
		foreach (var (set, says) in cases) {
			// Each case starts with plenty of everything, then one setter creates a single
			// shortfall.
			a.population = 5000;
			a.meat = a.food = a.fruit = 100000;
			set();
			GetSoilderPanel panel = OpenRecruit(500);
			panel.slider.value = 1000;
			panel.sureBtn.onClick.Invoke();
			Assert.StartsWith(says, PopContent());
			// A refused recruit leaves hp at 500.
			Assert.Equal(500, GameManager.data.heros[0].hp);
			// Reloading main closes the open panels before the next case.
			SceneManager.LoadScene("main");
			Program.Run(2);
		}
	}

	[Fact]
	public void TimedTask() {
		int done = 0;
		UIManager.ShowPanel(PanelType.WaitingPanel, new WaitingData() { time = 1, Name = "狩猎", content = "外出狩猎", onComplete = () => done++ });
		WaitingPanel panel = Find<WaitingPanel>();
		Assert.Equal("外出狩猎", panel.contentTxt.text);
		Program.Run(5);
		// With time 1, five frames fill half the bar and the callback has not yet run.
		Assert.Equal(0.5f, panel.bar.fillAmount, 2);
		Assert.Equal(0, done);
		Program.Run(10);
		// After fifteen frames in all, the callback has run once and the panel has closed.
		Assert.Equal(1, done);
		Assert.Null(Find<WaitingPanel>());
	}

	[Fact]
	public void NewGameSaveAndLoad() {
		PlayerData d = GameManager.data;
		Assert.Equal("hupang", d.heros.Single().id);
		Assert.Equal(60, d.enemies.Single(e => e.id == "srz1").relationshipValue);
		Assert.Equal(7, d.buildings.Count);
		// A new game writes no save until Util.Save is called.
		Assert.False(Util.CheckSave());
		d.heros[0].exp = 42;
		Util.Save();
		Assert.True(Util.CheckSave());
		Assert.Equal(42, Util.Load("").heros[0].exp);
	}

	[Fact]
	public void FixHero() {
		HeroData h = GameManager.data.heros[0];
		h.Lv = 3;
		h.Star = 2;
		h.attack = 0;
		Util.FixHero();
		// Level 3 and star 2 are expected to give 60 + 5*2 + 5 = 75 attack and 1400 max hp.
		Assert.Equal(60 + 5 * 2 + 5, h.attack);
		Assert.Equal(1400, h.maxHp);
		Assert.StartsWith("修复完成", PopContent());
	}

	[Fact]
	public void ResourceHelpers() {
		// Up to 10000 numbers stay plain; above it they are shown in 万 with two decimals, so 12345
		// gives "1.23万".
		Assert.Equal(new[] { "9999", "10000", "1.05万", "1.23万" }, new[] { 9999, 10000, 10500, 12345 }.Select(Util.GetNum));
		AttributeData a = GameManager.data.attribute;
		Assert.Equal(45, Util.DealConfig(new AttributeData() { population = 10 }).population);
		Util.AttributeToReward(new AttributeData() { food = 1, population = 2, hireCard = 3 });
		Util.AttributeToRewardBad(new AttributeData() { food = 1, hireCard = 3 });
		// Totals after applying one reward and one bad reward to the starting attributes.
		Assert.Equal(new[] { 70888890, 452, 13 }, new[] { a.food, a.population, a.hireCard });
		Assert.Equal(100, Util.GetBuildingData("nt", 1, "农田").rewardFood);
		GameManager.data.month = 5;
		Assert.Equal(5, Util.GetMsgData("来信", "hupang").month);
		HeroData copy = Util.CloneClass(GameManager.data.heros[0]) as HeroData;
		// Renaming the copy's skill leaves the original unchanged, so the clone does not share
		// skill_1.
		copy.skill_1.Name = "改";
		Assert.Equal("横扫千军", GameManager.data.heros[0].skill_1.Name);
	}

	[Fact]
	public void SceneChange() {
		var sound = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so the sound played during the gap can be checked.
		Console.SetOut(sound);
		int one = 0, two = 0;
		Util.LoadGap(() => one++);
		Util.LoadGap2(() => two++);
		Program.Run(9);
		// The first callback fires between frames 9 and 11, the second between 29 and 31.
		Assert.Equal(0, one);
		Program.Run(2);
		Assert.NotEqual(0, one);
		Program.Run(18);
		Assert.Equal(0, two);
		Program.Run(2);
		Assert.NotEqual(0, two);
		// The first callback still ran only once.
		Assert.Equal(1, one);
		// Console is restored before the assertion so later output is not captured.
		Console.SetOut(console);
		Assert.Contains("♪ gap\n", sound.ToString());
	}

	[Fact]
	public void Scenery() {
		CloudMove cloud = Find<CloudMove>();
		cloud.transform.position = new Vector3(-3.98f, 0, 0);
		Engine.Frame();
		// A cloud just past -3.98 wraps round to x = 4 in one frame.
		Assert.Equal(4, cloud.transform.position.x);
		// With isColor off the image is fully transparent; on, its color comes from the
		// component's list.
		Assert.Equal(0, Find<RandomColor>().GetComponent<Image>().color.a);
		GameManager.data.isColor = true;
		SceneManager.LoadScene("main");
		Program.Run(2);
		Assert.Contains(Find<RandomColor>().GetComponent<Image>().color, Find<RandomColor>().colors);

		BattleManager bm = Battle(new List<DotData>() { Dot(1, 1) }, Enemy(Dot(1, 1)));
		HeroSpirite hero = bm.meInstance[0];
		// A debuff from smart 7 shows as "-7".
		bm.eInstance[0].ExecuteDeuff(null, new HeroData() { smart = 7 });
		bm.ShowSKillUI(new SkillData() { Name = "鼓舞" }, "hupang");
		DamageUI damage = Find<DamageUI>();
		Assert.Equal("-7", damage.txt.text);
		Program.Run(14);
		// The number floats upward and is gone after sixteen frames; the skill animation is gone
		// five frames later.
		Assert.True(damage.transform.position.y > 1);
		Assert.NotNull(Find<DamageUI>());
		Program.Run(2);
		Assert.Null(Find<DamageUI>());
		Program.Run(5);
		Assert.Null(Find<SkillAnim>());
		hero.DoAttack();
		Assert.Equal("walk", hero.GetComponent<Animator>().lastTrigger);
	}

	[Fact]
	public void TargetOrder() {
		BattleManager bm = Battle(new List<DotData>() { Dot(2, 4) }, Enemy(Dot(1, 2), Dot(1, 4), Dot(3, 3)));
		// Attacker row 1 at column 3 picks enemy 14, at column 1 picks 12.
		Assert.Equal("14", Cell(bm.GetTarget(1, 3, true)));
		Assert.Equal("12", Cell(bm.GetTarget(1, 1, true)));
		bm.eInstance[0].isDead = true;
		bm.eInstance[1].isDead = true;
		// With both row-1 enemies dead the target moves to 33.
		Assert.Equal("33", Cell(bm.GetTarget(1, 1, true)));
		Assert.Equal("24", Cell(bm.GetTarget(1, 1, false)));
		bm.meInstance[0].isDead = true;
		// With every hero on the target side dead there is no target.
		Assert.Null(bm.GetTarget(1, 4, false));
	}

	static string Cell(HeroSpirite h) {
		return "" + h.data.X + h.data.Y;
	}

	[Fact]
	public void HpBarClamp() {
		BattleManager bm = Battle(new List<DotData>() { Dot(1, 1) }, Enemy(Dot(1, 1)));
		// The amount is subtracted from the shown hp: 100 - 30 = 70.
		bm.AddHpUI(30, true);
		Assert.Equal("70/100", bm.meHpTxt.text);
		bm.AddHpUI(500, true);
		// Damage past zero clamps the text and bar at 0.
		Assert.Equal("0/100", bm.meHpTxt.text);
		Assert.Equal(0, bm.meBar.fillAmount);
		// A negative amount heals: 0 - (-20) = 20.
		bm.AddHpUI(-20, true);
		Assert.Equal("20/100", bm.meHpTxt.text);
	}

	[Fact]
	public void ExperienceAndRelationship() {
		EnemyData e = Enemy(Dot(1, 1, 2550));
		GameManager.data.enemies.Add(e);
		BattleManager bm = Battle(new List<DotData>() { Dot(1, 1), Dot(1, 2), Dot(1, 3) }, e);
		KillAll(bm, true);
		bm.GameWin();
		// All three heroes get 8 exp from this win.
		Assert.All(GameManager.data.heros, h => Assert.Equal(8, h.exp));
		Assert.True(e.isOvercomed);
		// The first win marks the enemy overcome and sets relationship 100.
		Assert.Equal(100, e.relationshipValue);
		bm.GameWin();
		// Winning again against an overcome enemy drops the relationship into 71..85.
		Assert.InRange(e.relationshipValue, 71, 85);
	}

	[Fact]
	public void PvpAndRetreatRefusals() {
		EnemyData pvp = Enemy(Dot(1, 1));
		pvp.isMatching = true;
		pvp.isChallege = true;
		GameManager.data.pvcIndex = 22;
		BattleManager bm = Battle(new List<DotData>() { Dot(1, 1) }, pvp);
		// Waits up to five frames for any opening popup to close before testing retreat.
		Program.RunUntil(() => Find<PopPanel>() == null, 5);
		bm.Back();
		// Retreat is refused in a matching challenge, and time is not paused.
		Assert.Equal("没有撤退可言", PopContent());
		Assert.Equal(1, Time.timeScale);
		KillAll(bm, true);
		bm.GameWin();
		// A win moves pvcIndex from 22 to 23 and ChallengeIndex to 1.
		Assert.Equal(new[] { 23, 1 }, new[] { GameManager.data.pvcIndex, GameManager.data.ChallengeIndex });
		KillAll(bm, false);
		bm.GameOver();
		bm.GameOver();
		bm.GameOver();
		// After three losses pvcIndex stands at 21.
		Assert.Equal(21, GameManager.data.pvcIndex);

		//第10回合之后不能撤退
		bm = Battle(new List<DotData>() { Dot(1, 1, 1000) }, Enemy(Dot(1, 1, 1000)));
		// 1000 hp on each side keeps the fight going past round 10.
		Assert.True(Program.RunUntil(() => bm.roundTxt.text == "第11回合", 2000));
		bm.Back();
		Assert.Equal("没有撤退可言", PopContent());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BossProgress() {
		GameManager.data.boss.Add(GameManager.GetBoss(1));
		BossData boss = GameManager.data.boss[0];
		BattleManager bm = Battle(new List<DotData>() { Dot(1, 1) }, boss);
		// Smart 320 hurts the boss without killing it, then the player's side is wiped.
		KillAll(bm, true, 320);
		KillAll(bm, false);
		bm.GameOver();
		// A loss leaves the boss at 500 hp and sets recoverWeek to 20.
		Assert.Equal(500, boss.heros[0].data.hp);
		Assert.Equal(20, boss.recoverWeek);
		boss.recoverWeek = 0;
		bm.GameOver();
		// Losing again with recoverWeek at 0 leaves it at 0.
		Assert.Equal(0, boss.recoverWeek);
		KillAll(bm, true);
		bm.GameWin();
		// A win sets boss hp to 800 and hands the huoyan skill over through the bridge field.
		Assert.Equal(800, boss.heros[0].data.hp);
		Assert.Equal("huoyan", GameManager.BattleOverBridgeDataskill.id);
		bm.GameWin();
		// A second win adds no further level.
		Assert.Equal(new[] { 1, 2, 3 }, GameManager.data.boss.Select(b => b.lv));
	}
}
