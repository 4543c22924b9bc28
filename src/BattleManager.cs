/*
 * Runs one turn-based battle between the player's heroes and an enemy group. Awake takes both
 * lineups from GameManager's bridge fields, places hero sprites on the grid dots, builds skill
 * icons, and starts the first player round after two popups. Each round calls DoAttack on every
 * sprite of one side. CheckOneRoundOver waits until no living sprite on that side is still acting,
 * runs the win or loss check, then hands the turn to the other side. Team hit points are kept here
 * as totals and drawn by AddHpUI; on retreat, win or loss, damage done to the enemy total becomes
 * experience that is saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class BattleManager : MonoBehaviour {

	/// <summary>
	/// Init replaces this button's click listeners, so only Back runs.
	/// </summary>
	public TouchMove exitBtn;
	/// <summary>
	/// Init replaces this button's click listeners, so only SpeedBtn runs.
	/// </summary>
	public TouchMove speedBtn;
	/// <summary>
	/// Set in Awake; the last BattleManager to awake wins.
	/// </summary>
	public static BattleManager Instance;
	public GameObject meHeroGo;
	public GameObject EnemyHeroGo;
	public GameObject meSkillGo;
	public GameObject meSkillContainer;
	public GameObject eSkillGo;
	public GameObject eSkillContainer;
	public Image meBar;
	public Image eBar;
	public Text meHpTxt;
	public Text eHpTxt;
	public Text roundTxt;
	public Text timeSpeedTxt;
	/// <summary>
	/// Player sprites in meHerosData order, filled by InitPosition. Dead sprites stay in the list
	/// with isDead set, so every loop over it must check isDead if it needs living ones.
	/// </summary>
	public List<HeroSpirite> meInstance = new List<HeroSpirite>();
	public List<HeroSpirite> eInstance = new List<HeroSpirite>();
	//血量
	int meTotalHp;
	/// <summary>
	/// Sum of the enemy heroes' hp at Init. It is the bar's denominator and the base for the
	/// experience formula.
	/// </summary>
	int eTotleHp;
	/// <summary>
	/// Lowered through AddHpUI and stops at zero; a negative num raises it.
	/// </summary>
	int meCurrentHp;
	int eCurrentHp;
	//第几回合
	int currentRound;
	/// <summary>
	/// Cleared by GameWin or GameOver; after that the round methods play no sound.
	/// </summary>
	public bool isBattle;
	//敌人数据
	public EnemyData eData;
	public List<DotData> meHerosData;//参战英雄数据
	//格子
	public List<GameObject> dotsMe;
	public List<GameObject> dotEnemy;

	/// <summary>
	/// Holds Util.CloneClass results of both lineups taken at Init, before combat changes them. The
	/// end panel receives it with the result fields filled in.
	/// </summary>
	BattleData originBattleData;



	//退出
	public void Back() {
		
		if (eData.isMatching) {
			//pvp
			UIManager.ShowPop(new PopData(true, eData.Name, "没有撤退可言",
				eData.id, PopType.friend,null,"好的吧","不了"));

			return;
		}

		if (currentRound > 10) {
			UIManager.ShowPop(new PopData(true, eData.Name, "没有撤退可言",
				eData.id, PopType.friend, null, "好的吧", "不了"));

			return;
		}



		// Both answers set timeScale back to 1, so the pause can't outlive the popup.
		Time.timeScale = 0;

		UIManager.ShowPop(new PopData(false, GameManager.data.currentReporterHero.Name, "全军撤退？",
			GameManager.data.currentReporterHero.id, PopType.hero,()=> 
			{
				string resStr = "";
				// Example: enemy total 2500 and current 1000 gives 1500 / 100 = 15 experience;
				// with 4 heroes each gets 15 / 4 = 3, and integer division drops the remainder.
				int getTotalExp = (eTotleHp - eCurrentHp) / 100;//怪的多扣了的血量作为经验
				int giveExp = getTotalExp / meHerosData.Count;//平均分给英雄

				resStr += "本次部队获得总经验值：" + getTotalExp + "\n";

				// Saved heroes are matched by id. Each gets the hp its sprite still has, capped at
				// maxHp, so a buffed hero doesn't keep extra hp.
				foreach (HeroSpirite h in meInstance) {
					foreach (HeroData hd in GameManager.data.heros) {
						if (hd.id == h.data.data.id) {
							hd.exp += giveExp;//飞走也要加经验
							var resHp = h.GetComponent<HeroHealth>().currentHp;
							if (resHp >= hd.maxHp) {
								resHp = hd.maxHp;
							}
							hd.hp = resHp;
						}
					}
				}

				//关系值下降
				foreach (EnemyData ed in GameManager.data.enemies) {
					if (ed.id == eData.id) {
						// The integer overload excludes the upper bound, so the drop is 15 to 29.
						var ran = UnityEngine.Random.Range(15, 30);
						ed.relationshipValue -= ran;
						resStr += "本次与" + eData.Name + "关系下降：" + ran + "\n";
					}
				}
				// Progress is saved before the last popup, so it is stored even before the player
				// dismisses it.
				Util.Save();

				UIManager.ShowPop(new PopData(true, eData.Name, "算你跑得快",
					eData.id, PopType.friend,()=> {
						Time.timeScale = 1;
						Util.LoadGap(() => {
							UnityEngine.SceneManagement.SceneManager.LoadScene("main");
							AudioManager.Instance.PlayEfm("gapover");
						});

                        // The results text reaches the next scene through this static field.
                        GameManager.BattleOverBridgeData = resStr;


						}, "好的吧", "不了"));
			}, "是的",
			"不", ()=> {
				Time.timeScale = 1;
			}));
	}

	/// <summary>
	/// Keyboard speed keys: W sets normal speed, Z sets five times speed.
	/// </summary>
	private void Update() {

		if (Input.GetKeyDown(KeyCode.W)) {
			Time.timeScale = 1;
		}
		if (Input.GetKeyDown(KeyCode.Z)) {
			Time.timeScale = 5;
		}
	}

	/// <summary>
	/// Both bridge fields must hold an EnemyData and a List&lt;DotData&gt;. The as casts give null
	/// otherwise, and Init reads both.
	/// </summary>
	private void Awake() {
		Instance = this;
		eData = GameManager.enemyBridgeData as EnemyData;
		meHerosData = GameManager.meBridgeData as List<DotData>;
		Init();

		// Two popups are chained through their confirm callbacks; the first player round starts
		// only after both are confirmed.
		UIManager.ShowPop(new PopData(true, eData.Name, "你找死",
			eData.id, PopType.friend, () => {
				UIManager.ShowPop(new PopData(true, eData.Name, "看着吧",
					eData.id, PopType.friend, () => {
						MeRound();
					}, "好的吧", "不了"));
			}, "好的吧", "不了"));
	}

	/// <summary>
	/// Order matters: lineups are stored before anything changes, totals are summed before AddHpUI
	/// draws them, and sprites exist before any round starts.
	/// </summary>
	public void Init() {
		isBattle = true;
		originBattleData = new BattleData() { mes = Util.CloneClass(meHerosData) as List<DotData>, enemies = Util.CloneClass(eData.heros) as List<DotData> };
		currentRound = 1;
		//血量
		meTotalHp = 0;
		eTotleHp = 0;
		foreach (DotData h in meHerosData) {
			meTotalHp += h.data.hp;
		}

		foreach (DotData h in eData.heros) {
			eTotleHp += h.data.hp;
		}

		meCurrentHp = meTotalHp;
		eCurrentHp = eTotleHp;
		// Subtracting 0 changes nothing; these calls only draw both bars and texts at full.
		AddHpUI(0, true);
		AddHpUI(0, false);
		InitPosition();
		InitSkill();

		// Clearing first keeps repeated Init calls from stacking handlers.
		exitBtn.onClick.RemoveAllListeners();
		exitBtn.onClick.AddListener(Back);

		speedBtn.onClick.RemoveAllListeners();
		speedBtn.onClick.AddListener(SpeedBtn);
	}

	public GameObject skillUIItem;
	public GameObject skillContainer;
	int currentSpeedIndex;
	/// <summary>
	/// Spawns a banner from the skillUIItem template; SkillAnim destroys it after 2 seconds.
	/// </summary>
	public void ShowSKillUI(SkillData d,string name) {
		GameObject go = Instantiate(skillUIItem, skillContainer.transform);
		go.SetActive(true);
		go.GetComponent<SkillAnim>().Init(d,name);
	}

	//找指定的角色
	HeroSpirite FindSpiriteMe(int x,int y) {
		foreach (HeroSpirite item in meInstance) {
			if (item.data.X == x && item.data.Y == y && !item.isDead) {
				return item;
			}
		}

		return null;
	}

	HeroSpirite FindSpiriteEnemy(int x, int y) {
		foreach (HeroSpirite item in eInstance) {
			if (item.data.X == x && item.data.Y == y && !item.isDead) {
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// num is damage, and a negative num heals. Damage is clamped so hp stops at zero: current 300
	/// with num 500 sets num to 300, hp to 0 and the bar to 0.
	/// </summary>
	public void AddHpUI(int num,bool isMe) {
		if (isMe) {
			if (meCurrentHp - num <= 0) {
				num = meCurrentHp;
			}
			meCurrentHp -= num;
			meBar.fillAmount = (float) meCurrentHp / meTotalHp;
			meHpTxt.text = meCurrentHp + "/" + meTotalHp;
		} else {
			if (eCurrentHp - num <= 0) {
				num = eCurrentHp;
			}
			eCurrentHp -= num;
			eBar.fillAmount = (float)eCurrentHp / eTotleHp;
			eHpTxt.text = eCurrentHp + "/" + eTotleHp;
		}
	}

	/// <summary>
	/// isMe means the attacker is the player, so enemies are searched. X columns 1 to 4 are scanned
	/// in order, and each column checks row y, then y+1, then y-1. For y=2 that is
	/// (1,2),(1,3),(1,1),(2,2) and so on. If nothing is found, the whole 4 by 4 grid is scanned,
	/// and null means no living target is left.
	/// </summary>
	public HeroSpirite GetTarget(int x,int y,bool isMe) {
		if (isMe) {
			for (int i = 1; i < 5; i++) {
				if (FindSpiriteEnemy(i, y) != null) {
					return FindSpiriteEnemy(i, y);
				}
				if (FindSpiriteEnemy(i, y + 1) != null) {
					return FindSpiriteEnemy(i, y + 1);
				}
				if (FindSpiriteEnemy(i, y - 1) != null) {
					return FindSpiriteEnemy(i, y - 1);
				}
			}

			print("check not found");
			//没打击到的情况下随便找一个
			for (int i = 1; i < 5; i++) {
				for (int j = 1; j < 5; j++) {
					if (FindSpiriteEnemy(i, j) != null) {
						return FindSpiriteEnemy(i, j);
					}
				}
			}
		}else {

			for (int i = 1; i < 5; i++) {
				if (FindSpiriteMe(i, y) != null) {
					return FindSpiriteMe(i, y);
				}

				if (FindSpiriteMe(i, y + 1) != null) {
					return FindSpiriteMe(i, y + 1);
				}

				if (FindSpiriteMe(i, y - 1) != null) {
					return FindSpiriteMe(i, y - 1);
				}
			}

			print("enemy not find");

			//没打击到的情况下随便找一个
			for (int i = 1; i < 5; i++) {
				for (int j = 1; j < 5; j++) {
					if (FindSpiriteMe(i, j) != null) {
						return FindSpiriteMe(i, j);
					}
				}
			}

		}
		return null;
	}

	/// <summary>
	/// isMe picks which list counts as the caster's own side. "me" types buff the caster's side and
	/// "e" types debuff the other side. Round types hit seven cells: the centre, (x,y±1), (x+1,y±1)
	/// and (x-1,y±1). All types loop over the whole list, dead sprites included. h is the caster's
	/// data, passed on unchanged.
	/// </summary>
	public void DoSkill(SkillData d, bool isMe,HeroData h) {
		if (isMe) {
			//自己的类型
			switch (d.type) {
				case SkillType.meSingle:
					//对自己生效
					FindSpiriteMe(d.thisX, d.thisY).ExecuteBuff(d,h);
					break;
				case SkillType.enemySingle:
					//对敌人生效
					FindSpiriteEnemy(d.thisX, d.thisY)?.ExecuteDeuff(d,h);
					break;
				case SkillType.meAll:
					foreach (HeroSpirite item in meInstance) {
						item.ExecuteBuff(d,h);
					}
					break;
				case SkillType.eAll:
					foreach (HeroSpirite item in eInstance) {
						item.ExecuteDeuff(d,h);
					}
					break;
				case SkillType.meRound:
					FindSpiriteMe(d.thisX, d.thisY - 1)?.ExecuteBuff(d,h);
					FindSpiriteMe(d.thisX, d.thisY + 1)?.ExecuteBuff(d,h);
					FindSpiriteMe(d.thisX + 1, d.thisY + 1)?.ExecuteBuff(d,h);
					FindSpiriteMe(d.thisX + 1, d.thisY - 1)?.ExecuteBuff(d,h);

					FindSpiriteMe(d.thisX - 1, d.thisY + 1)?.ExecuteBuff(d,h);
					FindSpiriteMe(d.thisX - 1, d.thisY - 1)?.ExecuteBuff(d,h);
					FindSpiriteMe(d.thisX, d.thisY)?.ExecuteBuff(d,h);
					break;
				case SkillType.eRound:
					FindSpiriteEnemy(d.thisX, d.thisY - 1)?.ExecuteDeuff(d,h);
					FindSpiriteEnemy(d.thisX, d.thisY + 1)?.ExecuteDeuff(d,h);
					FindSpiriteEnemy(d.thisX + 1, d.thisY + 1)?.ExecuteDeuff(d,h);
					FindSpiriteEnemy(d.thisX + 1, d.thisY - 1)?.ExecuteDeuff(d,h);

					FindSpiriteEnemy(d.thisX - 1, d.thisY + 1)?.ExecuteDeuff(d,h);
					FindSpiriteEnemy(d.thisX - 1, d.thisY - 1)?.ExecuteDeuff(d,h);
					FindSpiriteEnemy(d.thisX, d.thisY)?.ExecuteDeuff(d,h);
					break;
				default:
					break;
			}
		} else {//敌人类型
			// Mirror of the branch above, with the two lists swapped.
			switch (d.type) {
				case SkillType.meSingle:
					//对自己生效
					FindSpiriteEnemy(d.thisX, d.thisY).ExecuteBuff(d, h);
					break;
				case SkillType.enemySingle:
					//对敌人生效
					FindSpiriteMe(d.thisX, d.thisY)?.ExecuteDeuff(d, h);
					break;
				case SkillType.meAll:
					foreach (HeroSpirite item in eInstance) {
						item.ExecuteBuff(d, h);
					}
					break;
				case SkillType.eAll:
					foreach (HeroSpirite item in meInstance) {
						item.ExecuteDeuff(d,h);
					}
					break;
				case SkillType.meRound:
					FindSpiriteEnemy(d.thisX, d.thisY - 1)?.ExecuteBuff(d, h);
					FindSpiriteEnemy(d.thisX, d.thisY + 1)?.ExecuteBuff(d, h);
					FindSpiriteEnemy(d.thisX + 1, d.thisY + 1)?.ExecuteBuff(d, h);
					FindSpiriteEnemy(d.thisX + 1, d.thisY - 1)?.ExecuteBuff(d, h);

					FindSpiriteEnemy(d.thisX - 1, d.thisY + 1)?.ExecuteBuff(d, h);
					FindSpiriteEnemy(d.thisX - 1, d.thisY - 1)?.ExecuteBuff(d, h);
					FindSpiriteEnemy(d.thisX, d.thisY)?.ExecuteBuff(d, h);
					break;
				case SkillType.eRound:
					FindSpiriteMe(d.thisX, d.thisY - 1)?.ExecuteDeuff(d, h);
					FindSpiriteMe(d.thisX, d.thisY + 1)?.ExecuteDeuff(d, h);
					FindSpiriteMe(d.thisX + 1, d.thisY + 1)?.ExecuteDeuff(d, h);
					FindSpiriteMe(d.thisX + 1, d.thisY - 1)?.ExecuteDeuff(d, h);

					FindSpiriteMe(d.thisX - 1, d.thisY + 1)?.ExecuteDeuff(d, h);
					FindSpiriteMe(d.thisX - 1, d.thisY - 1)?.ExecuteDeuff(d, h);
					FindSpiriteMe(d.thisX, d.thisY)?.ExecuteDeuff(d, h);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// The player's first skill is always shown. Skills 2 and 3, and all enemy skills, appear only
	/// when unlocked and with a non-null id.
	/// </summary>
	void InitSkill() {
		foreach (DotData h in meHerosData) {
			//添加见面item
			GameObject s1 = Instantiate(meSkillGo, meSkillContainer.transform);
			s1.SetActive(true);
			s1.GetComponent<SkillItem>().Init(h.data.skill_1, h.data.id);
			if (!h.data.skill_2.isLock && h.data.skill_2.id != null) {
				GameObject s2 = Instantiate(meSkillGo, meSkillContainer.transform);
				s2.GetComponent<SkillItem>().Init(h.data.skill_2, h.data.id);
				s2.SetActive(true);
			}
			if (!h.data.skill_3.isLock && h.data.skill_3.id != null) {
				GameObject s3 = Instantiate(meSkillGo, meSkillContainer.transform);
				s3.GetComponent<SkillItem>().Init(h.data.skill_3, h.data.id);
				s3.SetActive(true);
			}
		}

		foreach (DotData h in eData.heros) {
			//只有解锁的才显示
			if (!h.data.skill_1.isLock && h.data.skill_1.id != null) {
				GameObject s1 = Instantiate(eSkillGo, eSkillContainer.transform);
				s1.GetComponent<SkillItem>().Init(h.data.skill_1, h.data.id);
				s1.SetActive(true);
			}

			if (!h.data.skill_2.isLock && h.data.skill_2.id != null) {
				GameObject s2 = Instantiate(eSkillGo, eSkillContainer.transform);
				s2.GetComponent<SkillItem>().Init(h.data.skill_2, h.data.id);
				s2.SetActive(true);
			}

			if (!h.data.skill_3.isLock && h.data.skill_3.id != null) {
				GameObject s3 = Instantiate(eSkillGo, eSkillContainer.transform);
				s3.GetComponent<SkillItem>().Init(h.data.skill_3,h.data.id);
				s3.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Each DotData is matched to a grid Dot by X and Y, and a sprite is spawned at that dot's
	/// position. A lineup entry with no matching dot gets no sprite.
	/// </summary>
	void InitPosition() {
		//实例化英雄
		foreach (DotData dot in meHerosData) {

			foreach (GameObject go in dotsMe) {
				Dot item = go.GetComponent<Dot>();
				if (item.X == dot.X && item.Y == dot.Y) {
					GameObject g = Instantiate(meHeroGo, go.transform.position, Quaternion.identity);
					g.GetComponent<HeroSpirite>().Init(dot);
					meInstance.Add(g.GetComponent<HeroSpirite>());
				}
			}
		}
		//实例化敌人
		foreach (DotData dot in eData.heros) {

			foreach (GameObject go in dotEnemy) {
				Dot item = go.GetComponent<Dot>();
				if (item.X == dot.X && item.Y == dot.Y) {
					GameObject g = Instantiate(EnemyHeroGo, go.transform.position, Quaternion.identity);
					g.GetComponent<HeroSpirite>().Init(dot);
					eInstance.Add(g.GetComponent<HeroSpirite>());
				}
			}
		}
	}

	/// <summary>
	/// Returns early while any enemy sprite is alive. Otherwise it ends the battle and writes back
	/// experience and hp. The first win over an enemy marks it overcome with relationship 100; a
	/// later win lowers the relationship by 15 to 29. It then moves the challenge and match
	/// counters, unlocks bosses, saves, and opens the end panel after a popup.
	/// </summary>
	public void GameWin() {
		//找死亡个数
		foreach (HeroSpirite h in eInstance) {
			if (!h.isDead) {
				return;
			}
		}
		isBattle = false;
		Time.timeScale = 1;
		int totolExp = (eTotleHp - eCurrentHp) / 100;//怪的多扣了的血量作为经验
		int giveExp = totolExp / meHerosData.Count;//平均分给英雄
		foreach (HeroSpirite h in meInstance) {
			foreach (HeroData hd in GameManager.data.heros) {
				if (hd.id == h.data.data.id) {
					hd.exp += giveExp;
					var resHp = h.GetComponent<HeroHealth>().currentHp;
					if (resHp >= hd.maxHp) {//超过默认最大生命数量，还原默认
						resHp = hd.maxHp;
					}
					hd.hp = resHp;
				}
			}
		}
		var huidongStr = "";
		string resStr = "";

		foreach (EnemyData e in GameManager.data.enemies) {
			if (e.id == eData.id) {
				if (!e.isOvercomed) {
					e.isOvercomed = true;
					e.relationshipValue = 100;
					huidongStr += "好吧，你赢了！";
					resStr += "本次战斗征服部落" + eData.Name + "！！！！\n";
				} else {
					var ran = UnityEngine.Random.Range(15, 30);
					e.relationshipValue -= ran;
					huidongStr += "这....真是太可恶了！！";
					resStr += "本次与" + eData.Name + "关系下降：" + ran + "\n";
				}
			}
		}

		resStr += "本次部队获得总经验值：" + totolExp + "\n";
		if (eData.isChallege) {
			GameManager.data.ChallengeIndex++;
		}
		if (eData.isMatching) {
			GameManager.data.pvcIndex++;
			resStr += "本次部提升等级1级~\n";
		}

		if (eData.isBoss) {
			//解锁下一强敌
			if (GameManager.GetBoss(eData.lv + 1) != null) {
				bool exists = false;
				foreach (BossData d in GameManager.data.boss) {
					if (d.lv == eData.lv + 1) {
						exists = true;
					}
				}
				if (!exists) {
					GameManager.data.boss.Add(GameManager.GetBoss(eData.lv + 1));
					resStr += "解锁新神兽【" + GameManager.GetBoss(eData.lv + 1).Name + "】";
				}
			}
			if (GameManager.GetBoss(eData.lv + 2) != null) {
				bool exists = false;
				foreach (BossData d in GameManager.data.boss) {
					if (d.lv == eData.lv + 2) {
						exists = true;
					}
				}
				if (!exists) {
					GameManager.data.boss.Add(GameManager.GetBoss(eData.lv + 2));
					resStr += "解锁新神兽【" + GameManager.GetBoss(eData.lv + 2).Name + "】";
				}
			}

			//boss血量还原
			foreach (BossData e in GameManager.data.boss) {
				if (e.id == eData.id) {
					foreach (DotData h in e.heros) {
						h.data.hp = ConfigData.GetEHero(h.data.id).hp;
					}
				}
			}
			//第一次击败神兽额外奖励
			if (!eData.isOvercomed) {
				foreach (BossData e in GameManager.data.boss) {
					if (e.id == eData.id) {
						e.isOvercomed = true;
						GameManager.BattleOverBridgeDataskill = eData.bossReward;
					}
				}
			}
		}


		Util.Save();
		UIManager.ShowPop(new PopData(true, eData.Name, "啊啊啊！竟然..."+ huidongStr,
			eData.id, PopType.friend, () => {
				originBattleData.isWin = true;
				originBattleData.ownExp = totolExp;
				originBattleData.endStr = resStr;
				UIManager.ShowPanel(PanelType.endBattlePanel, originBattleData);
			}, "好的吧", "不了"));
	}

	/// <summary>
	/// Returns early while any player sprite is alive. Otherwise it mirrors GameWin's experience
	/// and hp write-back, then lowers the match tier, keeps the boss's damage, drops the
	/// relationship, saves and shows the end panel.
	/// </summary>
	public void GameOver() {
		string resStr = "";

		//找死亡个数
		foreach (HeroSpirite h in meInstance) {
			if (!h.isDead) {
				return;
			}
		}
		Time.timeScale = 1;
		isBattle = false;

		int totolExp = (eTotleHp - eCurrentHp) / 100;//怪的多扣了的血量作为经验
		int giveExp = totolExp / meHerosData.Count;//平均分给英雄

		resStr += "本次部队获得总经验值：" + totolExp + "\n";
		foreach (HeroSpirite h in meInstance) {
			foreach (HeroData hd in GameManager.data.heros) {
				if (hd.id == h.data.data.id) {
					hd.exp += giveExp;
					//更新当前血量
					var hp = h.GetComponent<HeroHealth>().currentHp;
					if (hp >= hd.maxHp) {//超过默认最大生命数量，还原默认
						hp = hd.maxHp;
					}
					hd.hp = hp;
				}
			}
		}
		if (eData.isMatching) {

			// The tier only drops above 21; at 21 or below the loss is protected.
			if (GameManager.data.pvcIndex > 21) {
				GameManager.data.pvcIndex--;
				resStr += "本次部落降1级~\n";
			} else {
				resStr += "匹配保护，本次战斗不降级~\n";
			}
		}
		if (eData.isBoss) {
			//boss剩余血量修改
			foreach (BossData e in GameManager.data.boss) {
				if (e.id == eData.id) {
					// Each stored boss hero keeps the hp its sprite ended with, and 0 if no sprite
					// matched its id, so the damage carries over to the next fight.
					foreach (DotData h in e.heros) {
						int healthNum = 0;
						foreach (HeroSpirite eh in eInstance) {
							if (eh.data.data.id == h.data.id) {
								healthNum = eh.GetComponent<HeroHealth>().currentHp;
							}
						}
						h.data.hp = healthNum;
					}
					// Only a negative value is reset to 20; a non-negative value is kept.
					if (e.recoverWeek < 0) {
						e.recoverWeek = 20;
					}

				}
			}
		}


		
		
		//关系值下降
		foreach (EnemyData ed in GameManager.data.enemies) {
			if (ed.id == eData.id) {
				var ran = UnityEngine.Random.Range(15, 30);
				ed.relationshipValue -= ran;
				resStr += "本次与" + eData.Name + "关系下降：" + ran + "\n";
			}
		}




		Util.Save();

		UIManager.ShowPop(new PopData(true, eData.Name, "就这？？",
			eData.id, PopType.friend, () => {
				originBattleData.isWin = false;
				originBattleData.ownExp = totolExp;
				originBattleData.endStr = resStr;
				UIManager.ShowPanel(PanelType.endBattlePanel, originBattleData);
			}, "好的吧", "不了"));
	}

	/// <summary>
	/// Called with the side whose round may be over; it returns while any living sprite of that
	/// side isn't idle. After the player's round, GameWin ends the battle if every enemy is dead,
	/// and the enemy round is called either way. After the enemy's round, the counter goes up
	/// before the loss check and the next player round.
	/// </summary>
	public void CheckOneRoundOver(bool isMe) {
		if (isMe) {
			foreach (HeroSpirite item in meInstance) {
				if (!item.isDead && item.state != AnimState.idle) {
					return;
				}
			}
			GameWin();
			EnemyRound();
		} else {
			foreach (HeroSpirite item in eInstance) {
				if (!item.isDead && item.state != AnimState.idle) {
					return;
				}
			}
			currentRound++;
			roundTxt.text = string.Format("第{0}回合",currentRound);
			GameOver();
			MeRound();
		}
	}

	/// <summary>
	/// Plays the sound only while isBattle is set, writes a round header to the log, and calls
	/// DoAttack on every sprite in the list, dead ones included.
	/// </summary>
	void MeRound() {
		if (isBattle) {
			AudioManager.Instance.PlayEfm("skill");
		}
		GameMsgWindow.Instance.Add("----------------------------", true, false);
		GameMsgWindow.Instance.Add(string.Format("------{0}回合开始----", currentRound), true, false);
		GameMsgWindow.Instance.Add("----------------------------", true, false);
		foreach (HeroSpirite item in meInstance) {
			item.DoAttack();
		}
	}

	/// <summary>
	/// Same as MeRound for the enemy list, without the log header.
	/// </summary>
	void EnemyRound() {
		if (isBattle) {
			AudioManager.Instance.PlayEfm("skill");
		}
		foreach (HeroSpirite item in eInstance) {
			item.DoAttack();
		}
	}


}
