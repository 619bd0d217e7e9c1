/*
 * Runs a pair of Spine-animated giant hats that carry the player from one hat to the other and
 * then strike, all driven by Spine end and event callbacks. Start finds both hats, their body and
 * weapon colliders and their light children. It places each hat at a random height and records the
 * spot beside it where a transported player appears. TransportPlayer picks the destination and
 * plays the swallow animation, and PlayerOut plays the release. m_OutHat is shared between these
 * calls and the event handler and decides which hat's weapon an attack event switches on. After
 * seven unpaused seconds HatMoveOut plays the exit animation, and its end destroys the whole trap.
 */
using UnityEngine;

/*
 * Trap_Hat
 * 
 * x 0 123 243 
 * y 70 
 * z 10 115 310 
 * 巨型礼帽
 */ 
public class Trap_Hat : MonoBehaviour {

    private Vector3 centerPos = new Vector3(0,70,70);

    /// <summary>
    /// Always 1 or 2; written by TransportPlayer and read by PlayerOut and the SH_RC event.
    /// </summary>
    private int m_OutHat = 1;

    // Transform Object
    private Transform m_transform;

    private Transform m_Hat1Transform;

    private Transform m_Hat2Transform;

    // Hat animation trans pos
    private Vector3 m_Pos1;

    private Vector3 m_Pos2;

    private Vector3 temp;

    private SkeletonAnimation m_AnimHat1;

    private SkeletonAnimation m_AnimHat2;

    private SkeletonAnimation m_AnimLight1;

    private SkeletonAnimation m_AnimLight2;

    // Is Hat Out
    private bool isOut;

    private SphereCollider m_Hat1Collider;

    private SphereCollider m_Hat2Collider;

    private BoxCollider m_Hat1Weapon;

    private BoxCollider m_Hat2Weapon;

    // Trap Time;
    private float trapTime = 7f;

    // is pause game
    private bool isPause;

	// Use this for initialization
	void Start () {
        m_transform = transform;
        m_Hat1Transform = m_transform.FindChild("Hat1");
        m_Hat2Transform = m_transform.FindChild("Hat2");

        m_Hat1Collider = m_Hat1Transform.GetComponent<SphereCollider>();
        m_Hat2Collider = m_Hat2Transform.GetComponent<SphereCollider>();

        // Both kinds of collider start disabled. Body colliders turn on when the RC animation
        // ends; weapons are on only between SH_RC and SH_TC events.
        m_Hat1Collider.enabled = false;
        m_Hat2Collider.enabled = false;

        m_Hat1Weapon = m_Hat1Transform.FindChild("Weapon").GetComponent<BoxCollider>();
        m_Hat2Weapon = m_Hat2Transform.FindChild("Weapon").GetComponent<BoxCollider>();
        
        m_Hat1Weapon.enabled = false;
        m_Hat2Weapon.enabled = false;

        Vector3 posHeight = m_Hat1Transform.localPosition;
        // Each hat gets its own random local y, RandomInt(640) shifted down by 320.
        posHeight.y = M_Functions.RandomInt(640) - 320;

        m_Hat1Transform.localPosition = posHeight;
        posHeight = m_Hat2Transform.localPosition;
        posHeight.y = M_Functions.RandomInt(640) - 320;

        m_Hat2Transform.localPosition = posHeight;
        
        // Destinations are read after the random offset is applied. They are then moved 35 units
        // outward in x (left for hat 1, right for hat 2) and 45 units back in z.
        m_Pos1 = m_Hat1Transform.position;
        m_Pos1.x -= 35;
        m_Pos1.z -= 45;

        m_Pos2 = m_Hat2Transform.position;
        m_Pos2.x += 35;
        m_Pos2.z -= 45;

        m_AnimHat1 = m_Hat1Transform.GetComponent<SkeletonAnimation>();
        m_AnimLight1 = m_Hat1Transform.FindChild("Light").GetComponent<SkeletonAnimation>();

        m_AnimHat2 = m_Hat2Transform.GetComponent<SkeletonAnimation>();
        m_AnimLight2 = m_Hat2Transform.FindChild("Light").GetComponent<SkeletonAnimation>();

        // All four skeletons share one end handler, which tells them apart only by animation name;
        // only the two hats raise events.
        m_AnimHat1.state.End += M_state_End;
        m_AnimHat2.state.End += M_state_End;

        m_AnimLight1.state.End += M_state_End;
        m_AnimLight2.state.End += M_state_End;

        m_AnimHat1.state.Event += M_state_Event;
        m_AnimHat2.state.Event += M_state_Event;
	}

