/*
 * Holds the four slot buttons of one list row, filled by csPetWrapContent.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPetItemListInfo : MonoBehaviour 
{
	public List<csPetButtonInfo> mPetItemListInfo = new List<csPetButtonInfo>();
}
