/*
 * Ground sensor for a pet: each physics step it tests a circle at GroundCheckPoint against
 * groundLayer and reports to the PetBase found on enable, marking it airborne above y 0.8 or
 * forcing a jump when no ground is found lower down. Any collision marks the pet grounded.
 */
using UnityEngine;

public class BaoBaoGround : MarsBehaviour
{
		public Transform GroundCheckPoint;
		public float groundRadius;
		[HideInInspector]
		public PetBase baobao;
	 
	    public LayerMask groundLayer;
	
		private Transform myTransform;
		private Rigidbody2D myRigidbody;
		private Collider2D groundCollider;
	
		void OnEnable ()
		{
				myTransform = transform;
				myRigidbody = rigidbody2D;
				
				baobao =this.GetInterfaceComponent<PetBase>();
				
		}
	
		void FixedUpdate ()
		{
				if (baobao == null) {
						return;
				}
	
				// Collision between layers 16 and 11 is ignored only while the rigidbody moves
				// upward.
				Physics2D.IgnoreLayerCollision (16, 11, myRigidbody.velocity.y > 0);
	
				groundCollider = null;
				groundCollider = Physics2D.OverlapCircle (GroundCheckPoint.position, groundRadius,groundLayer);
				if (groundCollider) {
						if(myRigidbody.velocity.y <=0)
						{
						}
				}  else if(myTransform.position.y > 0.8f) {
						baobao.Grounded (false);
				} else {
						baobao.ForceJump();
				}
		}

		void OnCollisionEnter2D (Collision2D other)
		{
				baobao.Grounded (true);
		}

		void OnDrawGizmos ()
		{
				Gizmos.color = Color.red;
				Gizmos.DrawWireSphere (GroundCheckPoint.position, groundRadius);
		}
}
