/*
 * Base component for battle enemies. Unity's Start and Update forward to overridable CustomStart
 * and CustomUpdate. The hero reads the attack range and calls the hit hooks, whose defaults do
 * nothing and return HP unchanged.
 */
using UnityEngine;

public class csBattleMonsterBase : csEventReceiver {
	
	// ¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤ public
    public int mEnemyHp;

    public int mMaxAtt;
    public int mMinAtt;

    public int mDef;
    public GameObject mDamageLabelPosObj;

    public bool mDebuffState;

    public GameObject mThunderPos;
    public GameObject mDeathPos;

    public string mName = string.Empty;
    public string mDebuffType = string.Empty;
    
	void Start ()
	{
        CustomStart();
	}

    void Update() 
	{
        CustomUpdate();
	}

    #region virtual Function
    public virtual void CustomStart() { }
    public virtual void CustomUpdate() { }
    public virtual int HitSetDamage(int _damage) { return mEnemyHp; }
    public virtual void HitKnockBack() { }
    public virtual void HitKnockBack(bool _charge) { }
    public virtual void DamageLabelEffect(string _damage, bool _cri) { }
    #endregion
}
