/*
 * A player projectile moved by Rigidbody2D physics. On every enable it loads its hit sound, takes
 * its direction from the player role's facing, and applies one impulse made of xForce sideways and
 * yForce upward. Non-bullet collisions use up curJumpCount, and the collision after it reaches 0
 * destroys the bullet. Any trigger contact destroys it at once and reports the touched transform
 * to GameCenter as an enemy hit.
 */
using UnityEngine;
using Spine;
public class BulletBlack : MarsBehaviour
{
	public int bulletIndex;
	public float xForce;
	public float yForce;
	public int jumpCount;
	public GameObject fxHit;
	private Transform myTransform;
	private GameObject myGo;
	private Rigidbody2D myRigidbody;
	private Vector2 curDir;
	private int curJumpCount = 0;
	private bool isHit = false;
	private bool isDestroy = false;
	private AudioClip sfx_hit;
	
	private Transform hitedObj;
	
	void OnEnable()
	{
		sfx_hit 	= AudioManager.Instance.LoadMusic(MusicPath.SFX_GUN_HITS[bulletIndex]);
		myTransform = transform;
		myGo 		= gameObject;
		myRigidbody = rigidbody2D;
		if (GameInfo.Instance.role != null)
		{
			curDir = GameInfo.Instance.role.m_System.GetDirection() ? -Vector2.right : Vector2.right;
		}
		else
		{
			curDir = Vector2.right;
		}
		// Facing left with xForce 4 and yForce 6 gives an impulse of (-4, 6).
		Vector2 force = curDir * xForce + Vector2.up * yForce;
		myRigidbody.AddForce(force, ForceMode2D.Impulse);
		curJumpCount= jumpCount;
		isHit 		= false;
		isDestroy 	= false;
	}

	void  OnCollisionEnter2D (Collision2D collision)
	{
		if (!collision.gameObject.layer.Equals(14))		// not bullet
		{
				// With jumpCount 2, the first two collisions only count down and the third
				// destroys.
				if (curJumpCount == 0)
				{
					DestroyBullet();
				}
				else
				{
					curJumpCount--;
				}
		}
	}
	
	private void DestroyBullet()
	{
		// Guarded so the effect, sound and removal happen once per activation; OnEnable clears the
		// flag.
		if (!isDestroy)
		{
			// show fx
			if (fxHit != null)
			{
				Transform fx = ((GameObject)Instantiate(fxHit, myTransform.position, Quaternion.identity)).transform;
				fx.parent = GameInfo.Instance.GetMapLayerOne();
			}
			
			// play sound
			if (sfx_hit != null) AudioManager.Instance.PlayObjSfx(sfx_hit);
			// dispawn bullet
			if (!CTransform.Despawn(myTransform))
			{
				Destroy(gameObject);
			}
			isDestroy = true;
		}
	}
	
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (sfx_hit != null) AudioManager.Instance.PlayObjSfx(sfx_hit);
			hitedObj = other.transform;
		isHit = true;
		DestroyBullet();
	    GameCenter.Instance.AttackToEnemy(hitedObj);
	}
}
