/*
 * Battle monster that walks toward mGoalPosition and reacts to hits with a short knockback or a
 * fast charge to x = 3.6. It flies back and spins after death. CustomUpdate runs one movement mode
 * per frame in this order: death, charge, normal walk, then knockback. HitKnockBack chooses charge
 * or knockback, HitSetDamage updates HP and its display, and MonsterDie starts the death state,
 * which removes the object after one second or sooner if it reaches the goal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.ootii.Messages;

public class csBattleMonsterChicken : csBattleMonsterBase 
{
    #region Normal Variable
    public csBattleGameController mBattleController;

    public float mSpeed = 2.0f;
    /// <summary>
    /// Walk target; the death flight also moves toward this point.
    /// </summary>
    public Vector3 mGoalPosition = new Vector3(-5, 0, 0);
    public int mMaxHp;
    
    public UISlider mHpProgress;
    public UILabel mHpLabel;
    public Animator mMoveAnim;

    public GameObject mSpriteObject;
    public SpriteShatter.Shatter mShatter;
    public bool mIsBoss;
    public bool mChargeMode;

    private bool mIsDie = false;
    public bool mIsPlay = true;

    public Vector3 mKnockBackPos = Vector3.zero;
    /// <summary>
    /// While true, normal walking is paused until the monster reaches mKnockBackPos.
    /// </summary>
    private bool mIsKnockBack=false;
    #endregion

    #region Random Rotation
    public float rotationsPerMinute = 10f;
    #endregion

    #region Base
    public override void CustomStart()
    {
        base.CustomStart();
        // The random spin speed is made negative, so the death spin always turns in the negative z
        // direction.
        this.rotationsPerMinute = UnityEngine.Random.Range(10f, 20f);
        this.rotationsPerMinute *= -1f;
    }

    public override void CustomUpdate()
    {
        if (this.mIsPlay == true)
        {
            base.CustomUpdate();


            if (this.mIsDie == true)
            {
                // A dying monster moves at a fixed 5 units per second, whatever mSpeed is.
                Vector2 newGoalPosition = Vector2.MoveTowards(new Vector3(this.transform.localPosition.x, this.transform.localPosition.y), mGoalPosition, Time.deltaTime * 5f);
                this.transform.localPosition = new Vector3(newGoalPosition.x, newGoalPosition.y, 0);
                float distance = Vector2.Distance(this.transform.localPosition, this.mGoalPosition);

                if (distance < 0.5f)
                {
                    this.DestroyObect();
                }

                // The sprite turns 6 degrees per second for each rotation per minute; for example,
                // -15 gives -90 degrees per second.
                this.mSpriteObject.transform.Rotate(new Vector3(0,0, 6.0f * this.rotationsPerMinute * Time.deltaTime));
                return;
            }

            if (mChargeMode == true)
            {
                // Charge moves straight along x to 3.6, keeping y, at 20 units per second, and
                // ends within 0.1 of that point.
                Vector2 newGoalPosition = Vector2.MoveTowards(new Vector3(this.transform.localPosition.x, this.transform.localPosition.y), new Vector2(3.6f, this.transform.localPosition.y), Time.deltaTime * 20f);
                this.transform.localPosition = new Vector3(newGoalPosition.x, newGoalPosition.y, 0);
                float distance = Vector2.Distance(this.transform.localPosition, new Vector2(3.6f, this.transform.localPosition.y));

                if (distance < 0.1f)
                {
                    mChargeMode = false;
                }
            }
            else 
            {
                if (mIsKnockBack == false)
                {
                    Vector2 newGoalPosition = Vector2.MoveTowards(new Vector3(this.transform.localPosition.x, this.transform.localPosition.y), mGoalPosition, Time.deltaTime * this.mSpeed);
                    this.transform.localPosition = new Vector3(newGoalPosition.x, newGoalPosition.y, 0);
                    float distance = Vector2.Distance(this.transform.localPosition, this.mGoalPosition);

                    // On reaching the goal the monster wraps back to x = 5 on the same row, so it
                    // keeps walking across instead of stopping.
                    if (distance < 0.5f)
                    {
                        this.transform.localPosition = new Vector3(5, this.transform.localPosition.y, 0);
                    }
                    return;
                }

                if ( this.mIsKnockBack ==true ) 
                {
                    // Knockback returns at mSpeed and uses a tighter 0.01 stop distance than
                    // walking does.
                    Vector2 newGoalPosition = Vector2.MoveTowards(new Vector3(this.transform.localPosition.x, this.transform.localPosition.y), this.mKnockBackPos, Time.deltaTime * this.mSpeed);
                    this.transform.localPosition = new Vector3(newGoalPosition.x, newGoalPosition.y, 0);
                    float distance = Vector2.Distance(this.transform.localPosition, this.mKnockBackPos);

                    if (distance < 0.01f)
                    {
                        this.mIsKnockBack = false;
                    }
                }

            }
            

            
        }
    }
    #endregion

    #region Damage Effect
    public override void DamageLabelEffect(string _damage, bool _cri)
    {
        GameObject damageObject = null;

        if (_cri == true)
        {
            damageObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("CriDamageLable");
        }
        else
        {
            damageObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("DamageLable");
        }
        
        damageObject.GetComponent<UIFollowTarget>().target = this.mDamageLabelPosObj.transform;
        damageObject.GetComponent<UIFollowTarget>().uiCamera = this.mBattleController.mUiCam;
        damageObject.GetComponent<UIFollowTarget>().gameCamera = this.mBattleController.mGameCam;
        damageObject.GetComponent<UIFollowTarget>().mOnecFollow = true;

        // Damage labels are grouped under the battle's heal parent and follow the monster's label
        // anchor on screen.
        damageObject.transform.parent = this.mBattleController.mHealParent.transform;
        damageObject.transform.localScale = new Vector3(1, 1, 1);
        damageObject.GetComponentInChildren<UILabel>().text = _damage;
    }
    #endregion 

    public override void HitKnockBack(bool _charge)
    {
        if (_charge == true)
        {
            mChargeMode = true;
        }
        else
        {
            // A normal hit pushes the monster 0.8 units in +x from where it is now.
            this.mKnockBackPos = new Vector3(this.transform.localPosition.x + 0.8f, this.transform.localPosition.y, this.transform.localPosition.z);
            this.mIsKnockBack = true;
        }

        this.mMoveAnim.SetTrigger("hit");
    }

    #region Speed
    public void SetSpeed(float _value)
    {
        this.mSpeed = _value;
    }
    #endregion

    #region Listener
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        base.Listener(_tag, _info, null);
    }
    #endregion

    #region DestroyObect
    void DestroyObect()
    {
        GameObject.Destroy(this.gameObject);
    }
    #endregion

    #region
    /// <summary>
    /// Reports visible only while the object is active and its local position is within ±450 on x
    /// and ±300 on y.
    /// </summary>
    public bool IsEnableRendering()
    {
        if (this.gameObject.activeSelf == false)
        {
            return false;
        }

        if (this.transform.localPosition.x > 450 || this.transform.localPosition.y > 300 || this.transform.localPosition.x < -450 || this.transform.localPosition.y < -300)
        {
            return false;
        }

        return true;
    }
    #endregion

    #region Monster Life
    public virtual void MonsterDie()
    {
        this.mIsDie = true;
        // When there is a text label, only the slider is hidden; otherwise the slider's parent
        // object is destroyed.
        if ( this.mHpLabel != null)
        {
            this.mHpProgress.gameObject.SetActive(false);
        }
        else
        {
            GameObject.Destroy( this.mHpProgress.transform.parent.gameObject);
        }
       

        this.mShatter.shatter();
        // Invoke finds DestroyObject by its string name, so renaming that method breaks this
        // delayed removal.
        this.Invoke("DestroyObject", 1.0f);
    }

    void DestroyObject()
    {
        GameObject.Destroy(this.gameObject);
    }

    public bool IsMonsterDie()
    {
        return this.mIsDie;
    }
    #endregion

    #region Hit
    public override int HitSetDamage(int _damage)
    {
        // HP is not clamped, so it can go below zero, and that value is both shown and returned.
        // mMaxHp must be nonzero for the slider ratio to make sense.
        this.mEnemyHp -= _damage;
        if( this.mHpLabel != null )
        {
            this.mHpLabel.text = this.mEnemyHp.ToString() + "/" + this.mMaxHp.ToString();
        }
        
        this.mHpProgress.value = ((float)this.mEnemyHp / (float)this.mMaxHp);
       
        return this.mEnemyHp;
    }
    #endregion
}