    /// <summary>
    /// Spine动画事件回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="trackIndex"></param>
    /// <param name="e"></param>
    private void M_state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Events are matched by their string form, which is the event name.
        switch (e.ToString())
        {
            case "SH_RC":
                // Attacks are ignored once the hats are leaving, but the SH_TC and MZ_TC events
                // still disable colliders.
                if (isOut == true)
                {
                    return;
                }
                // With the starting value 1, or after a player entered on the left, hat 2's weapon
                // is enabled. After a player entered on the right (m_OutHat 2), hat 1's weapon is.
                if (m_OutHat == 1)
                {
                    m_Hat2Weapon.enabled = true;
                }
                else
                {
                    m_Hat1Weapon.enabled = true;
                }
                AudioManager.GetInstance().PlayerAudio_FistHit();
                break;
            case "SH_TC":
                m_Hat2Weapon.enabled = false;
                m_Hat1Weapon.enabled = false;
                break;

            case "MZ_TC":
                m_Hat1Collider.enabled = false;
                m_Hat2Collider.enabled = false;
                break;
            default:

                break;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if(isOut==true||isPause==true)
        {
            return;
        }
        // Counts down only while the trap is active and unpaused, so pausing stretches the
        // seven-second lifetime.
        trapTime -= Time.deltaTime;
        if (trapTime < 0)
        {
            HatMoveOut();
            return;
        }
    }

    void M_state_End(Spine.AnimationState state, int trackIndex)
    {
        // The finished entry is identified by its animation name; RC, jin_ren and chu_ren all fall
        // back to the looping XH idle on track 1.
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "RC":
                m_Hat1Collider.enabled = true;
                m_Hat2Collider.enabled = true;
                state.SetAnimation(1, "XH", true);
                break;
            case "jin_ren":
                state.SetAnimation(1, "XH", true);
                break;
            case "chu_ren":
                state.SetAnimation(1, "XH", true);
                break;
            case "TC":
                // Stops iTween on this object and its children before removal. The first TC to
                // finish destroys the trap, and the other skeletons go with it as children.
                iTween.Stop(this.gameObject, true);
                Destroy(this.gameObject);
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// 传入玩家当前坐标。返回玩家传送的坐标
    /// </summary>
    /// <param name="m_playerPos"></param>
    /// <returns></returns>
    public Vector3 TransportPlayer(Vector3 m_playerPos)
    {
        // Example: a player at x 50 enters hat 1, which plays jin_ren on track 2, and comes out at
        // m_Pos2 beside hat 2. A player at x 0 or less goes the other way. Track 2 keeps this
        // one-shot above the XH loop on track 1.
        if (m_playerPos.x > 0)
        {
            m_AnimHat1.state.SetAnimation(2, "jin_ren", false);
            m_AnimLight1.state.SetAnimation(2, "jin_ren", false);
            m_OutHat = 2;
            return m_Pos2;
        }
        m_AnimHat2.state.SetAnimation(2, "jin_ren", false);
        m_AnimLight2.state.SetAnimation(2, "jin_ren", false);
        m_OutHat = 1;
        return m_Pos1;
    }

    /// <summary>
    /// 玩家传送出来，帽子闪烁离开
    /// </summary>
    public void PlayerOut()
    {
        // Plays chu_ren on track 3 of the destination hat, the one beside which TransportPlayer
        // placed the player.
        if(m_OutHat==1)
        {
            m_AnimHat1.state.SetAnimation(3, "chu_ren", false);
            m_AnimLight1.state.SetAnimation(3, "chu_ren", false);
        }
        else
        {
            m_AnimHat2.state.SetAnimation(3, "chu_ren", false);
            m_AnimLight2.state.SetAnimation(3, "chu_ren", false);
        }
    }

    public void HatMoveOut()
    {
        // A second call, whether from Update or from outside, does nothing.
        if (isOut == true)
        {
            return;
        }
        isOut = true;
        // Track 4 is above every other track used here, so TC overrides the idle and transport
        // animations.
        m_AnimHat1.state.SetAnimation(4, "TC", false);
        m_AnimHat2.state.SetAnimation(4, "TC", false);
        m_AnimLight1.state.SetAnimation(4,"TC",false);
        m_AnimLight2.state.SetAnimation(4, "TC", false);
    }

    public void SetPauseGame(bool isPauseGame)
    {
        // Only halts the lifetime countdown; the Spine animations keep playing.
        isPause = isPauseGame;
    }
}
