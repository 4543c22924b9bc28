// Stand-in for DOTween's DOTweenAnimation: moves its transform from where it stands to endValue
// over duration seconds of game time.
using UnityEngine;

namespace DG.Tweening {

	public class DOTweenAnimation : MonoBehaviour {
		public Vector3 endValue;
		public float duration = 1;
		Vector3 start;
		float timer;
		bool playing;

		void Awake() {
			start = transform.position;
		}

		public void DORestart() {
			timer = 0;
			playing = true;
			transform.position = start;
		}

		public void DORewind() {
			playing = false;
			transform.position = start;
		}

		void Update() {
			if (!playing) return;
			timer += Time.deltaTime;
			float k = timer >= duration ? 1 : timer / duration;
			transform.position = start + (endValue + start * -1) * k;
			playing = k < 1;
		}
	}
}
