/*
 * Holds a battle hero's hp, mp, attack, defense and mp recovery stats, and routes Unity's Start
 * and Update into overridable hooks.
 */
using UnityEngine;

public class csBattleHeroBase : csEventReceiver
{
	public int mHeroHp;
	public int mMaxHeroHp;
	public int mHeroMp;
	public int mMaxHeroMp;
	public int mAttack;
	public int mDef;
	public int mMpRecovery;

	void Start()
	{
		CustomStart ();
	}
	
	void Update()
	{
		CustomUpdate ();
	}

	public virtual void CustomStart()
	{
	}
	
	/// <summary>
	/// Runs every frame through Update; empty unless a subclass overrides it.
	/// </summary>
	public virtual void CustomUpdate()
	{
	}
}
