/*
 * On Start, fills the hero and tribe windows, then turns results left by a battle into pops
 * fronted by the save's reporter hero: a retreat message, and a first boss kill's skill, which
 * also joins the save's skills.
 */
using UnityEngine;

public class MainPage : MonoBehaviour {

	public static MainPage Instance;
	public HeroWindow heroWindow;
	public FriendWindow friendWindow;

	private void Awake() {
		Instance = this;
	}

	private void Start() {
		heroWindow.Refresh();
		friendWindow.Refresh();
		HeroData h = GameManager.data.currentReporterHero;
		//战斗撤退的结果
		if (GameManager.BattleOverBridgeData != null) {
			UIManager.ShowPop(new PopData(true, h.Name, GameManager.BattleOverBridgeData, h.id, PopType.hero, null, "好的吧", "不了"));
			// Cleared so the pop shows once.
			GameManager.BattleOverBridgeData = null;
		}
		//首次击败神兽的奖励
		if (GameManager.BattleOverBridgeDataskill != null) {
			GameManager.data.skills.Add(GameManager.BattleOverBridgeDataskill);
			UIManager.ShowPop(new PopData(true, h.Name, "获得技能【" + GameManager.BattleOverBridgeDataskill.Name + "】", h.id, PopType.hero, null, "好的吧", "不了"));
			GameManager.BattleOverBridgeDataskill = null;
		}
	}
}
