/*
 * Static helpers for the game: they build fresh or test player data, read and write the save file
 * with BinaryFormatter, deep-copy objects, turn attributes into rewards applied through
 * GameManager.SetReward, format large numbers and spawn timed Gap prefabs. Several of them read or
 * change GameManager.data directly, so they expect it to be loaded already. LoadNew and LoadTST
 * build a PlayerData without reading GameManager.data.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Util
{
	/// <summary>
	/// Recomputes each owned hero's combat stats from a copy of its config entry. Each stat is its
	/// base plus its per-level increment times (Lv - 1), maxHp comes from the level table, and each
	/// star above the config star adds 5. Example: base attack 20, atkAc 4, Lv 3 and Star 2 over a
	/// config Star of 1 gives 20 + 8 + 5 = 33. The hero's hp is left unchanged.
	/// </summary>
	public static void FixHero()
	{
		var s = "";
		foreach (var item in GameManager.data.heros)
		{
			int lv = item.Lv;
			// Cloning keeps the += steps below from changing the object ConfigData returned.
			var h = Util.CloneClass(ConfigData.GetHero(item.id)) as HeroData;
			h.hp = ConfigData.GetHeroUpData(lv).hp;
			h.attack += h.atkAc * (lv - 1);
			h.def += h.defAc * (lv - 1);
			h.smart += h.smartAc * (lv - 1);
			h.speed += h.speedAc * (lv - 1);
			item.attack = h.attack;
			item.def = h.def;
			item.smart = h.smart;
			item.speed = h.speed;
			item.maxHp = h.hp;
			// The star difference can be negative, which lowers the stats.
			var s1 = item.Star - h.Star;
			item.attack += s1 * 5;
			item.def += s1 * 5;
			item.smart += s1 * 5;
			item.speed += s1 * 5;
			s += item.Name + item.attack + "|" + item.def + "|" + item.smart + "|" + item.speed + "|" + "\n";

		}
		UIManager.ShowPop(new PopData(true, "纸上部落", "修复完成" + s, "admin", PopType.system, null, "好的吧", "不了"));

	}

	/// <summary>
	/// Deep-copies an object by serializing it to memory and reading it back, so the type and
	/// everything it references must be serializable. A SerializationException is logged and then
	/// rethrown.
	/// </summary>
	public static object CloneClass(object obj)
	{
		object newObj = null;
		using (Stream objectStream = new MemoryStream())
		{
			IFormatter formatter = new BinaryFormatter();
			try
			{
				formatter.Serialize(objectStream, obj);
				// The stream must be rewound, or Deserialize would start reading at its end.
				objectStream.Seek(0, SeekOrigin.Begin);
				newObj = formatter.Deserialize(objectStream);
			}
			catch (SerializationException exc)
			{
				Debug.LogError("Failed to serialize. Reason: " + exc.Message);
				throw;
			}
		}
		return newObj;
	}
	/// <summary>
	/// Spawns the Gap prefab with its 1-second default, so ac runs about a second later, and plays
	/// the gap sound; LoadGap2 does the same with a 3-second delay.
	/// </summary>
	public static void LoadGap(Action ac)
	{
		var go = UnityEngine.GameObject.Instantiate(Resources.Load<GameObject>(Const.panelFloder + "Gap"));
		var g = go.GetComponent<Gap>();
		g.Init(ac);
		AudioManager.Instance.PlayEfm("gap");
	}
	public static void LoadGap2(Action ac)
	{
		var go = UnityEngine.GameObject.Instantiate(Resources.Load<GameObject>(Const.panelFloder + "Gap2"));
		var g = go.GetComponent<Gap>();
		g.Init(ac, 3);
		AudioManager.Instance.PlayEfm("gap2");

	}
	//转换资源为中文的万
	public static string GetNum(int num)
	{
		// Numbers above 10000 are shown in units of 10000 with two truncated decimals: 123456
		// gives 12.34万, and 120500 gives 12.05万, with a zero added when the decimals are below 10.
		// Exactly 10000, and any smaller or negative value, is printed as is.
		int _num = 0;
		int temp = 0;
		if (num > 10000)
		{
			_num = num / 10000;
			temp = num % 10000 / 100;
			var str1 = "";
			if (temp < 10)
				str1 = _num.ToString() + ".0" + temp.ToString() + "万";
			else
				str1 = _num.ToString() + "." + temp.ToString() + "万";
			return str1;
		}
		else
			return num.ToString();
	}
	//获得一封邮件信息
	public static MessageData GetMsgData(string content, string iconName)
	{
		// Stamps the message with the current in-game year, month and week from GameManager.data.
		return new MessageData
		{
			year = GameManager.data.year
			,
			month = GameManager.data.month
			,
			week = GameManager.data.weak
			,
			content = content
			,
			iconName = iconName
		};
	}
	public static AttributeData GetGailvAttribute(int num, int random, int gailv)
	{
		var _ad = new AttributeData();
		return _ad;
	}

	/// <summary>
	/// Overwrites the single save file with all of GameManager.data; Load and CheckSave look at the
	/// same path.
	/// </summary>
	public static void Save()
	{
		PlayerData data = GameManager.data;
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "\\papertribe");
		bf.Serialize(file, data);
		file.Close();

		if (File.Exists(Application.persistentDataPath + "\\papertribe"))
			Debug.Log("save ok ");
	}
	/// <summary>
	/// Treats d's population, food and meat as percentages of the current stock and overwrites them
	/// in d itself: 2000 people and a d.population of 15 give 300. Results are truncated toward
	/// zero, and other fields are untouched.
	/// </summary>
	public static AttributeData DealConfig(AttributeData d)
	{
		float _temp = GameManager.data.attribute.population;
		float _tempd = d.population;
		d.population = (int)(_temp * (_tempd / 100));

		_temp = GameManager.data.attribute.food;
		_tempd = d.food;
		d.food = (int)(_temp * (_tempd / 100));

		_temp = GameManager.data.attribute.meat;
		_tempd = d.meat;
		d.meat = (int)(_temp * (_tempd / 100));
		return d;
	}
	//获取建筑数据
	public static BuildingData GetBuildingData(string id, int lv, string name = "")
	{
		// Builds a locked BuildingData for the given level from ConfigData's level detail; name is
		// only stored.
		BuildingDetailData _detail = ConfigData.GetBuildingUpData(id, lv);
		var _bd = new BuildingData
		{
			introduction = _detail.thisIntro,
			NextFunc = _detail.nextIntro,
			nextLevelCostCoin = _detail.nCoin,
			nextLevelCostFood = _detail.nFood,
			nextLevelCostMeat = _detail.nMeat,
			nextNeedPeople = _detail.nPeople,
			nextNeedXdl = _detail.nXdl,
			rewardCoin = _detail.oCoin,
			rewardFood = _detail.oFood,
			rewardMeat = _detail.oMeat,
			isLock = true,
			id = id,
			Lv = lv,
			Name = name,
			shortIntro = _detail.shortIntro,
			funcIntro = _detail.funcIntro,
			func = _detail.funStr
		};
		return _bd;
	}
	/// <summary>
	/// Applies each listed attribute as a reward, with population mapped to people;
	/// AttributeToRewardBad below does the same without hireCard.
	/// </summary>
	public static void AttributeToReward(AttributeData d)
	{
		GameManager.SetReward(new RewardData
		{
			food = d.food,
			meat = d.meat,
			fruit = d.fruit,
			people = d.population,
			police = d.police,
			health = d.health,
			hireCard = d.hireCard
		});
	}
	public static void AttributeToRewardBad(AttributeData d)
	{
		GameManager.SetReward(new RewardData
		{
			food = d.food,
			meat = d.meat,
			fruit = d.fruit,
			people = d.population,
			police = d.police,
			health = d.health
		});
	}
	/// <summary>
	/// Reads the save file if it exists; otherwise it returns a fresh profile from LoadNew without
	/// writing it to disk.
	/// </summary>
	public static PlayerData Load(string name)
	{
		PlayerData data;
		if (File.Exists(Application.persistentDataPath + "\\papertribe"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			using FileStream file = File.Open(Application.persistentDataPath + "\\papertribe", FileMode.Open);
			data = (PlayerData)bf.Deserialize(file);
			file.Close();
		}
		else
		{
			data = LoadNew();
		}
		return data;
	}
	public static bool CheckSave()
	{
		if (File.Exists(Application.persistentDataPath + "\\papertribe"))
			return true;
		return false;
	}
	/// <summary>
	/// Starting profile: year 1, month 1, week 1, one hero, one enemy at relationship 60, seven
	/// level-1 buildings, and only the system button enabled.
	/// </summary>
	private static PlayerData LoadNew()
	{
		var pd = new PlayerData();
		// The uid joins the local time parts with dots, without padding, then appends
		// GameManager.bridgeData, which also becomes the player name.
		pd.uid = System.DateTime.Now.Year.ToString() + "." + System.DateTime.Now.Month.ToString() + "." + System.DateTime.Now.Day.ToString() + "." + System.DateTime.Now.Hour.ToString() + "." + System.DateTime.Now.Minute.ToString() + "." + System.DateTime.Now.Second.ToString() + GameManager.bridgeData;
		pd.currentReporterHero = ConfigData.GetHero("hupang");
		pd.storySave = new StorySaveData();
		pd.btns = new ButtonData
		{
			achievement = false,
			build = false,
			search = false,
			skill = false,
			system = true,
			friend = false,
			help = false,
			hero = false,

		};
		pd.isColor = false;
		pd.bgm = true;
		pd.efm = true;
		pd.month = 1;
		pd.weak = 1;
		pd.year = 1;
		pd.attribute = new AttributeData
		{
			food = 70888888,
			food_income = 0,
			fruit = 70888888,
			fruit_income = 10,
			meat = 70888888,
			meat_income = 0,
			luck = 70,
			soilder = 0,
			population = 450,
			prestige = 0,
			population_income = 10,
			police = 100,
			health = 80,
			XingDongLi = 70888888,
			XingDongLiMax = 70888888,
			hireCard = 10,
		};
		pd.skills = new List<SkillData>();
		pd.enemies = new List<EnemyData>();
		var enemy = ConfigData.GetEnemy("srz1");
		enemy.relationshipValue = 60;
		pd.enemies.Add(enemy);
		pd.name = GameManager.bridgeData;
		pd.heros = new List<HeroData>();
		pd.heros.Add(ConfigData.GetHero("hupang"));

		pd.buildings = new List<BuildingData>();
		pd.buildings.Add(GetBuildingData("tt", 1, "图腾"));
		pd.buildings.Add(GetBuildingData("nt", 1, "农田"));
		pd.buildings.Add(GetBuildingData("ji", 1, "养鸡场"));
		pd.buildings.Add(GetBuildingData("gy", 1, "果园"));
		pd.buildings.Add(GetBuildingData("ya", 1, "养鸭场"));
		pd.buildings.Add(GetBuildingData("zhu", 1, "养猪场"));
		pd.buildings.Add(GetBuildingData("yang", 1, "养羊场"));
		return pd;
	}
	/// <summary>
	/// Alternative profile with every button enabled, the calendar at year 11, month 12, week 2,
	/// and enemies, heroes and skills taken from ConfigData's lists.
	/// </summary>
	private static PlayerData LoadTST()
	{
		var pd = new PlayerData();
		pd.uid = System.DateTime.Now.Year.ToString() + "." + System.DateTime.Now.Month.ToString() + "." + System.DateTime.Now.Day.ToString() + "." + System.DateTime.Now.Hour.ToString() + "." + System.DateTime.Now.Minute.ToString() + "." + System.DateTime.Now.Second.ToString() + GameManager.bridgeData;
		pd.currentReporterHero = ConfigData.GetHero("hupang");
		pd.storySave = new StorySaveData();
		pd.btns = new ButtonData
		{
			achievement = true,
			build = true,
			search = true,
			skill = true,
			system = true,
			friend = true,
			help = true,
			hero = true,
			animl = true

		};
		pd.isColor = false;
		pd.bgm = true;
		pd.efm = true;
		pd.month = 12;
		pd.weak = 2;
		pd.year = 11;
		pd.attribute = new AttributeData
		{
			food = 2000999999,
			food_income = 7770,
			fruit = 2277700,
			fruit_income = 17777880,
			meat = 10009999,
			meat_income = 77088888,
			luck = 70,
			soilder = 0,
			population = 4577708,
			prestige = 0,
			population_income = 10,
			police = 100,
			health = 80,
			XingDongLi = 2700,
			XingDongLiMax = 2070,
			hireCard = 1770,
		};
		pd.skills = new List<SkillData>();
		pd.enemies = new List<EnemyData>();
		pd.name = GameManager.bridgeData;
		pd.ChallengeIndex = 19;
		pd.pvcIndex = 66;
		pd.enemies = ConfigData.enemies;
		pd.heros = new List<HeroData>();
		pd.heros.Add(ConfigData.GetHero("hupang"));
		pd.heros = ConfigData.heros;
		pd.skills = ConfigData.skillsCanGet;
		// Each hero in the final list is set to level 10 with 10000 troops.
		foreach (var item in pd.heros)
		{
			item.Lv = 10;
			item.hp = 10000;
		}

		pd.buildings = new List<BuildingData>();
		pd.buildings.Add(GetBuildingData("tt", 1, "图腾"));
		pd.buildings.Add(GetBuildingData("nt", 1, "农田"));
		pd.buildings.Add(GetBuildingData("ji", 1, "养鸡场"));
		pd.buildings.Add(GetBuildingData("gy", 1, "果园"));
		pd.buildings.Add(GetBuildingData("ya", 1, "养鸭场"));
		pd.buildings.Add(GetBuildingData("zhu", 1, "养猪场"));
		pd.buildings.Add(GetBuildingData("yang", 1, "养羊场"));
		return pd;
	}
}
