/*
 * Maps the Degula boss's entrance, attack, magic and death actions onto one-shot Spine clips
 * through BossAnimation.SetAnim, using names from the animation entries set in the inspector.
 */
using UnityEngine;

public class DegulaAnimation : BossAnimation
{
    public AnimationType01 animRuchang;

    public AnimationType01 animDead;

    public AnimationAttackType animAttackA;

    public AnimationAttackType animMagic_a;

    public AnimationAttackType animMagic_b;

    public void Ruchang()
    {
        // Entrance and death read animationName, while the attacks read animName.
        SetAnim(animRuchang.animationName, false);
    }

    public void AttackA()
    {
        SetAnim(animAttackA.animName, false);
    }

    public void AttackMagicA()
    {
        SetAnim(animMagic_a.animName, false);
    }

    public void AttackMagicB()
    {
        SetAnim(animMagic_b.animName, false);
    }

    public void Dead()
    {
        SetAnim(animDead.animationName, false);
    }
}
