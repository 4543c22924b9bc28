/*
 * Declares the serialisable types that make up a save: PlayerData is the root, holding heroes,
 * tribes, beast bosses, skills, buildings, resources and the isColor, bgm and efm flags. Tribes
 * and bosses place their heroes through DotData, a grid cell plus a HeroData, the same shape
 * BattleData uses for both sides of a finished fight. The enums fix skill targets, hero animation
 * steps, pop icon kinds and panel prefabs, and Const holds the Resources folders that ids are
 * appended to.
 */
using System;
using System.Collections.Generic;

//存档数据，Util用BinaryFormatter保存和复制
[Serializable]
public class PlayerData {
	public string uid;
	public string name;
	public List<HeroData> heros;
	public List<EnemyData> enemies;
	/// <summary>
	/// Only boss starts as a list; the other lists and objects stay null until the save is filled.
	/// </summary>
	public List<BossData> boss = new List<BossData>();
	public List<SkillData> skills;
	public List<BuildingData> buildings;
	public AttributeData attribute;
	public HeroData currentReporterHero;
	public StorySaveData storySave;
	public ButtonData btns;
	public bool isColor;
	public bool bgm;
	/// <summary>
	/// Read by AudioManager.PlayEfm; false silences every effect.
	/// </summary>
	public bool efm;
	public int year;
	public int month;
	public int weak;
	public int ChallengeIndex;
	public int pvcIndex;
}

[Serializable]
public class StorySaveData {
}

[Serializable]
public class ButtonData {
	public bool achievement;
	public bool build;
	public bool search;
	public bool skill;
	public bool system;
	public bool friend;
	public bool help;
	public bool hero;
	public bool animl;
}

[Serializable]
public class AttributeData {
	public int food;
	public int food_income;
	public int fruit;
	public int fruit_income;
	public int meat;
	public int meat_income;
	public int luck;
	public int soilder;
	public int population;
	public int prestige;
	public int population_income;
	public int police;
	public int health;
	public int XingDongLi;
	public int XingDongLiMax;
	public int hireCard;
}

[Serializable]
public class RewardData {
	public int food;
	public int meat;
	public int fruit;
	public int people;
	public int police;
	public int health;
	public int hireCard;
}

[Serializable]
public class MessageData {
	public int year;
	public int month;
	public int week;
	public string content;
	public string iconName;
}

[Serializable]
public class BuildingData {
	public string id;
	public string Name;
	public int Lv;
	public bool isLock;
	public string introduction;
	public string NextFunc;
	public string shortIntro;
	public string funcIntro;
	public string func;
	public int nextLevelCostCoin;
	public int nextLevelCostFood;
	public int nextLevelCostMeat;
	public int nextNeedPeople;
	public int nextNeedXdl;
	public int rewardCoin;
	public int rewardFood;
	public int rewardMeat;
}

//建筑配置，每级一条
[Serializable]
public class BuildingDetailData {
	public string id;
	public int lv;
	public string thisIntro;
	public string nextIntro;
	public string shortIntro;
	public string funcIntro;
	public string funStr;
	public int nCoin;
	public int nFood;
	public int nMeat;
	public int nPeople;
	public int nXdl;
	public int oCoin;
	public int oFood;
	public int oMeat;
}

//英雄每级的兵力上限
[Serializable]
public class HeroUpData {
	public int lv;
	public int hp;
}

[Serializable]
public class HeroData {
	public string id;
	public string Name;
	public int hp;//兵力
	/// <summary>
	/// Shown by HeroDetailPanel as hp/maxHp.
	/// </summary>
	public int maxHp;
	public int exp;
	public int Lv = 1;
	public int Star = 1;
	public int attack;
	public int def;
	public int smart;
	public int speed;
	//每级成长
	public int atkAc;
	public int defAc;
	public int smartAc;
	public int speedAc;
	/// <summary>
	/// An empty skill has a null id and isLock true, and HeroSpirite.Hit skips both, so a hero
	/// holding only these always makes a plain attack.
	/// </summary>
	public SkillData skill_1 = new SkillData();
	public SkillData skill_2 = new SkillData();
	public SkillData skill_3 = new SkillData();
}

/// <summary>
/// HeroSpirite.Hit centres meSingle and meRound on the caster's own cell and every other type on
/// the target's cell.
/// </summary>
public enum SkillType {
	meSingle,
	enemySingle,
	meAll,
	eAll,
	meRound,
	eRound
}

[Serializable]
public class SkillData {
	public string id;
	public string Name;
	public string picId;
	public bool isLock = true;
	public SkillType type;
	//释放的格子
	public int thisX;
	public int thisY;
}

//格子上的英雄
[Serializable]
public class DotData {
	/// <summary>
	/// X is the column and Y the row, each 1 to 4 on the grid Program.Grid builds.
	/// </summary>
	public int X;
	public int Y;
	public HeroData data;
}

[Serializable]
public class EnemyData {
	public string id;
	public string Name;
	public int relationshipValue;
	public bool isOvercomed;
	public bool isMatching;//pvp
	public bool isChallege;
	public bool isBoss;
	public int lv;
	public List<DotData> heros = new List<DotData>();
	public SkillData bossReward;
}

/// <summary>
/// Deriving from EnemyData keeps the tribe fields and hero list, so GameManager.GetBoss can cast
/// its clone back to BossData.
/// </summary>
[Serializable]
public class BossData : EnemyData {
	public int recoverWeek = -1;
}

[Serializable]
public class BattleData {
	public List<DotData> mes;
	public List<DotData> enemies;
	public bool isWin;
	public int ownExp;
	public string endStr;
}

/// <summary>
/// HeroSpirite cycles idle, moveTo, attack, moveBack and back to idle; dead stops its updates.
/// </summary>
public enum AnimState {
	idle,
	attack,
	moveTo,
	moveBack,
	dead
}

public enum PopType {
	hero,
	friend,
	system
}

//每个面板预制体一个
public enum PanelType {
	PopPanel,
	HeroDetailPanel,
	friendDetail,
	endBattlePanel,
	GetSoilderPanel,
	WaitingPanel
}

/// <summary>
/// Ids are appended to these, e.g. heroIconFloderPath + "hupang" gives Icon/Hero/hupang.
/// </summary>
public class Const {
	public const string heroIconFloderPath = "Icon/Hero/";
	public const string skillIconFlolderPath = "Icon/Skill/";
	public const string friendIconFloderPath = "Icon/Friend/";
	public const string panelFloder = "Panel/";
}
