/*
 * Serializable Spine animation name, which is passed to SetAnimation, plus a speed value.
 */
using UnityEngine;

[System.Serializable]
public class AnimationType {
	public string animationName;
	public float animationSpeed;
}
