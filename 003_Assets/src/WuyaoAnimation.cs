using UnityEngine;

public class WuyaoAnimation : BossAnimation
{
    public AnimationType01 animDead;

    public AnimationAttackType animAttackA;

    public AnimationAttackType animAttackB;

    /// <summary>
    /// All clips play once with no loop; WuyaoSystem chains the next state on completion.
    /// </summary>
    public void AttackA()
    {
        SetAnim(animAttackA.animName, false);
    }

    public void AttackB()
    {
        SetAnim(animAttackB.animName, false);
    }

    public void Dead()
    {
        SetAnim(animDead.animationName, false);
    }
}
