/*
 * In Start, tints the Image with a random entry from colors when isColor is set; otherwise the
 * Image is made fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomColor : MonoBehaviour {

	public Color[] colors;

	void Start() {
		if (!GameManager.data.isColor) {
			GetComponent<Image>().color = new Color(0,0,0,0);
			return;
		}
        GetComponent<Image>().color = colors[UnityEngine.Random.Range(0,colors.Length)];
	}

}
