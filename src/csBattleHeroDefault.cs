/*
 * Runs the player hero in battle. CustomUpdate moves the hero each frame through one of five
 * states: death fall, charge dash, charge return, knockback, or drift back to x = 0.
 * OnTriggerEnter2D turns each enemy contact into damage in both directions. The remaining methods
 * change HP, MP and buffs and copy them to the controller's bars and labels. The charge skill is a
 * chain: HeroChargeMode spawns the charge-up effect and stores the multiplier, and Listener then
 * reacts to animation tags to start the dash and to spawn and remove streak effects. Timed modes
 * and recoveries reschedule themselves through Invoke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csBattleHeroDefault : csBattleHeroBase
{
    // ¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤ public
    public GameObject mBaseObj = null;
    public GameObject mDebuffPos = null;

    public csBattleGameController mBattleController = null;

    public Animator mMoveAnim = null;

    public GameObject mHealObject = null;
    public GameObject mHorsePos = null;

    public SpriteRenderer mRenderer_Head = null;
    public SpriteRenderer mRenderer_Body = null;
    public SpriteRenderer mRenderer_Weapon = null;

    // ¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤ private
    private int mHitEffectCount = 0;
    /// <summary>
    /// Head material captured in CustomStart so that HitLightEffect can switch back to it after a
    /// flash.
    /// </summary>
    private Material mDefaultMat = null;

	public GameObject mSpriteObject = null;
    public GameObject mSkillEffectObject = null;
    public GameObject mAttackEffectObject = null;

    /// <summary>
    /// Local-space target for the knockback and death branches of CustomUpdate. OnTriggerEnter2D
    /// and HeroDie set it.
    /// </summary>
    Vector3 mGoalPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Shared by all movement branches. Each state writes its own value (20 dash, 35 return, 7
    /// knockback, 2 drift, 5 death) before it moves.
    /// </summary>
    float mSpeed = 2f;

    /// <summary>
    /// Death spin speed in degrees per second is 6 times this value (360 / 60). With the 10–20 roll
    /// in CustomStart, that gives 60–120 degrees per second.
    /// </summary>
    public float rotationsPerMinute = 10;

    #region ******** 2014-0527 ½ºÅ³ 3¹ø »ç¿ëÇÏ¸é ¿ÀÅä¹è¼ö ·±Ä¡¿À¸§.

    /// <summary>
    /// When false, CustomUpdate movement and all collision handling are skipped.
    /// </summary>
    public bool mIsPlay = true;

    Vector3 mChargePos = Vector3.zero;
    /// <summary>
    /// Outgoing damage multiplier when mAtkBuff is set; 50 becomes 60.
    /// </summary>
    float mAtkPlus = 1.2f; 

    #endregion

    /// <summary>
    /// HP added on each AutoHeal tick.
    /// </summary>
    public int mAutoHealValue = 0;

    public bool mIsDie = false;

    #region Debuff
    List<string> mDebuff = new List<string>();
    List<string> mDebuffClass = new List<string>();
    #endregion
    #region Move 
    /// <summary>
    /// misMoving means knockback toward mGoalPosition. mFirstMove means drifting back to local x =
    /// 0 after a knockback or a charge return.
    /// </summary>
    public bool misMoving = false;
    public bool mFirstMove = false;

    #endregion
    #region LastCharge

    /// <summary>
    /// World anchor where HeroChargeMode places the Charge_0 effect.
    /// </summary>
    public GameObject mCharge_0_Pos = null;
    

    #endregion

    #region MyStatus
    public float mAddCri = 0;
    /// <summary>
    /// Critical chance in percent, compared with Random.Range(0, 100). A value of 4 crits when the
    /// roll is 0–3.
    /// </summary>
    public float mCri = 0;

    /// <summary>
    /// Multiplies both defence and attack by 5 in OnTriggerEnter2D.
    /// </summary>
    public bool mHeroBig = false;

    public int mItemBoxCount = 0;

    #region LastCharge ¸¶Áö¸·¿¡ ±Û¿¡ ¾²À»°Í
    public bool mIsFinid = false;
    #endregion
    #region ½´Æ¼ ¾ê

    /// <summary>
    /// While true, enemy contact costs no HP, shows no damage label and causes no knockback.
    /// </summary>
    public bool mSuperMode = false;
    

    /// <summary>
    /// Doubles outgoing damage until DouleModeEnd clears it.
    /// </summary>
    private bool mDoubleMode = false;
    
    /// <summary>
    /// Dash phase toward x = 3. The hero takes no contact damage in this phase.
    /// </summary>
    private bool mChargeMode = false;
    /// <summary>
    /// Return phase toward x = -3. Contact damage applies again here.
    /// </summary>
    private bool mChargeBackMode = false;
    /// <summary>
    /// Damage multiplier stored by HeroChargeMode and applied during both the dash and the return.
    /// </summary>
    private float mChargePer = 0f;


    /// <summary>
    /// Flat attack bonus computed by SetAttPlus. It is added only when the HP bar is at or below
    /// 0.3.
    /// </summary>
    float mAttPlus = 0.0f;

    /// <summary>
    /// Flat defence bonus computed by SetDefPlus. Like mAttPlus, it counts only at or below 0.3 on
    /// the HP bar.
    /// </summary>
    int mDefPlus = 0;
    /// <summary>
    /// Percent chance per enemy hit to heal 1% of the damage dealt. SetHpDrain and
    /// SettingAvatarInfo add to it.
    /// </summary>
    float mHpDrainValue = 0f;
    /// <summary>
    /// Fraction of each MP cost that is removed. SetMpValueDonw stores it as percent × 0.01.
    /// </summary>
    float mMpUseValueDown = 0f;

    bool mAtkBuff = false;

    #endregion
    #endregion

    #region GameScene
    #region  Charge
    /// <summary>
    /// Charge-up effect parented to mSkillEffectObject. It is destroyed when the dash starts.
    /// </summary>
    private GameObject mCharge_1_Object = null;
    /// <summary>
    /// Ensures the near-target Charge_2 burst spawns only once per dash. It is reset when the dash
    /// reaches its end point.
    /// </summary>
    private bool mCharge_2_State = false;
    /// <summary>
    /// Streak effects in spawn order. Each Charge_3_End tag destroys the oldest one.
    /// </summary>
    private List<GameObject> mCharge_3_List = new List<GameObject>();

    #endregion
    #endregion

    //¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤¤ public..

    public override void CustomStart()
    {
        // Per-hero random spin rate used only while dying.
        rotationsPerMinute = UnityEngine.Random.Range(10f, 20f);
        // Must run before any HitLightEffect call, or the flash would restore a null material.
        mDefaultMat = mRenderer_Head.material;

        string _manaState = csPlayerSecure.GetInstance().GetString("ManaBuffState");
        string _atkState = csPlayerSecure.GetInstance().GetString("AtkBuffState");

        // The mana buff raises MP recovery by 20%, rounding halves up. For 7: 8.4 has fraction
        // 0.4, so the result is 8. For 8: 9.6 has fraction 0.6, giving 10.6, truncated to 10.
        if (_manaState == "Y")
        {
            float _mpRecovery = mMpRecovery;
            _mpRecovery = _mpRecovery * 1.2f;

            float _subValue = _mpRecovery % 1.0f;
            if (_subValue >= 0.5f)
                _mpRecovery += 1.0f;

            mMpRecovery = (int)_mpRecovery;
        }

        if (_atkState == "Y")
            mAtkBuff = true;

        RefreshSprite();
    }

    /// <summary>
    /// Dresses the hero from the saved equipment keys. The "Current_" prefix is stripped to leave
    /// an id. An empty id keeps whatever sprite the renderer already has.
    /// </summary>
    void RefreshSprite()
    {
        string _weapon = csPlayerSecure.GetInstance().GetString("CurrentWeapon");
        _weapon = _weapon.Replace("Current_", string.Empty);

        string _avatar = csPlayerSecure.GetInstance().GetString("CurrentAvatar");
        _avatar = _avatar.Replace("Current_", string.Empty);

        if (_weapon != string.Empty)
        {
            // int.Parse throws if the stored weapon id is not numeric. The item table maps the id
            // to an image file name.
            string _temp = csGameInfoController.GetInstance().GetItemInfo("Weapon", int.Parse(_weapon), "ImageName");

            Sprite _sprite = Resources.Load("images/HeroImage/Character/" + _temp, typeof(Sprite)) as Sprite;
            mRenderer_Weapon.sprite = _sprite;
        }

        if (_avatar != string.Empty)
        {
            // The avatar id picks both the armor_ body sprite and the helm_ head sprite. If a
            // resource is missing, the renderer gets a null sprite.
            Sprite _sprite = Resources.Load("images/HeroImage/Character/armor_" + _avatar, typeof(Sprite)) as Sprite;
            mRenderer_Body.sprite = _sprite;

            _sprite = Resources.Load("images/HeroImage/Character/helm_" + _avatar, typeof(Sprite)) as Sprite;
            mRenderer_Head.sprite = _sprite;
        }
    }
    
    public override void CustomUpdate()
    {
        // Only one branch runs per frame, in priority order: death, dash, return, knockback,
        // drift. Death therefore overrides every other movement.
        base.CustomUpdate();
        if (mIsPlay)
        {

            if (mIsDie)
            {
                // Moves in local space toward the off-screen goal set by HeroDie, while the sprite
                // spins. Within 0.1 of the goal, the object is destroyed and the controller ends
                // the game. Unity defers Destroy to the end of the frame, so GameEnd still runs.
                Vector2 newPosition = Vector2.MoveTowards(new Vector3(transform.localPosition.x, transform.localPosition.y), mGoalPosition, Time.deltaTime * mSpeed);
                transform.localPosition = new Vector3(newPosition.x, newPosition.y, 0);

                float _dist = Vector2.Distance(transform.localPosition, mGoalPosition);
                if (_dist < 0.1f)
                {
                    DestroyObect();
                    mBattleController.GameEnd();
                }
                mSpriteObject.transform.Rotate(new Vector3(0, 0, 6.0f * rotationsPerMinute * Time.deltaTime));
            }
            else if (mChargeMode)
            {

                // Dashes in world space to x = 3 at speed 20. As in the other branches, z copies
                // y.
                mSpeed = 20f;
                Vector3 _goalPos = new Vector2(3f, transform.position.y);
                Vector2 chargePosition = Vector2.MoveTowards(new Vector3(transform.position.x, transform.position.y), _goalPos, Time.deltaTime * mSpeed);
                transform.position = new Vector3(chargePosition.x, chargePosition.y, chargePosition.y);

                float _dist = Vector2.Distance(transform.position, _goalPos);
                // Below 0.1 the dash switches to the return phase. Between 0.1 and 1 the second
                // Charge_2 burst is spawned once.
                if (_dist < 0.1f)
                {
                    mChargeMode = false;
                    mChargeBackMode = true;

                    mCharge_2_State = false;
                }
                else if (_dist < 1f)
                {
                    if (!mCharge_2_State)
                    {
                        GameObject _effect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Charge_2_Base", string.Empty);
                        _effect.transform.position = mSkillEffectObject.transform.position;
                        _effect.transform.localScale = new Vector3(1f, 1f, 1f);

                        mCharge_2_State = true;
                    }
                }
            }
            else if (mChargeBackMode)
            {
                // Returns at speed 35 to world x = -3. On arrival, control passes to the drift
                // branch.
                mSpeed = 35f;
                Vector3 _goalPos = new Vector2(-3f, transform.position.y);
                Vector2 chargePosition = Vector2.MoveTowards(new Vector3(transform.position.x, transform.position.y), _goalPos, Time.deltaTime * mSpeed);
                transform.position = new Vector3(chargePosition.x, chargePosition.y, chargePosition.y);

                float _dist = Vector2.Distance(transform.position, _goalPos);
                if (_dist < 0.1f)
                {
                    mChargeBackMode = false;
                    mFirstMove = true;
                    misMoving = false;
                }
            }
            else if (misMoving)
            {
                // Knockback clears mFirstMove so that the drift does not resume until the
                // knockback finishes.
                mFirstMove = false;
                Vector2 newPosition = Vector2.MoveTowards(new Vector3(transform.localPosition.x, transform.localPosition.y), mGoalPosition, Time.deltaTime * mSpeed);
                transform.localPosition = new Vector3(newPosition.x, newPosition.y, newPosition.y);

                float _dist = Vector2.Distance(transform.localPosition, mGoalPosition);
                if (_dist < 0.1f)
                {
                    misMoving = false;
                    mFirstMove = true;
                }
            }
            else if (mFirstMove)
            {
                // Drifts at speed 2 back to local x = 0, keeping y, and stops within 0.05.
                mSpeed = 2f;

                Vector3 _goalPos = new Vector2(0, transform.localPosition.y);
                Vector2 newPosition = Vector2.MoveTowards(new Vector3(transform.localPosition.x, transform.localPosition.y), _goalPos, Time.deltaTime * mSpeed);
                transform.localPosition = new Vector3(newPosition.x, newPosition.y, newPosition.y);

                float _dist = Vector2.Distance(transform.localPosition, _goalPos);
                if (_dist < 0.05f)
                {
                    mFirstMove = false;
                }
            }
        }
    }

    #region GameSceneLogic
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        // Starts the dash. Background flashes yellow for 0.05 s, then red for 0.05 s (RedBgOff
        // then YellowOff). Dash mode is set and the charge-up effect is removed.
        if (_tag == "Charge_1_End")
        {
            mBattleController.mYellowBackGround.SetActive(true);
            Invoke("RedBgOff", 0.05f);

            mChargePos = transform.localPosition;
            mChargeMode = true;

            GameObject.Destroy(mCharge_1_Object);

            // Spawns the first Charge_2 burst and the first streak.
            Invoke("Charge_2_Start", 0f);
            csBGMManager.PlayEffect("sound_1_19_atack");
        }
        else if (_tag == "Charge_Create")
        {
            if(mChargeMode)
                Charge_3_Start();
        }
        else if (_tag == "Charge_3_End")
        {
            // Sent when a streak's animation ends. The oldest tracked streak is removed.
            Charge_3_Destroy();
        }
    }
    
    void RedBgOff()
    {
        // Second step of the flash started by Charge_1_End. YellowOff hides red 0.05 s later.
        mBattleController.mRedBackGround.SetActive(true);
        mBattleController.mYellowBackGround.SetActive(false);

        Invoke("YellowOff", 0.05f);
    }

    void YellowOff()
    {
        mBattleController.mRedBackGround.SetActive(false);
    }

    void Charge_2_Start()
    {
        // Same burst effect that CustomUpdate spawns near the dash end, placed at the skill effect
        // anchor.
        GameObject _effect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Charge_2_Base", string.Empty);
        _effect.transform.position = mSkillEffectObject.transform.position;
        _effect.transform.localScale = new Vector3(1f, 1f, 1f);

        Charge_3_Start();
    }

    void Charge_3_Start()
    {
        // The streak is tracked first so that Charge_3_Destroy can remove it later.
        GameObject _effect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Charge_3_Base", string.Empty);
        mCharge_3_List.Add(_effect);
        _effect.transform.position = mSkillEffectObject.transform.position;

        // Random vertical stretch of 0.8–1.2 varies the look of each streak.
        float _randomScale = UnityEngine.Random.Range(0.8f, 1.2f);
        _effect.transform.localScale = new Vector3(1f, _randomScale, 1f);

        csAnimationReceiver _rec = _effect.GetComponentInChildren<csAnimationReceiver>();
        // The receiver reports mFirstTag ("Charge_Create") and mTag ("Charge_3_End") back to
        // Listener.
        _rec.mListener = this;
        _rec.mFirstTag = "Charge_Create";
        _rec.mTag = "Charge_3_End";
    }

    void Charge_3_Destroy()
    {
        // Returns quietly when no streak is tracked.
        if (mCharge_3_List.Count == 0)
            return;

        GameObject.Destroy(mCharge_3_List[0]);
        mCharge_3_List.RemoveAt(0);
    }
    
    #endregion

    void DestroyObect()
    {
        GameObject.Destroy(gameObject);
    }
    
    void OnCollisionEnter2D(Collision2D coll)
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (mIsPlay)
        {
            // Every enemy contact triggers the attack animation, a hit effect at the enemy, damage
            // to the hero and damage to the enemy.
            if (other.gameObject.tag == "enemy")
            {
                mMoveAnim.SetTrigger("Attack");
                
                GameObject _hitEffect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("HitEffect_Base_01", string.Empty);
                _hitEffect.transform.position = other.gameObject.transform.position;

                csBattleMonsterBase _monster = other.gameObject.GetComponent<csBattleMonsterBase>();

                int _minAtt = _monster.mMinAtt;
                int _maxAtt = _monster.mMaxAtt;

                // The integer Random.Range excludes its maximum, so the roll covers min to max −
                // 1. If min equals max, the roll is min.
                int _monsterAtt = UnityEngine.Random.Range(_minAtt, _maxAtt);

                // Defence is ×5 when big, plus mDefPlus at low HP. With monster attack 20 and
                // defence 8, the hero takes 12. A result of 0 or below becomes 1.
                int _myDef = mDef;
                if (mHeroBig)
                    _myDef *= 5;

                if (mBattleController.mHpBar.value <= 0.3f)
                    _myDef += mDefPlus;

                int _finalMonDamage = _monsterAtt - _myDef;

                if (_finalMonDamage <= 0)
                    _finalMonDamage = 1;

                // No HP loss during super mode or the dash. The return phase still takes damage.
                if (!mSuperMode && !mChargeMode)
                    mHeroHp -= _finalMonDamage;


                // Outgoing damage is built in this order: ×5 big, ×mChargePer while charging, ×2
                // double, ×1.3 crit, +mAttPlus at low HP, ×mAtkPlus buff. For example, 50 doubled
                // is 100, the crit makes 130, and the buff makes 156.
                int _att = mAttack;
                if (mHeroBig)
                    _att *= 5;

                #region SkillAttack
                if (mChargeMode || mChargeBackMode)
                {
                    _att = (int)(_att * mChargePer);
                }

                if (mDoubleMode)
                    _att *= 2;
                #endregion

                #region criAttack
                bool _cri = false;
                // A hit crits when the 0–99 roll is below mCri.
                int _cirRand = UnityEngine.Random.Range(0, 100);
                if (_cirRand < mCri)
                {
                    _cri = true;
                    csBGMManager.PlayEffect("sound_1_24_critical_damage");

                    GameObject _attackEffect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("AttackCriEffect_Base", string.Empty);
                    _attackEffect.transform.parent = mAttackEffectObject.transform;
                    _attackEffect.transform.localScale = new Vector3(1f, 1.5f, 1f);
                    _attackEffect.transform.localPosition = Vector3.zero;

                    _att = (int)(_att * 1.3f);
                }
                else
                {
                    csBGMManager.PlayEffect("sound_1_7_punch");

                    GameObject _attackEffect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("AttackEffect_Base", string.Empty);
                    _attackEffect.transform.parent = mAttackEffectObject.transform;
                    _attackEffect.transform.localScale = new Vector3(1f, 1.5f, 1f);
                    _attackEffect.transform.localPosition = Vector3.zero;
                }
                #endregion

                // The low-HP check reads the bar value, which SetHpProgress keeps equal to hp /
                // max.
                if (mBattleController.mHpBar.value <= 0.3f)
                    _att += (int)mAttPlus;

                #region

                if (mHpDrainValue > 0)
                {
                    // Drain heals 1% of the damage before the attack buff, truncated. Damage 250
                    // heals 2. Damage below 100 heals 0 but still shows "+ 0".
                    float _drainRand = UnityEngine.Random.Range(0f, 100f);
                    if (_drainRand <= mHpDrainValue)
                    {
                        float heal = _att;
                        heal *= 0.01f;
                        
                        AddHp((int)heal);
                        heal = (int)heal;

                        GameObject _healLabel = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("HealLabel", string.Empty);
                        _healLabel.GetComponent<UIFollowTarget>().target = mHealObject.transform;
                        _healLabel.GetComponent<UIFollowTarget>().uiCamera = mBattleController.mUiCam;
                        _healLabel.GetComponent<UIFollowTarget>().gameCamera = mBattleController.mGameCam;
                        _healLabel.transform.parent = mBattleController.mHealParent.transform;
                        _healLabel.transform.localScale = new Vector3(1f, 1f, 1f);
                        _healLabel.GetComponentInChildren<UILabel>().text = "+ " + heal.ToString();
                    }
                }
                
                if(mAtkBuff)
                {
                    float _value = _att;
                    _value *= mAtkPlus;

                    _att = (int)_value;
                }

                #endregion

                // HitSetDamage returns the enemy's remaining HP. The base class returns it
                // unchanged.
                int _monsterHp = _monster.HitSetDamage(_att);                

                // The label shows the damage the hero took, not the damage dealt.
                if (!mSuperMode && !mChargeMode)
                    ShowDamageLabel(_finalMonDamage.ToString());

                if (!mSuperMode && !mChargeMode)
                {
                    if (mHeroHp <= 0)
                    {
                        HeroDie();
                    }
                    else if (!misMoving)
                    {
                        // Knockback moves 0.1–0.3 local units to the left at speed 7. It does not
                        // restart while a knockback is already running.
                        mGoalPosition = transform.localPosition;
                        float _knockBack = UnityEngine.Random.Range(0.1f, 0.3f);
                        mGoalPosition.x -= _knockBack;
                        mGoalPosition.y = transform.localPosition.y;
                        misMoving = true;
                        mSpeed = 7.0f;
                    }
                    // Runs after HeroDie too, so the bar shows the new ratio and negative HP is
                    // clamped to 0.
                    SetHpProgress();
                }
                if (_monsterHp <= 0)
                {
                    if (other.gameObject == null)
                        Debug.Log("MonsterNull=======");

                    // A killed enemy is handed to the controller. A surviving enemy stores its new
                    // HP and is knocked back, with a stronger variant flagged during the dash.
                    mBattleController.MonsterDie(other.gameObject);
                    _monster.DamageLabelEffect(_att.ToString(), _cri);
                }
                else
                {
                    _monster.mEnemyHp = _monsterHp;
                    _monster.HitKnockBack(mChargeMode);
                    _monster.DamageLabelEffect(_att.ToString(), _cri);
                }
            }
            else if (other.gameObject.tag == "Item")
            {
                // Item boxes start their own motion on contact.
                other.gameObject.GetComponent<csItemBoxMove>().Move();
            }
        }
    }

    /// <summary>
    /// Direct damage path that ignores defence, super mode and the dash.
    /// </summary>
    public void SubHeroHp(int _damage)
    {
        mHeroHp -= _damage;
        if (mHeroHp <= 0)
        {
            HeroDie();
        }
        SetHpProgress();
    }

    public void ShowDamageLabel(string _damage)
    {
        GameObject _damageLabel = null;
        // With mOnecFollow set, the label is placed at the hero's heal anchor. It is parented
        // under the controller's heal layer.
        _damageLabel = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("HeroDamageLable", string.Empty);
        _damageLabel.GetComponent<UIFollowTarget>().target = mHealObject.transform;
        _damageLabel.GetComponent<UIFollowTarget>().uiCamera = mBattleController.mUiCam;
        _damageLabel.GetComponent<UIFollowTarget>().gameCamera = mBattleController.mGameCam;
        _damageLabel.GetComponent<UIFollowTarget>().mOnecFollow = true;
        _damageLabel.transform.parent = mBattleController.mHealParent.transform;
        _damageLabel.transform.position = mHealObject.transform.position;
        _damageLabel.transform.localScale = new Vector3(1f, 1f, 1f);
        _damageLabel.GetComponentInChildren<UILabel>().text = _damage;
    }

    void SetHpProgress()
    {
        // The ratio is written before the clamp below, so negative HP shows a negative bar value
        // once. At 30/100 the value is 0.3, which shows the groggy state.
        float _per = (float)mHeroHp / mMaxHeroHp;
        mBattleController.mHpBar.value = _per;

        if (_per <= 0.3f)
        {
            mBattleController.ShowGrrogy();
        }
        else
        {

            mBattleController.HideGrrogy();
        }

        if (mHeroHp < 0)
            mHeroHp = 0;
    }

    public void SetManaProgress(int _use)
    {
        // The cost is cut by the stored fraction, truncated. A cost of 40 with SetMpValueDonw(25)
        // removes 10, leaving 30. MP never drops below 0.
        if (mMpUseValueDown > 0)
        {
            float _value = _use;
            _value *= mMpUseValueDown;

            _use -= (int)_value;
        }

        mHeroMp -= _use;
        if (mHeroMp < 0)
            mHeroMp = 0;

        mBattleController.mManaBar.value = (float)mHeroMp / mMaxHeroMp;

        mBattleController.mManaLabel.text = mHeroMp.ToString() + "/" + mMaxHeroMp.ToString();
    }

    public void RefreshProgress()
    {
        // Pushes current HP and MP to the bars and label without changing any state.
        mBattleController.mHpBar.value = (float)mHeroHp / mMaxHeroHp;
        mBattleController.mManaBar.value = (float)mHeroMp / mMaxHeroMp;
        mBattleController.mManaLabel.text = mHeroMp.ToString() + "/" + mMaxHeroMp.ToString();
    }


    public int GetMana()
    {
        return mHeroMp;
    }

	void HitLightEffect()
	{
		// Each call makes one flash: step 0 swaps in Smoke01 and schedules itself after 0.1 s,
		// step 1 restores the default material, and the counter then resets to 0.
		if (mHitEffectCount == 0 || mHitEffectCount == 2)
		{
			mRenderer_Head.material = Resources.Load("images/Materials/Smoke01") as Material;
			mHitEffectCount += 1;
		}
		else
		{
			if (mHitEffectCount == 1 || mHitEffectCount == 3)
			{
				mRenderer_Head.material = mDefaultMat;
				mHitEffectCount += 1;
			}
		}

		if (mHitEffectCount < 2)
		{
			Invoke("HitLightEffect", 0.1f);
		}
		else
		{
			mHitEffectCount = 0;
		}
	}

    public bool IsEnableRendering()
    {
        // Reports visible only when the object is active and its local position lies within ±450
        // on x and ±300 on y.
        if (!gameObject.activeSelf)
       {
            return false;
        }
        if (transform.localPosition.x > 450f || transform.localPosition.y > 300f ||
            transform.localPosition.x < -450f || transform.localPosition.y < -300f)
        {
            return false;
        }
        return true;
    }

    public virtual void HeroDie()
    {
        // The integer range gives y = 2 or 3. The goal is local x = -3.5.
        int _posY = UnityEngine.Random.Range(2, 4);
        csBGMManager.PlayEffect("sound_1_10_hero_die");

        mGoalPosition = new Vector3(-3.5f, _posY, 0);
        mSpeed = 5.0f; 

        // Clearing the other movement flags is unnecessary for priority, since death already wins
        // in CustomUpdate. It also prevents a drift once the object is destroyed.
        mIsDie = true;
        misMoving = false;
        mFirstMove = false;
    }

    public bool IsHeroDie()
    {
        return mIsDie;
    }
    
    public void StartAutoHeal(int _value)
    {
        // Starts a 1-second AutoHeal loop that never stops. Each further call starts another loop
        // alongside the first.
        mAutoHealValue = _value;
        Invoke("AutoHeal", 0f);

    }

    /// <summary>
    /// Adds mMpRecovery every 2 s, capped at max. It reschedules even when MP is full.
    /// </summary>
    public void StartAutoMpRecovery()
    {
        if (mHeroMp < mMaxHeroMp)
        {
            mHeroMp += mMpRecovery;
            if (mHeroMp > mMaxHeroMp)
                mHeroMp = mMaxHeroMp;

            RefreshProgress();
        }

        Invoke("StartAutoMpRecovery", 2f);
    }

    void AutoHeal()
    {
        if (mHeroHp < mMaxHeroHp)
        {
            // The label shows the configured value even when the cap below trims it.
            mHeroHp += mAutoHealValue;

            GameObject _healLabel = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("HealLabel", string.Empty);

            _healLabel.GetComponent<UIFollowTarget>().target = mHealObject.transform;
            _healLabel.GetComponent<UIFollowTarget>().uiCamera = mBattleController.mUiCam;
            _healLabel.GetComponent<UIFollowTarget>().gameCamera = mBattleController.mGameCam;
            _healLabel.transform.parent = mBattleController.mHealParent.transform;
            _healLabel.transform.localScale = new Vector3(1f, 1f, 1f);
            _healLabel.GetComponentInChildren<UILabel>().text = "+ " + mAutoHealValue.ToString();
        }

        if (mMaxHeroHp < mHeroHp)
        {
            mHeroHp = mMaxHeroHp;
        }

        SetHpProgress();
        Invoke("AutoHeal", 1f);
    }

    public void SetAttPlus(float _value)
    {
        // The percentage is truncated to int first. With attack 55 and 20.7, it uses 20: 55 × 20 /
        // 100 = 11.
        int _plus = mAttack;
        _plus = (_plus * (int)_value) / 100;

        mAttPlus = _plus;
    }

    public void SetDefPlus(float _value)
    {
        // Same truncation as SetAttPlus, based on mDef.
        int _plus = mDef;
        _plus = (_plus * (int)_value) / 100;

        mDefPlus = _plus;
    }

    public void SetMpRecoveryPlus(int _value)
    {
        mMpRecovery += _value;
    }

    public void SetHpDrain(float _value)
    {
        // Adds to the drain chance rather than replacing it.
        mHpDrainValue += _value;
    }

    public void SetMpValueDonw(float _value)
    {
        // Stores the percentage as a fraction: 25 becomes 0.25.
        mMpUseValueDown = _value * 0.01f;
    }
    
    public void AddHp(int _value)
    {
        // Caps at max. SetHpProgress updates the bar and the groggy state.
        mHeroHp += _value;
        if (mHeroHp > mMaxHeroHp)
            mHeroHp = mMaxHeroHp;

        SetHpProgress();
    }
    public void HealSkill(int _value)
    {
        // Heals a percentage of max HP: 25 on a 400 max heals 100.
        float _plus = _value * 0.01f;

        _plus = mMaxHeroHp * _plus;
        mHeroHp += ((int)_plus);

        if (mHeroHp > mMaxHeroHp)
            mHeroHp = mMaxHeroHp;

        SetHpProgress();
    }

    public void HeroSuperMode(float _time)
    {
        mSuperMode = true;
        // Calling again before the end schedules a second SuperModeEnd. The earlier one ends the
        // mode at its own time.
        Invoke("SuperModeEnd", _time);
        csBGMManager.PlayEffect("sound_1_15_shield_ing");
    }
    
    void SuperModeEnd()
    {
        mSuperMode = false;
        csBGMManager.StopEffect("sound_1_15_shield_ing");
    }

    public void HeroDoubleMode(float _time)
    {
        // Same Invoke timing rule as super mode. The loop sound stops in DouleModeEnd.
        mDoubleMode = true;
        Invoke("DouleModeEnd", _time);
        csBGMManager.PlayEffect("sound_1_17_berserker_ing");
    }

    void DouleModeEnd()
    {
        mDoubleMode = false;
        csBGMManager.StopEffect("sound_1_17_berserker_ing");
    }

    public void HeroChargeMode(float _per)
    {
        // Charge_0 is a one-shot effect at the mCharge_0_Pos anchor.
        GameObject _effect_0 = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Charge_0_Base", string.Empty);
        _effect_0.transform.position = mCharge_0_Pos.transform.position;
        _effect_0.transform.localScale = new Vector3(1f, 1f, 1f);

        mCharge_1_Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Charge_1_Base", string.Empty);
        mCharge_1_Object.transform.parent = mSkillEffectObject.transform;
        mCharge_1_Object.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        mCharge_1_Object.transform.localPosition = Vector3.zero;
        // The charge-up effect reports to Listener. The dash begins on its "Charge_1_End" tag.
        mCharge_1_Object.GetComponentInChildren<csAnimationReceiver>().mListener = this;

        // The dash and return phases read this multiplier in OnTriggerEnter2D.
        mChargePer = _per;
    }
    
    public void SettingAvatarInfo()
    {
        string _cur = csPlayerSecure.GetInstance().GetString("CurrentAvatar");
        // When Avatar_1 is "Y", every block below is considered, not just the current avatar. Each
        // block still needs its own avatar flag to be "Y".
        string _buff = csPlayerSecure.GetInstance().GetString("Avatar_1");

        _cur = _cur.Replace("Current_", string.Empty);

        if (_cur != string.Empty || _buff == "Y")
        {
            #region Avatar_2 = 120
            if (_cur == "2" || _buff == "Y")
            {
                string _avatar_2 = csPlayerSecure.GetInstance().GetString("Avatar_2");
                if (_avatar_2 == "Y")
                {
                    // Integer +5% of MP recovery: 40 gains 2, but anything below 20 gains 0.
                    int _value = (mMpRecovery * 5) / 100;
                    mMpRecovery = mMpRecovery + _value;
                }
            }
            #endregion
            #region Avatar_3 = 130
            if (_cur == "3")
            {
            }
            if (_buff == "Y")
            {
            }
            #endregion
            #region Avatar_4 = 140
            if (_cur == "4" || _buff == "Y")
            {
                string _avatar_4 = csPlayerSecure.GetInstance().GetString("Avatar_4");
                if (_avatar_4 == "Y")
                    mDef += 10;
            }
            #endregion
            #region Avatar_5 = 150
            if (_cur == "5" || _buff == "Y")
            {
                string _avatar_5 = csPlayerSecure.GetInstance().GetString("Avatar_5");
                if (_avatar_5 == "Y")
                    mAttack += 10;
            }
            #endregion
            #region Avatar_6 = 160
            if (_cur == "6")
            {

            }
            #endregion
            #region Avatar_7 = 170
            if (_cur == "7" || _buff == "Y")
            {
                string _avatar_7 = csPlayerSecure.GetInstance().GetString("Avatar_7");
                if (_avatar_7 == "Y")
                {
                    if (mBattleController != null)
                    {
                        // Raises the controller speed and applies it to the background scroll.
                        mBattleController.mSpeed += 1f;
                        mBattleController.mBackGroundScrolling.SetSpeed(mBattleController.mSpeed); 
                    }
                }
            }
            #endregion
            #region Avatar_8 = 180
            if (_cur == "8")
            {
            }
            #endregion
            #region Avatar_9 = 190
            if (_cur == "9" || _buff == "Y")
            {
                string _avatar_9 = csPlayerSecure.GetInstance().GetString("Avatar_9");
                // HP is raised by 50% (200 becomes 300). Max HP is then set to current HP even
                // when the flag is not "Y", so this expects HP to be full.
                if (_avatar_9 == "Y")
                    mHeroHp = (int)(mHeroHp * 1.5f);

                mMaxHeroHp = mHeroHp;   
            }
            #endregion
            #region Avatar_10 = 200
            if (_cur == "10" || _buff == "Y")
            {
                string _avatar_10 = csPlayerSecure.GetInstance().GetString("Avatar_10");
                // HP is doubled when the flag is set. Max HP follows current HP as in the block
                // above.
                if (_avatar_10 == "Y")
                    mHeroHp = mHeroHp * 2;

                mMaxHeroHp = mHeroHp;
            }
            #endregion
            #region Avatar_11 = 210
            if (_cur == "11" || _buff == "Y")
            {
                string _avatar_11 = csPlayerSecure.GetInstance().GetString("Avatar_11");
                if (_avatar_11 == "Y")
                    mAttack += 30;
            }
            #endregion
            #region Avatar_12 = 220
            if (_cur == "12" || _buff == "Y")
            {
                string _avatar_12 = csPlayerSecure.GetInstance().GetString("Avatar_12");
                if (_avatar_12 == "Y")
                    mDef += 30;
            }
            #endregion
            #region Avatar_13 = 230
            if (_cur == "13" || _buff == "Y")
            {
                string _avatar_13 = csPlayerSecure.GetInstance().GetString("Avatar_13");
                if (_avatar_13 == "Y")
                    mCri += 4;
            }
            #endregion
            #region Avatar_14 = 240
            if (_cur == "14" || _buff == "Y")
            {
                string _avatar_14 = csPlayerSecure.GetInstance().GetString("Avatar_14");
                if (_avatar_14 == "Y")
                    mCri += 10;
            }
            #endregion
            #region Avatar_15 = 250
            if (_cur == "15" || _buff == "Y")
            {
                string _avatar_15 = csPlayerSecure.GetInstance().GetString("Avatar_15");
                if (_avatar_15 == "Y")
                    mHpDrainValue += 3;
            }
            #endregion
            #region Avatar_16 = 260
            if (_cur == "16" || _buff == "Y")
            {
                string _avatar_16 = csPlayerSecure.GetInstance().GetString("Avatar_16");
                if (_avatar_16 == "Y")
                    mAttack += 100;
            }
            #endregion
            #region Avatar_17 = 270
            if (_cur == "17")
            {
            }
            if (_buff == "Y")
            {
            }
            #endregion
            #region Avatar_18 = 280
            if (_cur == "18" || _buff == "Y")
            {
                string _avatar_18 = csPlayerSecure.GetInstance().GetString("Avatar_18");
                if (_avatar_18 == "Y")
                {
                    if (mBattleController != null)
                    {
                        // Adds 2 to the controller speed and re-applies it to the scroll.
                        mBattleController.mSpeed += 2f;
                        mBattleController.mBackGroundScrolling.SetSpeed(mBattleController.mSpeed);
                    }
                    
                }
            }
            #endregion
            #region Avatar_19 = 290
            if (_cur == "19" || _buff == "Y")
            {
                string _avatar_19 = csPlayerSecure.GetInstance().GetString("Avatar_19");
                if (_avatar_19 == "Y")
                    mDef += 50;
            }
            #endregion
            #region Avatar_20 = 300
            if (_cur == "20" || _buff == "Y")
            {
                string _avatar_20 = csPlayerSecure.GetInstance().GetString("Avatar_20");
                if (_avatar_20 == "Y")
                {
                    // HP is tripled and max HP follows. These multipliers stack with blocks 9 and
                    // 10 when several apply.
                    mHeroHp = mHeroHp * 3;
                    mMaxHeroHp = mHeroHp;
                }
                
            }
            #endregion

        }
    }
}
