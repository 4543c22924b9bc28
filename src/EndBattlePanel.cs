/*
 * Turns a BattleData into the result screen: 胜利 or 失败, experience, endStr, then each side's heroes
 * as name plus hp; Back returns to main through Util.LoadGap and plays gapover.
 */
using UnityEngine;
using UnityEngine.UI;

//战斗结算
public class EndBattlePanel : PanelBase {

	public Text resultTxt;
	public Text contentTxt;
	public Button backBtn;

	public override void Refresh(object data) {
		BattleData d = data as BattleData;
		resultTxt.text = d.isWin ? "胜利" : "失败";
		string s = "获得经验：" + d.ownExp + "\n" + d.endStr + "我方出战：";
		foreach (DotData h in d.mes) {
			s += h.data.Name + h.data.hp + "人 ";
		}
		s += "\n敌方出战：";
		foreach (DotData h in d.enemies) {
			s += h.data.Name + h.data.hp + "人 ";
		}
		contentTxt.text = s;
		// Clearing first keeps a second Refresh from stacking another back action.
		backBtn.onClick.RemoveAllListeners();
		backBtn.onClick.AddListener(() => {
			Util.LoadGap(() => {
				UnityEngine.SceneManagement.SceneManager.LoadScene("main");
				AudioManager.Instance.PlayEfm("gapover");
			});
		});
	}
}
