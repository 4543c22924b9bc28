/*
 * Each press steps the speed 1 → 2 → 5 → 1, setting Time.timeScale and the label.
 */
using UnityEngine;

public partial class BattleManager {

	int[] speeds = { 1, 2, 5 };

	//切换战斗速度
	public void SpeedBtn() {
		currentSpeedIndex = (currentSpeedIndex + 1) % speeds.Length;
		Time.timeScale = speeds[currentSpeedIndex];
		timeSpeedTxt.text = "x" + speeds[currentSpeedIndex];
	}
}
