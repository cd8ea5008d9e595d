/*
 * Holds a list of item button components for one group.
 */
using UnityEngine;
using System.Collections.Generic;

public class csWeaponItemListInfo : MonoBehaviour {

	public List<csWeaponItemInfo> mItemInfoList = new List<csWeaponItemInfo>();
}
