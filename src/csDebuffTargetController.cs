/*
 * Tracks up to four debuffs shown as icon slots, keeping three parallel records per slot: the
 * sprite in mDebuffSprite, the type in mDebuffType and the class in mDebuffClass. mOnDebuff counts
 * the filled slots. OnEnable sizes the two string lists to four, which OnDebuff and OffDebuff need
 * before they index them. OnDebuff fills the next free slot or, when all four are used, drops the
 * oldest; OffDebuff removes a slot and moves every later entry down by one, so filled slots stay
 * packed from slot 0. GetDebuff and GetDebuffClass hand out copies of the records.
 */
using UnityEngine;
using System.Collections.Generic;


public class csDebuffTargetController : MonoBehaviour {

    /// <summary>
    /// Must hold at least four sprites, since indexes 0 to 3 are used directly.
    /// </summary>
    public List<UISprite> mDebuffSprite = new List<UISprite>();
    List<string> mDebuffType = new List<string>();
    List<string> mDebuffClass = new List<string>();

    /// <summary>
    /// Number of filled slots, 0 to 4. It selects the branch in OnDebuff, and OffDebuff sets it
    /// according to the branch it takes.
    /// </summary>
    int mOnDebuff = 0;

    void OnEnable () 
    {
        // The guard keeps repeated enables from growing the lists past four entries, so the
        // records persist across disable and enable.
        if(mDebuffType.Count == 0)
        {
            mDebuffType.Add(string.Empty);
            mDebuffType.Add(string.Empty);
            mDebuffType.Add(string.Empty);
            mDebuffType.Add(string.Empty);

            mDebuffClass.Add(string.Empty);
            mDebuffClass.Add(string.Empty);
            mDebuffClass.Add(string.Empty);
            mDebuffClass.Add(string.Empty);
        }
    }

    /// <summary>
    /// Returns the slot the debuff was placed in (0 to 3), or 4 when all slots were already full
    /// and the oldest was dropped. A type already present in any slot changes nothing and also
    /// returns 0, the same value as a placement in slot 0.
    /// </summary>
    public int OnDebuff(string _type,string _spritename,string _class)
    {
        //이미걸려있지
        if(mDebuffType.Contains(_type) == false)
        {
            if(mOnDebuff == 0)
            {
                // Each branch sets the active state of all four sprites to match the new count,
                // not only that of the slot being filled.
                mDebuffSprite[0].gameObject.SetActive(true);
                mDebuffSprite[1].gameObject.SetActive(false);
                mDebuffSprite[2].gameObject.SetActive(false);
                mDebuffSprite[3].gameObject.SetActive(false);

                mDebuffSprite[0].spriteName = _spritename;
                mOnDebuff = 1;

                mDebuffType[0] = _type;
                mDebuffClass[0] = _class;

                return 0;
            }
            else if(mOnDebuff == 1)
            {
                mDebuffSprite[0].gameObject.SetActive(true);
                mDebuffSprite[1].gameObject.SetActive(true);
                mDebuffSprite[2].gameObject.SetActive(false);
                mDebuffSprite[3].gameObject.SetActive(false);

                mDebuffSprite[1].spriteName = _spritename;
                mOnDebuff = 2;

                mDebuffType[1] = _type;
                mDebuffClass[1] = _class;

                return 1;
            }
            else if(mOnDebuff == 2)
            {
                mDebuffSprite[0].gameObject.SetActive(true);
                mDebuffSprite[1].gameObject.SetActive(true);
                mDebuffSprite[2].gameObject.SetActive(true);
                mDebuffSprite[3].gameObject.SetActive(false);

                mDebuffSprite[2].spriteName = _spritename;
                mOnDebuff = 3;

                mDebuffType[2] = _type;
                mDebuffClass[2] = _class;

                return 2;
            }
            else if(mOnDebuff == 3)
            {
                mDebuffSprite[0].gameObject.SetActive(true);
                mDebuffSprite[1].gameObject.SetActive(true);
                mDebuffSprite[2].gameObject.SetActive(true);
                mDebuffSprite[3].gameObject.SetActive(true);

                mDebuffSprite[3].spriteName = _spritename;
                mOnDebuff = 4;

                mDebuffType[3] = _type;
                mDebuffClass[3] = _class;

                return 3;
            }
            else if(mOnDebuff == 4)
            {
                // All slots are full, so names, types and classes shift left together, dropping
                // slot 0, and the new debuff goes into slot 3. For example, A,B,C,D plus E gives
                // B,C,D,E.
                mDebuffSprite[0].gameObject.SetActive(true);
                mDebuffSprite[1].gameObject.SetActive(true);
                mDebuffSprite[2].gameObject.SetActive(true);
                mDebuffSprite[3].gameObject.SetActive(true);

                mDebuffSprite[0].spriteName = mDebuffSprite[1].spriteName;
                mDebuffSprite[1].spriteName = mDebuffSprite[2].spriteName;
                mDebuffSprite[2].spriteName = mDebuffSprite[3].spriteName;
                mDebuffSprite[3].spriteName = _spritename;


                mDebuffType[0] = mDebuffType[1];
                mDebuffType[1] = mDebuffType[2];
                mDebuffType[2] = mDebuffType[3];
                mDebuffType[3] = _type;

                mDebuffClass[0] = mDebuffClass[1];
                mDebuffClass[1] = mDebuffClass[2];
                mDebuffClass[2] = mDebuffClass[3];
                mDebuffClass[3] = _class;

                return 4;
            }
        }

        return 0;
    }

