/*
 * Tracks fight health starting from 5 and applies damage. ApplyDemage shows a hit visual chosen by
 * damage type, subtracts the damage, sets the character to hurt or dead and updates the UI health
 * display. Reborn restores 5 HP and ignores damage for one second.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class CharacterStatus : MarsBehaviour
{
	private bool isHurtAble;
	
	// 武器射出的子弹
	public Transform[] m_bullets;
	
	public GameObject animZhuangGo;
	public GameObject animDaoguangGo;
	public GameObject animGongjianGo;
	public GameObject animYaoGo;
	
	public SkeletonAnimation skeletonZhuang;
	public SkeletonAnimation skeletonDaoguang;
	public SkeletonAnimation skeletonGongjian;
	public SkeletonAnimation skeletonYao;
	
	public GameObject fx_hurt_degula;
	
	private GameObject curAnimGo;

	// 打倒
	private Transform g_bullet;
	
	// 角色信息
	private CharacterSystem character;
	
	// 角色生命
	private int HP = 5;
	
	void OnEnable()
	{
		character = this.GetInterfaceComponent<CharacterSystem>();
	}
	
	void Start () {
		if (m_bullets.Length > 0) {
			// Only the first bullet is used; with an empty array g_bullet stays null and GetBullet
			// returns null.
			g_bullet = m_bullets[0];
		}
		isHurtAble = true;
	}
	
	public void myUpdate()
	{
	}
	
	/// <summary>
	/// 获取子弹
	/// </summary>
	/// <returns>The bullet.</returns>
	public Transform GetBullet()
	{
		return g_bullet;
	}
	
	/// <summary>
	/// 获取武器品种
	/// </summary>
	/// <returns>The gun index.</returns>
	public int GetGunIndex()
	{
		return MarsSingelton<GameInfo>.Instance.GetCurrentGunIndex();
	}
	
	/// <summary>
	/// 角色生命值初始化
	/// </summary>
	public void InitCharacterHP()
	{
		HP = 5;
		MarsSingelton<UIManager>.Instance.ShowFightHealth(HP);
	}
	
	/// <summary>
	/// 角色受到伤害
	/// </summary>
	/// <param name="_demage">_demage.</param>
	/// <param name="_demageType">_demageType.</param>
	public void ApplyDemage(int _demage, int _demageType)
	{
		// Damage is ignored while HP is zero or less, and during the window after Reborn, with no
		// visual, state change or UI update.
		if (HP <= 0) {
			return;
		}
		if(!isHurtAble)
		{
			return;
		}
		// Types 1 to 4 each play one Spine hit animation, and type 5 spawns a copy of
		// fx_hurt_degula at the character. Any other type skips the visual but still deals damage.
		switch (_demageType) {
		case 1:
			PlayAnimAttack(animZhuangGo, skeletonZhuang);
			break;
		case 2:
			PlayAnimAttack(animDaoguangGo, skeletonDaoguang);
			break;
		case 3:
			PlayAnimAttack(animGongjianGo, skeletonGongjian);
			break;
		case 4:
			PlayAnimAttack(animYaoGo, skeletonYao);
			break;
		case 5:
			Transform effect = ((GameObject)Instantiate(fx_hurt_degula)).transform;
			effect.position = character.myTransform.position;
			break;
		}
		
		// Example: HP 2 and damage 3 give -1, so the state becomes Fight_Dead and ShowFightHealth
		// receives -1.
		HP -= _demage;
		
		if (HP > 0) {
			character.SetCharacterState(ControlCharacterState.Fight_Hurt);
		}
		else {
			character.SetCharacterState(ControlCharacterState.Fight_Dead);
		}
		
		MarsSingelton<UIManager>.Instance.ShowFightHealth(HP);
	}
	
	void PlayAnimAttack(GameObject _GO, SkeletonAnimation _anim)
	{
		curAnimGo = _GO;
		curAnimGo.SetActive(true);
		_anim.skeleton.SetToSetupPose();
		// Removing the handler before adding it keeps exactly one AttackAnimEnd handler on this
		// state, even when the same animation plays again.
		_anim.state.Complete -= AttackAnimEnd;
		_anim.state.Complete += AttackAnimEnd;
		_anim.state.SetAnimation(0, "animation", false);
	}
	
	void AttackAnimEnd(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		curAnimGo.SetActive(false);
	}
	
	/// <summary>
	/// 设置生命值
	/// </summary>
	/// <param name="_health">_health.</param>
	public void SetHealth(int _health)
	{
		HP = _health;
		MarsSingelton<UIManager>.Instance.ShowFightHealth(HP);
	}
	
	public void Reborn()
	{
		SetHealth(5);
		isHurtAble = false;
		StartCoroutine(UnHurtDuration());
	}
	
	IEnumerator UnHurtDuration()
	{
		yield return new WaitForSeconds(1f);
		character.SetPlayerAlpha(1f);
		isHurtAble = true;
	}
}
