/*
 * Holds the game's fixed tables as static lists: learnable skills, player heroes, enemy heroes,
 * tribes, beast bosses, hero level caps and buildings, built by the small factory methods at the
 * bottom. Each Get method finds an entry with List.Find and passes it through Util.CloneClass.
 * Static fields initialise in text order, so skillsCanGet must stay above the hero lists that
 * index it. eHeros must stay above enemies and bosses, whose initialisers call GetEHero;
 * reordering would make those lookups run on a null list.
 */
using System.Collections.Generic;

//配置表，取出的都是副本，游戏不会改动配置
public class ConfigData {

	/// <summary>
	/// Indices 0 to 5 are referenced below by position, and a boss's bossReward is the same object
	/// as that boss hero's skill.
	/// </summary>
	public static List<SkillData> skillsCanGet = new List<SkillData>() {
		Skill("hengsao", "横扫千军", SkillType.eRound),
		Skill("guwu", "鼓舞", SkillType.meAll),
		Skill("toushi", "投石", SkillType.enemySingle),
		Skill("huoyan", "烈焰焚天", SkillType.eAll),
		Skill("shouhu", "守护", SkillType.meRound),
		Skill("zhiliao", "治疗", SkillType.meSingle),
	};

	//玩家英雄
	public static List<HeroData> heros = new List<HeroData>() {
		Hero("hupang", "虎胖", 1000, 60, 20, 40, 30, skillsCanGet[0]),
		Hero("xiaoya", "小丫", 1000, 40, 15, 50, 35, skillsCanGet[1]),
	};

	//敌方英雄
	public static List<HeroData> eHeros = new List<HeroData>() {
		Hero("srza", "石人战士", 300, 45, 10, 20, 20, new SkillData()),
		Hero("srzb", "石人投手", 300, 40, 10, 30, 25, skillsCanGet[2]),
		Hero("qilin", "火麒麟", 800, 70, 20, 50, 30, skillsCanGet[3]),
		Hero("xuangui", "玄龟", 1500, 60, 40, 40, 10, skillsCanGet[4]),
		Hero("baihu", "白虎", 2000, 90, 30, 60, 40, skillsCanGet[5]),
	};

	//部落
	public static List<EnemyData> enemies = new List<EnemyData>() {
		new EnemyData() { id = "srz1", Name = "石人部落", relationshipValue = 50, heros = new List<DotData>() {
			new DotData() { X = 1, Y = 2, data = GetEHero("srza") },
			new DotData() { X = 2, Y = 3, data = GetEHero("srzb") } } },
	};

	//神兽
	public static List<BossData> bosses = new List<BossData>() {
		new BossData() { id = "boss1", Name = "火麒麟", lv = 1, isBoss = true, bossReward = skillsCanGet[3],
			heros = new List<DotData>() { new DotData() { X = 1, Y = 2, data = GetEHero("qilin") } } },
		new BossData() { id = "boss2", Name = "玄龟", lv = 2, isBoss = true, bossReward = skillsCanGet[4],
			heros = new List<DotData>() { new DotData() { X = 1, Y = 2, data = GetEHero("xuangui") } } },
		new BossData() { id = "boss3", Name = "白虎", lv = 3, isBoss = true, bossReward = skillsCanGet[5],
			heros = new List<DotData>() { new DotData() { X = 1, Y = 2, data = GetEHero("baihu") } } },
	};

	//英雄等级对应的兵力上限
	static List<HeroUpData> heroUps = new List<HeroUpData>() {
		new HeroUpData() { lv = 1, hp = 1000 }, new HeroUpData() { lv = 2, hp = 1200 },
		new HeroUpData() { lv = 3, hp = 1400 }, new HeroUpData() { lv = 4, hp = 1600 },
		new HeroUpData() { lv = 5, hp = 1800 }, new HeroUpData() { lv = 6, hp = 2000 },
		new HeroUpData() { lv = 7, hp = 2300 }, new HeroUpData() { lv = 8, hp = 2600 },
		new HeroUpData() { lv = 9, hp = 3000 }, new HeroUpData() { lv = 10, hp = 3500 },
	};

	/// <summary>
	/// Every entry is level 1, so GetBuildingUpData matches only lv 1: ("nt", 1) gives the food
	/// building, ("nt", 2) finds none.
	/// </summary>
	static List<BuildingDetailData> buildingUps = new List<BuildingDetailData>() {
		Building("tt", "部落的象征", "每周增加声望", 10, 0, 0),
		Building("nt", "种植粮食", "每周产出粮食", 0, 100, 0),
		Building("ji", "饲养鸡", "每周产出肉", 0, 0, 30),
		Building("gy", "种植果子", "每周产出金币", 50, 0, 0),
		Building("ya", "饲养鸭", "每周产出肉", 0, 0, 40),
		Building("zhu", "饲养猪", "每周产出肉", 0, 0, 60),
		Building("yang", "饲养羊", "每周产出肉", 0, 0, 80),
	};

	/// <summary>
	/// Ids match exactly; the player table holds only hupang and xiaoya.
	/// </summary>
	public static HeroData GetHero(string id) {
		return Util.CloneClass(heros.Find(h => h.id == id)) as HeroData;
	}

	public static HeroData GetEHero(string id) {
		return Util.CloneClass(eHeros.Find(h => h.id == id)) as HeroData;
	}

	public static EnemyData GetEnemy(string id) {
		return Util.CloneClass(enemies.Find(e => e.id == id)) as EnemyData;
	}

	/// <summary>
	/// Levels 1 to 10 exist, with caps from 1000 up to 3500; any other lv finds no entry.
	/// </summary>
	public static HeroUpData GetHeroUpData(int lv) {
		return Util.CloneClass(heroUps.Find(h => h.lv == lv)) as HeroUpData;
	}

	public static BuildingDetailData GetBuildingUpData(string id, int lv) {
		return Util.CloneClass(buildingUps.Find(b => b.id == id && b.lv == lv)) as BuildingDetailData;
	}

	/// <summary>
	/// picId reuses the id, and isLock false overrides SkillData's default of true, which is what
	/// lets HeroSpirite.Hit choose the skill.
	/// </summary>
	static SkillData Skill(string id, string name, SkillType type) {
		return new SkillData() { id = id, Name = name, picId = id, isLock = false, type = type };
	}

	/// <summary>
	/// maxHp starts equal to hp, and every hero gets the same growth per level (5, 3, 3, 2). srza
	/// is given a bare SkillData with a null id, so it never casts a skill.
	/// </summary>
	static HeroData Hero(string id, string name, int hp, int attack, int def, int smart, int speed, SkillData skill) {
		return new HeroData() { id = id, Name = name, hp = hp, maxHp = hp, attack = attack, def = def, smart = smart, speed = speed,
			atkAc = 5, defAc = 3, smartAc = 3, speedAc = 2, skill_1 = skill };
	}

	/// <summary>
	/// Upgrade needs are the same for every building (nCoin 500, nFood 500, nMeat 200, nPeople 100,
	/// nXdl 10); only the coin, food and meat outputs differ, and nextIntro is the function text
	/// plus 更多.
	/// </summary>
	static BuildingDetailData Building(string id, string intro, string func, int coin, int food, int meat) {
		return new BuildingDetailData() { id = id, lv = 1, thisIntro = intro, nextIntro = func + "更多", shortIntro = intro, funcIntro = func,
			funStr = func, nCoin = 500, nFood = 500, nMeat = 200, nPeople = 100, nXdl = 10, oCoin = coin, oFood = food, oMeat = meat };
	}
}
