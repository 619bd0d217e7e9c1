/*
 * Runs the pencil trap: a Spine switch on the floor, a Spine pencil above it and a UI Image that
 * shows how far the launch has charged. While the player stays near SwitchPos, Update raises the
 * charge, which is full after FillTime seconds. The charge drains five times slower when the
 * player steps off. A full charge plays the JH_CF launch, whose events toggle the pencil's damage
 * collider and whose end destroys the trap. Without a launch the trap retreats with TC after
 * DeadTime seconds, or earlier through MoveOut. Each new animation goes on a higher track through
 * the shared index counter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/**
 * Trap Pencil (0,0,0)
 * 
 * Pencil_Up
 * Pencil_Down(Vector3)
 * 
 * 自然消失 10秒消失
 * 
 * 场景内中央大门左右两边前后两个
 All Speed:30
 x -210 210
 z -290 -30
 * 
 */
public class Trap_Pencil : MonoBehaviour {

    // Transform Object
    private Transform m_transform;

    // power station
    private SkeletonAnimation m_animation_Up;

    private SkeletonAnimation m_animation_Down;

    private SphereCollider m_switchCollider;

    private BoxCollider m_pencilCollider;

    /// <summary>
    /// Read once in Start; if no player existed then, Update never charges the switch.
    /// </summary>
    private Transform m_player;

    private UnityEngine.UI.Image m_TrapRate;

    private float FillAmount=0;

    /// <summary>
    /// Starts at 10 seconds and is reused as the 0.8-second recheck interval if the player is
    /// charging at timeout.
    /// </summary>
    private float DeadTime = 10;

    private float FillTime = 0.6f;

    private bool isEnd;

    private bool isFillState;

    // 控制Spine动画序号
    private int index = 1;

    /// <summary>
    /// The default switch is on the positive-x side; the Trap_Pencil2 instance mirrors it to x
    /// -210.
    /// </summary>
    private Vector3 SwitchPos = new Vector3(210,70.3f,-290);

    private bool isLaunched;

    private Vector3 m_switchPos;
    
    // Use this for initialization
	void Start () {

        m_transform = transform;

        if(gameObject.name== "Trap_Pencil2(Clone)")
        {
            SwitchPos = new Vector3(-210, 70.3f, -290);
        }

        m_switchCollider = m_transform.FindChild("Pencil_Down").GetComponent<SphereCollider>();
        m_switchPos = m_switchCollider.center;
        m_switchPos = new Vector3(m_switchPos.x, 0, m_switchPos.y);
        m_switchCollider.enabled = false;

        m_pencilCollider = m_transform.FindChild("Pencil_Up").FindChild("ColliderBone").FindChild("Cube").GetComponent<BoxCollider>();
        m_pencilCollider.enabled = false;

        m_animation_Up = m_transform.FindChild("Pencil_Up").GetComponent<SkeletonAnimation>();
        m_animation_Up.state.End += M_animation_state_End;
        m_animation_Up.state.Event += M_animation_Up_state_Event;
        m_animation_Down = m_transform.FindChild("Pencil_Down").GetComponent<SkeletonAnimation>();
        m_animation_Down.state.End += M_animation_state_End;
        
        if (GameMaster.instance.m_CurrentPlayer != null)
        {
            m_player = GameMaster.instance.m_CurrentPlayer.transform;
        }

        m_TrapRate = m_transform.FindChild("Bone").FindChild("TrapRate").GetComponent<UnityEngine.UI.Image>();

        StartCoroutine(NatrueMoveOut());
    }

