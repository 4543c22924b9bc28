/*
 * Floating number that rises 0.3 units per second and is destroyed after 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageUI : MonoBehaviour {

	public Text txt;

	public void Init(int num) {
		// Zero or more is damage shown as minus; a negative num is healing shown green with a
		// plus.
		if (num >= 0) {
			txt.text = "-" + num;
		} else {
			int val = Mathf.Abs(num);
			txt.color = Color.green;
			txt.text = "+" + val;
		}



		Destroy(gameObject, 1.5f);
	}

	private void Update() {
		transform.Translate(Vector3.up * Time.deltaTime * 0.3f);
	}

}
