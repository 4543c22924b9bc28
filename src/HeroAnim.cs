/*
 * Maps an AnimState to an Animator trigger, getting the Animator on each call; a state with no
 * case fires nothing.
 */
using UnityEngine;

public class HeroAnim : MonoBehaviour {

	public void ChangeState(AnimState tp) {

		switch (tp) {
			case AnimState.idle:
				GetComponent<Animator>().SetTrigger("idle");
				break;
			case AnimState.attack:
				GetComponent<Animator>().SetTrigger("idle");
				break;
			case AnimState.moveTo:
				GetComponent<Animator>().SetTrigger("walk");
				break;
			case AnimState.moveBack:
				GetComponent<Animator>().SetTrigger("back");
				break;
			case AnimState.dead:
				GetComponent<Animator>().SetTrigger("dead");
				break;
			default:
				break;
		}
	}



}
