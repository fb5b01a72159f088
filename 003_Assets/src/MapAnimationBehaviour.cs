/*
 * On each enable, picks an animation driver from m_MonsterType: values 1 and 2 create monster
 * drivers, and other values create none. Update is then forwarded to that driver. Start sets
 * m_started, so on the first enable Start begins the animation, while later enables start the new
 * driver themselves.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapAnimationBehaviour : MarsBehaviour 
{		
	public int m_step;
	public Transform m_Model;


	public int m_MonsterType;//0 自动模式 1模型1 2模型2
	private SkeletonAnimation m_skeletonAnimation;

	public List<AnimationType> animations = new List<AnimationType>();

	private IMapAnimation m_anim;
	private bool m_started;

	private void OnEnable()
	{
		m_skeletonAnimation = m_Model.GetComponent<SkeletonAnimation>();

		switch(m_MonsterType)
		{
			case 0:
				break;
			case 1:
				m_anim = new AnimationFightMonster01(m_skeletonAnimation, animations, m_step);
				break;
			case 2:
				m_anim = new AnimationFightMonster02(m_skeletonAnimation, animations, m_step);
				break;
		}		
		if(m_started && m_anim != null)
		{
			m_anim.StartAnimation();
		}
	}
	
	private void Start()
	{		
		m_started = true;
		if(m_anim != null)
		{
			m_anim.StartAnimation();
		}
	}
	
	private void Update () 
	{
		if(m_anim != null)
		{
			m_anim.UpdateAnimation();
		}
	}
}
