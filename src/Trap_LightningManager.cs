/*
 * Drives one Spine lightning bolt under a Trap_Lighting parent. It can hold the animation frozen
 * for DelayTime as a warning. It turns the damage collider on at SH_RC and off at SH_TC, and
 * replays the strike for the set number of turns. On the final turn it tells the parent to retreat
 * its towers and closes the curtain at SH_TC. When the animation ends it reports LightningEnd and
 * destroys itself. wholeTimeScale is the base speed restored after each change, and
 * LightningTimeScale multiplies it while the collider is live.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/**
 * Trap Lighting
 * 
 * Lighting 1 x : 5 z :-15
 * Lighting 2 x : 5 z : -25
 
 * Lighting 1 x : -5 z : -15
 * Lighting 2 x : -10 z : -25
 * 
 * Lighting 6 方位
 * 
 * 九宫格 nx5
 * X -200 0 200
 * Z -170 70 310
 * 
 */
public class Trap_LightningManager : MonoBehaviour {

    // Transform Object
    private Transform m_transform;
    
    /// <summary>
    /// 可重用闪电动画
    /// </summary>
    private SkeletonAnimation m_animation;

    private BoxCollider m_collider;

    // is script dead
    private bool isEnd;

    /// <summary>
    /// Start requires this object's parent to carry Trap_Lighting.
    /// </summary>
    private Trap_Lighting m_TrapLighting;

    // 延迟
    public float DelayTime = 0;

    // 回合延迟
    public float TurnDelay = 0;

    // 当前播放回合数
    private int index = 1;
    // 回合总数
    public int Turns = 1;
    // 闪电单次播放速度
    public float LightningTimeScale = 1;
    // 闪电播放速度
    public float wholeTimeScale = 1;

    // Use this for initialization
    void Start () {
        m_transform = transform;
        m_TrapLighting = m_transform.parent.GetComponent<Trap_Lighting>();

        m_animation = m_transform.GetComponent<SkeletonAnimation>();
        m_animation.state.End += state_End;
        m_animation.state.Event += state_Event;
        m_animation.timeScale = 1;

        m_collider = m_animation.transform.GetComponent<BoxCollider>();
        m_collider.enabled = false;

        // The strike sound is skipped during the first game.
        if (Single.GetInstance().IsFirstGame() == false)
        {
            AudioManager.GetInstance().LightningAudio();
        }
        m_animation.timeScale = wholeTimeScale;

        if (DelayTime > 0)
        {
            // Without a delay the bolt plays at wholeTimeScale from the start.
            StartCoroutine(WaitToLightning());
        }
    }

    // 延迟播放，视觉警示
    IEnumerator WaitToLightning()
    {
        m_animation.timeScale = 0;
        yield return new WaitForSeconds(DelayTime);
        m_animation.timeScale = wholeTimeScale;
    }

    // Spine 动画 event 事件回调
    private void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (isEnd == true)
        {
            return;
        }

        switch (e.ToString())
        {
            case "SH_RC":
                m_collider.enabled = true;
                
                // Example: LightningTimeScale 0.5 and wholeTimeScale 2 give a speed of 1 while the
                // collider is on.
                m_animation.timeScale = LightningTimeScale * wholeTimeScale;
                break;
            case "SH_TC":
                m_collider.enabled = false;
                m_animation.timeScale = wholeTimeScale;
                // Earlier turns only disable the collider; the parent is notified once, on the
                // last turn.
                if (Turns > 1)
                {
                    return;
                }
                m_TrapLighting.TowerMoveOut();
                GameMaster.instance.CloseCurtain();

                break;
            default:

                break;
        }
    }

    // Spine 动画完成回调
    private void state_End(Spine.AnimationState state, int trackIndex)
    {
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "jiesuan_shandian":
                // Example: Turns 3 gives three strikes; this branch runs twice, lowering Turns to
                // 2 and then 1.
                if (Turns > 1) {
                    Turns--;
                    StartCoroutine(PlayNextTurn());
                    return;
                }
                m_TrapLighting.LightningEnd();
                AudioManager.GetInstance().LightningAudioEnd();
                Destroy(this.gameObject);
                break;
            default:

                break;
        }
    }

    // 播放下一回合闪电
    IEnumerator PlayNextTurn()
    {
        // Freezes the bolt for TurnDelay seconds between strikes.
        if (TurnDelay > 0)
        {
            m_animation.timeScale = 0;
            yield return new WaitForSeconds(TurnDelay);
        }
        m_animation.timeScale = wholeTimeScale;
        // All tracks are cleared before the strike starts on the next track index, so only the new
        // strike plays; index rises by one each turn.
        m_animation.state.ClearTracks();
        m_animation.state.SetAnimation(index++, "jiesuan_shandian", false);
    }

    void OnDestroy()
    {
        // Unsubscribes so the skeleton's state stops calling into this destroyed component.
        m_animation.state.End -= state_End;
        m_animation.state.Event -= state_Event;
    }

    public void SetPauseGame(bool isPauseGame)
    {
        if(isPauseGame)
        {
            m_animation.timeScale = 0;
        }else
        {
            m_animation.timeScale = m_collider.enabled ? LightningTimeScale * wholeTimeScale : wholeTimeScale;
        }
        // Also pauses or resumes the parent's towers; with several bolts, each one passes the call
        // on.
        m_TrapLighting.PauseTowerAnimaiton(isPauseGame);
    }

    /// <summary>
    /// 闪电加速结束
    /// </summary>
    public void MoveOut()
    {
        // No time scale is set here. The faster speed applies the next time the code assigns from
        // wholeTimeScale, such as at the next SH_RC or SH_TC. Turns 1 makes the turn in progress
        // the last one.
        Turns = 1;
        wholeTimeScale = 4;
        DelayTime = 0;
        TurnDelay = 0;
    }
}
