/*
 * Extends AnimationBase with one extra inspector-set clip and finds its DijingSystem when enabled.
 */
using UnityEngine;
using Spine;

public class DijingAnimation:AnimationBase
{
		
		[HideInInspector]
		public DijingSystem dijingSystem;
		
		[Header("BaoBaoAnimations")]	
		public AnimationType anim;
		
		
		public override void OnEnable ()
		{
				base.OnEnable ();
				dijingSystem=this.GetInterfaceComponent<DijingSystem>();
			
		}

		
}
