/*
 * Pet whose skill builds a plant and rides it: DoSkill restarts CreateOnePlant, which waits until
 * the pet is both grounded and skilling, then spawns the plant from the pool and hands it the
 * skill duration. The plant's EndSkill becomes the only OnEndSkill handler, and the pet is moved
 * 1.6 units left, parented to the plant and flipped. ClearInfos despawns the current plant.
 */
using UnityEngine;
using System.Collections;

public class DijingSystem : PetBase
{
		public Transform tempPlant;
		private Transform currentPlant;
       private Dijingplant curPlantController;

		[HideInInspector]
		public DijingAnimation dijingAnim;
   
	    AudioClip sfx_build;

		


		
		public override void OnEnable ()
		{
				MarsSingelton<PetManager>.Instance.RegisterGrounPet(this);
				base.OnEnable ();
				isStop=false;
				dijingAnim = animBase as DijingAnimation;
				sfx_build =AudioManager.Instance.LoadMusic("Sfx/SfxPet/Pet_Dijing_Build");
				
		}
		
		public override void MakePetOut()
		{	
				StopAllCoroutines();
				base.MakePetOut();
		}
		
		public override void DoSkill ()
		{
				if (!isStop) {
						StopAllCoroutines ();
						StartCoroutine (CreateOnePlant ());
				}
		}
		
		public IEnumerator CreateOnePlant ()
		{
				while (!isGrounded || !isSkilling) {
						yield return null;
				}
				
				AudioManager.Instance.PlayObjSfx(sfx_build);
				
				
				currentPlant =CTransform.Instantiate(GameManager.Instance.spawnPool,tempPlant,transform.position,Quaternion.identity) as Transform;
				curPlantController = currentPlant.GetComponent<Dijingplant>();
				curPlantController.theDuration = petDuration;
				// Clearing first keeps only the newest plant's EndSkill subscribed.
				OnEndSkill = null;
				OnEndSkill += currentPlant.GetComponent<Dijingplant>().EndSkill;
				currentPlant.parent = GameInfo.Instance.GetMapLayerOne();
				myTrans.position -= Vector3.right * 1.6f;
				isSkilling = false;
				myTrans.parent = currentPlant;
				SetAnimState (BaseAnimState.B_Idle);
				skeletonAnimation.skeleton.FlipX = ! skeletonAnimation.skeleton.FlipX;
				WaitDuration ();
		}

		public override void ClearInfos ()
		{
				if (currentPlant != null) {
						curPlantController.ClearInfos();
						CTransform.Despawn (currentPlant);
						currentPlant = null;
				}
		}

}