    /// <summary>
    /// Acts only when _type is present in some slot; it does not check that the type sits at
    /// _index. How many entries follow _index is read from the sprites' active states, not from
    /// mOnDebuff. An _index outside 0 to 3 does nothing.
    /// </summary>
    public void OffDebuff(int _index,string _type)
    {
        if(mDebuffType.Contains(_type))
        {
            if(_index == 3)//마지막
            {
                mDebuffSprite[3].gameObject.SetActive(false);
                mOnDebuff = 3;

                mDebuffType[3] = string.Empty;
                mDebuffClass[3] = string.Empty;
            }
            else if(_index == 2)
            {
                // A filled slot 3 moves down into slot 2 and slot 3 is hidden, leaving three of
                // the four entries.
                if(mDebuffSprite[3].gameObject.activeSelf)
                {
                    mDebuffSprite[2].spriteName = mDebuffSprite[3].spriteName;
                    mDebuffSprite[3].gameObject.SetActive(false);
                    mOnDebuff = 3;
                
                    mDebuffType[2] = mDebuffType[3];
                    mDebuffType[3] = string.Empty;

                    mDebuffClass[2] = mDebuffClass[3];
                    mDebuffClass[3] = string.Empty;
                }
                else
                {
                    mDebuffSprite[2].gameObject.SetActive(false);
                    mOnDebuff = 2;

                    mDebuffType[2] = string.Empty;
                    mDebuffClass[2] = string.Empty;
                }
            }
            else if(_index == 1)
            {
                // Example: with A,B,C filled, OffDebuff(1, "B") finds slot 2 active and slot 3
                // inactive, moves C into slot 1, hides slot 2 and sets the count to 2.
                if(mDebuffSprite[2].gameObject.activeSelf)
                {
                    if(mDebuffSprite[3].gameObject.activeSelf)
                    {
                        mDebuffSprite[1].spriteName = mDebuffSprite[2].spriteName;
                        mDebuffSprite[2].spriteName = mDebuffSprite[3].spriteName;
                        mDebuffSprite[3].gameObject.SetActive(false);
                        mOnDebuff = 3;
                   
                        mDebuffType[1] = mDebuffType[2];
                        mDebuffType[2] = mDebuffType[3];
                        mDebuffType[3] = string.Empty;

                        mDebuffClass[1] = mDebuffClass[2];
                        mDebuffClass[2] = mDebuffClass[3];
                        mDebuffClass[3] = string.Empty;
                    }
                    else
                    {
                        mDebuffSprite[1].spriteName = mDebuffSprite[2].spriteName;
                        mDebuffSprite[2].gameObject.SetActive(false);
                        mOnDebuff = 2;
                
                        mDebuffType[1] = mDebuffType[2];
                        mDebuffType[2] = string.Empty;

                        mDebuffClass[1] = mDebuffClass[2];
                        mDebuffClass[2] = string.Empty;
                    }
                }
                else
                {
                    mDebuffSprite[1].gameObject.SetActive(false);
                    mOnDebuff = 1;

                    mDebuffType[1] = string.Empty;
                    mDebuffClass[1] = string.Empty;
                }
            }
            else if(_index == 0)
            {
                // Removal compacts later entries downward, so an index returned earlier by
                // OnDebuff may afterwards refer to a different debuff.
                if(mDebuffSprite[1].gameObject.activeSelf)
                {
                    if(mDebuffSprite[2].gameObject.activeSelf)
                    {
                        if(mDebuffSprite[3].gameObject.activeSelf)
                        {
                            // Only sprite names are copied down; slots 0 to 2 stay active and just
                            // the last slot is hidden.
                            mDebuffSprite[0].spriteName = mDebuffSprite[1].spriteName;
                            mDebuffSprite[1].spriteName = mDebuffSprite[2].spriteName;
                            mDebuffSprite[2].spriteName = mDebuffSprite[3].spriteName;
                            mDebuffSprite[3].gameObject.SetActive(false);
                            mOnDebuff = 3;

                            mDebuffType[0] = mDebuffType[1];
                            mDebuffType[1] = mDebuffType[2];
                            mDebuffType[2] = mDebuffType[3];
                            mDebuffType[3] = string.Empty;

                            mDebuffClass[0] = mDebuffClass[1];
                            mDebuffClass[1] = mDebuffClass[2];
                            mDebuffClass[2] = mDebuffClass[3];
                            mDebuffClass[3] = string.Empty;

                        }
                        else
                        {
                            mDebuffSprite[0].spriteName = mDebuffSprite[1].spriteName;
                            mDebuffSprite[1].spriteName = mDebuffSprite[2].spriteName;
                            mDebuffSprite[2].gameObject.SetActive(false);
                            mOnDebuff = 2;

                            mDebuffType[0] = mDebuffType[1];
                            mDebuffType[1] = mDebuffType[2];
                            mDebuffType[2] = string.Empty;

                            mDebuffClass[0] = mDebuffClass[1];
                            mDebuffClass[1] = mDebuffClass[2];
                            mDebuffClass[2] = string.Empty;
                        }
                    }
                    else
                    {
                        mDebuffSprite[0].spriteName = mDebuffSprite[1].spriteName;
                        mDebuffSprite[1].gameObject.SetActive(false);
                        mOnDebuff = 1;

                        mDebuffType[0] = mDebuffType[1];
                        mDebuffType[1] = string.Empty;

                        mDebuffClass[0] = mDebuffClass[1];
                        mDebuffClass[1] = string.Empty;
                    }
                }
                else
                {
                    // Nothing follows slot 0, so the only debuff is removed and the count drops to
                    // 0.
                    mDebuffSprite[0].gameObject.SetActive(false);
                    mOnDebuff = 0;

                    mDebuffType[0] = string.Empty;
                    mDebuffClass[0] = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Returns a new list, so changes by the caller leave the stored records untouched. It always
    /// has four entries, with string.Empty for unused slots.
    /// </summary>
    public List<string> GetDebuff()
    {
        return new List<string>(mDebuffType);
    }

    public List<string> GetDebuffClass()
    {
        return new List<string>(mDebuffClass);
    }
}
