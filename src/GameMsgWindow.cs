/*
 * Battle log. Each Add keeps a GameMsgData record and shows a copy of the template text item with
 * a side prefix.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMsgWindow : MonoBehaviour {

	public GameObject item;
	public GameObject itemContainer;
	public static GameMsgWindow Instance;
	public List<GameMsgData> msgs;
	/// <summary>
	/// The template is hidden so only its copies show, and a first message is added.
	/// </summary>
	private void Awake() {
		Instance = this;
		item.SetActive(false);
		msgs = new List<GameMsgData>();
		Add("情报系统已就绪",true,true);
	}

	public void Add(string d,bool isMe,bool isSKill) {
		msgs.Add(new GameMsgData() { d = d, isMe = isMe, isSkill = isSKill });
		GameObject go = Instantiate(item,itemContainer.transform);
		go.SetActive(true);
		// Enemy lines are red whether or not they are skills. Own skill lines are blue, and other
		// own lines keep the template colour.
		if (!isMe) {
			d = "【敌人】" + d;
			if (isSKill) {
				go.GetComponent<Text>().color = Color.red;
			}else {
				go.GetComponent<Text>().color = Color.red;
			}
		} else {
			d = "【己方】" + d;
			if (isSKill) {
				go.GetComponent<Text>().color = Color.blue;
			}
		}
		go.GetComponent<Text>().text = d;
	}

}

public class GameMsgData {
	public string d;
	public bool isMe;
	public bool isSkill;
}
