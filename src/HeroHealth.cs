/*
 * Holds a hero's troop count during a fight, apart from the saved HeroData.
 */
using UnityEngine;

//战斗中的兵力
public class HeroHealth : MonoBehaviour {

	public int currentHp;
}
