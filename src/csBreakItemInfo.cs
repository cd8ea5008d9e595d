/*
 * Holds references to one item slot's sprite, class sprite and count label.
 */
using UnityEngine;

public class csBreakItemInfo : MonoBehaviour
{
    public UISprite mItemSprite = null;
    public UISprite mClassSprite = null;
    public UILabel mCountLabel = null;
}
