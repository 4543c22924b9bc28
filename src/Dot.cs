/*
 * Grid cell coordinates; BattleManager matches them against DotData X and Y to place sprites.
 */
using UnityEngine;

public class Dot : MonoBehaviour {

	public int X;
	public int Y;

}
