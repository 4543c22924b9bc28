/*
 * Shows a tribe from EnemyData: its name, its relationship value, and the icon at Icon/Friend/
 * plus the tribe id.
 */
using UnityEngine;
using UnityEngine.UI;

//部落详情
public class FriendDetailPanel : PanelBase {

	public Text nameTxt;
	public Text valueTxt;
	public RawImage img;

	public override void Refresh(object data) {
		EnemyData e = data as EnemyData;
		nameTxt.text = e.Name;
		valueTxt.text = "关系值：" + e.relationshipValue;
		img.texture = Resources.Load<Texture>(Const.friendIconFloderPath + e.id);
	}
}
