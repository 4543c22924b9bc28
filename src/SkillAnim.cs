/*
 * Fills a skill banner with the skill name and icons from Resources, and destroys it after 2
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillAnim : MonoBehaviour {


	public Text skillName;
	public RawImage heroIcon;
	public RawImage skillIcon;

	public void Init(SkillData data,string hero) {
		skillName.text = data.Name;
		heroIcon.texture = Resources.Load<Texture>(Const.heroIconFloderPath + hero);
		// If no texture exists at the skill path, the hero icon is used in its place.
		if (Resources.Load<Texture>(Const.skillIconFlolderPath + data.picId) != null) {
			skillIcon.texture = Resources.Load<Texture>(Const.skillIconFlolderPath + data.picId);
		} else {
			skillIcon.texture = Resources.Load<Texture>(Const.heroIconFloderPath + hero);
		}
		

		Destroy(gameObject,2.0f);
	}



}
