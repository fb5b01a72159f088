/*
 * Plays pickup and landing effects through the shared EffectManager and records each spawned
 * transform in a list, which FixedUpdate drains from the front as effects move past x below zero.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Character effect.
/// 角色特效类
/// </summary>
public class CharacterEffect : MarsBehaviour {
	/// <summary>
	/// 角色脚本
	/// </summary>
	[HideInInspector]
	public CharacterSystem character;
	
	public Transform StarPosition;
	
	/// <summary>
	/// 拾取金币，加分的动画
	/// </summary>
	public Transform goldStarEffect;

	public Transform groundEffect;

	public Transform outGroundEffect;
	
	// 特效管理器
	private EffectManager effectManager;
	
	// 正在执行的特效
	private Transform currentEffect;
	
	/// <summary>
	/// 角色正在执行的特效列表
	/// </summary>
	public List<Transform> effectTransform = new List<Transform>();
	
	private Transform myTransform;
	
	void OnEnable()
	{
		character = this.GetInterfaceComponent<CharacterSystem>();
		myTransform = transform;
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	void Start () {
		// GetGold and LandGround both use this manager, so they depend on Start having run first.
		effectManager = MarsSingelton<EffectManager>.Instance;
	}
	
	/// <summary>
	/// 拾取特效 添加分数的动态效果
	/// </summary>
	/// <param name="effectPosition"></param>
	public void GetGold(Vector3 effectPosition, Transform effectParent)
	{
		currentEffect = effectManager.PlayEffect(goldStarEffect, effectPosition, effectParent);
		effectTransform.Add(currentEffect);
	}

	public void LandGround(Vector3 effectPosition, Transform effectParent)
	{
		// character.m_isOutside picks outGroundEffect over groundEffect; either result is tracked
		// in the list like a pickup effect.
		if (character.m_isOutside) {
			currentEffect = effectManager.PlayEffect(outGroundEffect, effectPosition, effectParent);
		}
		else {
			currentEffect = effectManager.PlayEffect(groundEffect, effectPosition, effectParent);
		}
		effectTransform.Add(currentEffect);
	}
	
	void FixedUpdate()
	{
		// Only the front entry is checked each tick, so at most one effect leaves per FixedUpdate.
		// A destroyed front entry is dropped without a despawn call. A live one stays until its x
		// falls below zero, and it holds back the entries behind it until then.
		if (effectTransform.Count > 0) {
			if (effectTransform[0] != null) {
				if (effectTransform[0].position.x < 0) {
					effectManager.DespawnEffect(effectTransform[0]);
					effectTransform.RemoveAt(0);
				} 
			}
			else {
				effectTransform.RemoveAt(0);
			}
		}
	}

}
