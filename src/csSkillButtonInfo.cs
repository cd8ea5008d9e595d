/*
 * Holds a skill button's level label and lock object, with no logic of its own.
 */
using UnityEngine;

public class csSkillButtonInfo : MonoBehaviour {
	public UILabel mLvLabel;
	public GameObject mLockObj;
}
