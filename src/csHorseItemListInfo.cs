/*
 * Holds a public list of horse button components.
 */
using System.Collections.Generic;
using UnityEngine;

public class csHorseItemListInfo : MonoBehaviour
{
    public List<csHorseButtonInfo> mHorseItemListInfo = new List<csHorseButtonInfo>();
}
