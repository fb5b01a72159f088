/*
 * An abstract base for partners that move through handlers on PartnerEvent. Render runs the
 * handlers and then Move applies what they added. Subclasses supply the camera, skill and timeout
 * steps. Init has to run before Render, because it caches myTransform and the other references
 * used there.
 */
using UnityEngine;

public abstract class PartnerController : MarsBehaviour {

    public enum PartnerState {
        Start,
        Patrol,
        Action,
        TimeOut
    }

    public delegate void PartnerHandler();
    protected Vector3 m_direction;
    protected Transform m_TargetPoint;
    protected Transform m_startPoint;
    protected Transform m_backPoint;
    /// <summary>
    /// The velocity summed by this frame's handlers. Move applies it and resets it to zero, so a
    /// handler has to add again each frame to keep moving.
    /// </summary>
    protected Vector3 m_MoveMent;
    protected Transform myTransform;

    protected PartnerState m_PartnerState;

    public SpineAnimationManager m_spineAnimation;

    public Transform m_Doctor;
    public int m_SortOrder = 0;
    public float m_MoveInSpeed;
    public float m_MoveSpeed;
    public float m_MoveToCharacterSpeed;
    public PartnerHandler PartnerEvent;
    public abstract void MoveInCamera();
    public abstract void MoveOutCamera();
    public abstract void SpecialAction();
    public abstract void DoSkill();
    public abstract void TimeOut();

    public virtual void Init() {
        myTransform = transform;
        m_Doctor = MarsSingelton<GameInfo>.Instance.role.m_Character;
        m_spineAnimation = GetInterfaceComponent<SpineAnimationManager>();
        myTransform.renderer.sortingOrder = m_SortOrder;

        m_PartnerState = PartnerState.Start;
    }

    public virtual void Render() {
        if (PartnerEvent != null) {
            PartnerEvent();
        }
        Move();
    }

    /// <summary>
    /// The default entry approaches the target at m_MoveInSpeed units per second and switches to
    /// Patrol within 0.5 units.
    /// </summary>
    public virtual void MoveIn() {
        if (Vector3.Distance(myTransform.position, m_TargetPoint.position) >= 0.5f) {
            m_direction = (m_TargetPoint.position - myTransform.position).normalized;
            m_MoveMent += m_direction * m_MoveInSpeed;
        }
        else {
            PartnerEvent -= MoveIn;
            m_PartnerState = PartnerState.Patrol;
        }
    }

    public virtual void MoveOut() {
        // The partner rises until y 5.5 while moving right at the same time. At x 15 it is
        // disabled.
        if (myTransform.position.y < 5.5f) {
            m_MoveMent += Vector3.up * m_MoveSpeed;
        }
        if (myTransform.position.x < 15f) {
            m_MoveMent += Vector3.right * m_MoveInSpeed;
        }
        else {
            PartnerEvent -= MoveOut;
            gameObject.SetActive(false);
        }
    }

    public void Move() {
        myTransform.position += m_MoveMent * Time.deltaTime;
        m_MoveMent = Vector3.zero;
    }

    protected void InitTargetPosition(Transform _target) {
        m_TargetPoint = _target;
    }

}
