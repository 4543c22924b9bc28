/*
 * Opens a panel by loading the prefab at Const.panelFloder plus the PanelType name, instantiating
 * and activating it, then passing data to its PanelBase. Init calls the panel's Refresh override.
 * ShowPop is ShowPanel for PopPanel.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIManager {

	//面板预制体放在 Const.panelFloder 下，名字与 PanelType 相同
	public static void ShowPanel(PanelType type, object data) {
		GameObject go = GameObject.Instantiate(Resources.Load<GameObject>(Const.panelFloder + type));
		go.SetActive(true);
		// GetComponent returns the first component that is a PanelBase, so a prefab with two panel
		// scripts refreshes only the first.
		go.GetComponent<PanelBase>().Init(data);
	}

	public static void ShowPop(PopData d) {
		ShowPanel(PanelType.PopPanel, d);
	}
}

public class PanelBase : MonoBehaviour {

	public virtual void Init(object data) {
		Refresh(data);
	}

	/// <summary>
	/// Empty by default; overrides cast data with as, so data of the wrong type arrives as null.
	/// </summary>
	public virtual void Refresh(object data) {
	}
}

public class PopData {
	public bool oneButton;
	public string name;
	public string content;
	public string id;//头像
	public PopType type;
	public UnityAction ok;
	public string okText;
	public string cancelText;
	public UnityAction cancel;

	public PopData(bool oneButton, string name, string content, string id, PopType type, UnityAction ok, string okText, string cancelText, UnityAction cancel = null) {
		this.oneButton = oneButton;
		this.name = name;
		this.content = content;
		this.id = id;
		this.type = type;
		this.ok = ok;
		this.okText = okText;
		this.cancelText = cancelText;
		this.cancel = cancel;
	}
}
