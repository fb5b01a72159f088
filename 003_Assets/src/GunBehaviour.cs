/*
 * Holds a gun's Spine animation and its displayed bullet object, both set in the inspector.
 */
using UnityEngine;
using Spine.Unity;

public class GunBehaviour : MonoBehaviour
{
	public SkeletonAnimation skeletonAnimation;
	public GameObject displayBullet;
}