    private void M_animation_Up_state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        switch (e.ToString())
        {
            case "SH":
                m_pencilCollider.enabled = true;
                AudioManager.GetInstance().PencilAttack();
                // A hit also shortens the game's trap interval through GameMaster.
                GameMaster.instance.ShortTrapMakeTime();
                break;
            case "SH_NO":
                m_pencilCollider.enabled = false;
                break;
            case "ZD":
                Single.GetInstance().ShakeCreen();
                break;
            default:

                break;
        }
    }

    private void M_animation_state_End(Spine.AnimationState state, int trackIndex)
    {
        
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "RC":
                // Both skeletons share this handler, so each starts its own XH loop when its RC
                // ends, and the switch becomes live.
                state.SetAnimation(index++, "XH", true);
                m_switchCollider.enabled = true;
                break;
            case "JH_CF":
                // The end of the launch removes the trap; isEnd is set first so MoveOut does
                // nothing further.
                isEnd = true;
                Destroy(this.gameObject);
                break;
            case "TC":
                Destroy(this.gameObject);
                break;
            default:
                break;
        }
    }

    void Update ()
    {
		if(isLaunched == true || isEnd == true || m_player == null)
        {
            return;
        }

        // 4900 is 70 squared, so the player must be within 70 units of the switch, measured in 3D
        // including height.
        if ((SwitchPos-m_player.position).sqrMagnitude<4900)
        {
            // The charge animation and step sound start only on the frame the player arrives, not
            // on every frame.
            if(isFillState == false)
            {
                isFillState = true;
                m_animation_Up.state.SetAnimation(index, "JH_XH", true);
                m_animation_Down.state.SetAnimation(index++, "JH_XH", true);

                AudioManager.GetInstance().StepPencilSwitch();
            }

            // Example: standing on the switch for 0.3 seconds gives 0.3/0.6 = 0.5.
            FillAmount += Time.deltaTime / FillTime;
            if (FillAmount>=1)
            {
                FillAmount = 1;
                // Both skeletons launch on the same new track, and isLaunched stops all further
                // charging in Update.
                m_animation_Up.state.SetAnimation(index, "JH_CF", false);
                m_animation_Down.state.SetAnimation(index++, "JH_CF", false);
                
                isLaunched = true;
                m_switchCollider.enabled = false;

                StartCoroutine(TrapRateMoveOut());
            }
        }else
        {
            // Leaving before the charge is full sets both skeletons back to XH and plays the break
            // sound once.
            if(isFillState==true)
            {
                isFillState = false;
                
                m_animation_Up.state.SetAnimation(index, "XH", true);
                m_animation_Down.state.SetAnimation(index++, "XH", true);
                AudioManager.GetInstance().BreakPencilSwitch();
            }
            if(FillAmount>0)
            {
                // Drains at one fifth of the fill rate; from 0.5 it takes 0.5 × 0.6 × 5 = 1.5
                // seconds to reach 0.
                FillAmount -= Time.deltaTime / FillTime/5;
                if(FillAmount<0)
                {
                    FillAmount = 0;
                }
            }
        }
        // Also runs on the launch frame, so the gauge shows 1 before it is removed.
        m_TrapRate.fillAmount = FillAmount;
    }

    IEnumerator TrapRateMoveOut()
    {
        yield return new WaitForSeconds(0.3f);
		// Both MoveOut and the launch can start this coroutine, and a gauge already destroyed
		// compares equal to null.
		if(m_TrapRate!=null)
		{
        	Destroy(m_TrapRate.gameObject);
		}
    }

    IEnumerator NatrueMoveOut()
    {
        yield return new WaitForSeconds(DeadTime);
        // After a launch isFillState stays true because Update returns early, so this keeps
        // rechecking every 0.8 seconds until the launch end destroys the trap.
        if(isFillState == false)
        {
            MoveOut();
        }else
        {
            DeadTime = 0.8f;
            StartCoroutine(NatrueMoveOut());
        }
    }

    /// <summary>
    /// 铅笔飞出视野
    /// </summary>
    public void MoveOut()
    {
        // isEnd makes the retreat happen only once and is also set at the end of the launch; a
        // call during the launch flight still replaces JH_CF with TC.
        if (!isEnd)
        {
            m_animation_Up.state.SetAnimation(index, "TC", false);
            m_animation_Down.state.SetAnimation(index++, "TC", false);
            StartCoroutine(TrapRateMoveOut());
            m_pencilCollider.enabled = false;
            m_switchCollider.enabled = false;
            isEnd = true;
        }
    }
}
