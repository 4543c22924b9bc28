/*
 * Shows one hero's name, hp over maxHp and icon, and makes the recruit button open GetSoilderPanel
 * with that same hero.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroDetailPanel : PanelBase {

	public static HeroDetailPanel Instance;
	public Text nameTxt;
	public Text hpTxt;
	public RawImage img;
	public Button soilderBtn;//征兵

	private void Awake() {
		Instance = this;
	}

	public override void Refresh(object data) {
		HeroData h = data as HeroData;
		nameTxt.text = h.Name;
		hpTxt.text = h.hp + "/" + h.maxHp;
		img.texture = Resources.Load<Texture>(Const.heroIconFloderPath + h.id);
		// Cleared first, so refreshing leaves a single listener.
		soilderBtn.onClick.RemoveAllListeners();
		soilderBtn.onClick.AddListener(() => {
			UIManager.ShowPanel(PanelType.GetSoilderPanel, h);
		});
	}
}
