/*
 * Fills a pop from PopData: name, text, button labels, and an icon from the tribe folder for
 * friend pops or the hero folder otherwise. A one-button pop hides cancel. Each button destroys
 * the pop and then runs its PopData action, if there is one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//弹窗，按钮先关闭弹窗再回调
public class PopPanel : PanelBase {

	public Text nameTxt;
	public Text contentTxt;
	public RawImage icon;
	public Button okBtn;
	public Text okTxt;
	public Button cancelBtn;
	public Text cancelTxt;

	public override void Refresh(object data) {
		PopData d = data as PopData;
		nameTxt.text = d.name;
		contentTxt.text = d.content;
		okTxt.text = d.okText;
		cancelTxt.text = d.cancelText;
		string floder = d.type == PopType.friend ? Const.friendIconFloderPath : Const.heroIconFloderPath;
		icon.texture = Resources.Load<Texture>(floder + d.id);
		cancelBtn.gameObject.SetActive(!d.oneButton);
		okBtn.onClick.RemoveAllListeners();
		okBtn.onClick.AddListener(() => Close(d.ok));
		cancelBtn.onClick.RemoveAllListeners();
		cancelBtn.onClick.AddListener(() => Close(d.cancel));
	}

	void Close(UnityAction ac) {
		Destroy(gameObject);
		if (ac != null) {
			ac();
		}
	}
}
