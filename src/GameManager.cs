/*
 * Keeps static state that survives scene loads: the save in data, plus bridge fields passing the
 * player name, the chosen fight and battle results between scenes. SetReward adds a reward to the
 * save's resources.
 */
using UnityEngine;

//主场景的入口，跨场景的数据放在这里
public class GameManager : MonoBehaviour {

	public static PlayerData data;
	public static string bridgeData;//玩家名字
	public static object enemyBridgeData;//出战的敌人 EnemyData
	public static object meBridgeData;//出战的英雄 List<DotData>
	public static string BattleOverBridgeData;//撤退结果
	public static SkillData BattleOverBridgeDataskill;//首次击败神兽的奖励

	private void Awake() {
		// Loads only once, so returning to main keeps the save already in memory.
		if (data == null) {
			data = Util.Load(bridgeData);
		}
	}

	public static void SetReward(RewardData r) {
		data.attribute.food += r.food;
		data.attribute.meat += r.meat;
		data.attribute.fruit += r.fruit;
		data.attribute.population += r.people;
		data.attribute.police += r.police;
		data.attribute.health += r.health;
		data.attribute.hireCard += r.hireCard;
	}

	public static BossData GetBoss(int lv) {
		foreach (BossData b in ConfigData.bosses) {
			if (b.lv == lv) {
				return Util.CloneClass(b) as BossData;
			}
		}
		// Null when no boss has that level.
		return null;
	}
}
