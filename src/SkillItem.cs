/*
 * Shows a skill's name next to the icon of the hero who has it, loaded by hero id.
 */
using UnityEngine;
using UnityEngine.UI;

//战斗界面的技能列表
public class SkillItem : MonoBehaviour {

	public Text skillName;
	public RawImage heroIcon;

	public void Init(SkillData d, string heroId) {
		skillName.text = d.Name;
		heroIcon.texture = Resources.Load<Texture>(Const.heroIconFloderPath + heroId);
	}
}
