/*
 * Moves the object left at speed units per second; past x -4 it jumps to x 4 with a random
 * vertical shift of up to 0.5.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {

	public float speed = 0.5f;

	private void Update() {
		transform.Translate(Vector3.left * Time.deltaTime * speed);
		if (gameObject.transform.position.x < -4) {
			gameObject.transform.position = new Vector3(4, gameObject.transform.position.y + UnityEngine.Random.Range(-0.5f,0.5f), gameObject.transform.position.z);
		}
	}
}
