/*
 * Runs one chasing enemy. A NavMeshAgent steers it toward the current player, or away from the
 * player when roles are reversed. A Spine skeleton plays its entry, loop, edge and death clips,
 * and trigger hits from tagged hazards kill it, add score and may drop a diamond. Start chooses
 * the skin and scales speed by level, then plays the entry clip; state_End turns the enemy active
 * once that clip finishes. Update checks the flags isDead, isOut, isEnd and isReady in that order
 * and refreshes the path about every 0.2 s. Other game code drives exits, catches, pauses,
 * revivals, shields and boss rushes through the public methods.
 */
using UnityEngine;
using System.Collections;
using Spine;
using UnityEngine.AI;
using System.Collections.Generic;

public class enmeyControl : MonoBehaviour
{
    /// <summary>
    /// Planar speed, in units per second, above which aniamtionSpeed raises the skeleton's time
    /// scale past its 0.5 base.
    /// </summary>
    private float SpeedScale = 2000f;
    /// <summary>
    /// Countdown in seconds for Update; when it drops below zero, MoveTo and aniamtionSpeed run and
    /// it resets to 0.2.
    /// </summary>
    private float updateTime = 0.2f;
    private float deadTime = 0.55f;
    /// <summary>
    /// Seconds a dead body keeps drifting. Each death offset is divided by this value, so the whole
    /// offset is covered in this time: 80 units / 0.4 s = 200 units per second.
    /// </summary>
    private float deadMoveTime = 0.4f;

    /// <summary>
    /// Base agent speed and acceleration. Start scales them by level, and big, boss and strong
    /// enemies replace them.
    /// </summary>
    private float m_maxSpeed = 600.0f;
    private float m_acceleration = 800f;

    Transform m_transform;

    NavMeshAgent m_agent;
    BoxCollider m_Collider;
    SkeletonAnimation m_animation;
    private Vector3 m_origScale = Vector3.zero;

    /// <summary>
    /// Boss aiming state. BossAim re-targets every BossAimInterval seconds and adds that interval
    /// to BossAimTimeCurrent until it passes BossAimTime, then rushes.
    /// </summary>
    Vector3 BossRushTargetPos;
    float BossAimInterval = 0.1f;
    float BossAimTime = 3f;
    float BossAimTimeCurrent = 0;

    /// <summary>
    /// Two position samples taken one aniamtionSpeed call apart; their difference gives the
    /// measured movement.
    /// </summary>
    Vector3 laterPosition, lastPosition;

    bool isHurtProtect = false;
    /// <summary>
    /// Set by MoveOut while the enemy walks off the field; Update removes it once it crosses the
    /// border.
    /// </summary>
    bool isOut = false;
    /// <summary>
    /// Stops chasing and loop-clip restarts. Set by MoveOut, CatchPlayer, RunToPlayer and
    /// CatchPlayerFire; cleared only by ReActiveEnemy.
    /// </summary>
    bool isEnd = false;
    bool isShield = false;
    bool isBoss = false;
    bool isBigOne = false;
    bool isPause = false;
    bool isButtonCollide = false;
    bool isDead = false;
    /// <summary>
    /// False until the entry clip ends, so Update does no path work while the enemy is still
    /// entering.
    /// </summary>
    bool isReady = false;
    bool isEdgeMod = false;
    /// <summary>
    /// True while the shield's "boom" clip plays; it keeps ShieldRemove from restarting the break.
    /// </summary>
    bool isShieldBreaking = false;

    Vector3 deadMoveDirection;

    private int speedState = 0;

    float hurtProtectTime = 2f;

    float m_BossScale = 1;

    /// <summary>
    /// Next Spine track index. Each new clip goes onto a fresh, higher track through AnimIndex++,
    /// so it sits above older ones. The index returns to 1 whenever the tracks are cleared, and
    /// track 0 holds the entry clip.
    /// </summary>
    int AnimIndex = 1;

    /// <summary>
    /// 100 means no colour was given; any value set through SetColor before Start replaces the
    /// random skin index.
    /// </summary>
    int colorIndex = 100;

    /// <summary>
    /// Copied from GameValues in Start and changed by ReveseRole. When true, MoveTo flees instead
    /// of chasing and the loop clip is "XH2".
    /// </summary>
    private bool isRoleRevese;
    /// <summary>
    /// Read by MoveTo to force a run toward a corner. It is cleared when the entry clip ends and
    /// after that redirect is issued.
    /// </summary>
    private bool isCollideEdges = false;

    float[] edges = new float[4];

    /// <summary>
    /// Skins indexed by colour. Big enemies use index 4, so the array needs at least five entries
    /// when they appear.
    /// </summary>
    public SkeletonDataAsset[] m_Datas;
    /// <summary>
    /// Shield prefab; m_Sheild holds the live instance parented to this enemy.
    /// </summary>
    public Transform InvincibleSheild;
    private Transform m_Sheild;

    void Start()
    {
        m_transform = transform;
        m_agent = GetComponent<NavMeshAgent>();
        m_Collider = GetComponent<BoxCollider>();

        m_animation = transform.FindChild("Enemy_A").GetComponent<SkeletonAnimation>();
        m_animation.skeletonDataAsset.defaultMix = 0.2f;

        int ranIndex = M_Functions.RandomInt(100);
        int ranColor = M_Functions.RandomInt(3);

        // SetColor runs before Start, so a chosen colour wins over the random one.
        if (colorIndex != 100)
        {
            ranColor = colorIndex;
        }

        // SetBigEnemy must run before Start for this block to apply. Big enemies get skin 4, lower
        // speeds, a larger agent and collider, and sorting order 130 so they draw over normal
        // ones.
        if (isBigOne)
        {
            ranColor = 4;
            m_maxSpeed = 400f;
            m_acceleration = 300f;
            m_agent.radius = 75;
            m_agent.height = 40;
            m_Collider.center = new Vector3(0, 0, -5);
            m_Collider.size = new Vector3(110, 40, 180);
            transform.FindChild("Enemy_A").GetComponent<MeshRenderer>().sortingOrder = 130;
            m_origScale = m_transform.localScale;
        }
        // Level scaling: level 1 halves the speeds, levels 2–5 use 0.65, levels 6–10 use 0.8, and
        // later levels are unchanged. For example, a normal enemy on level 3 gets 600 × 0.65 = 390
        // speed.
        if (M_GameData.GetInstance().GetThisLevel() == 1)
        {
            m_maxSpeed *= 0.5f;
            m_acceleration *= 0.5f;
        }
        else
        {
            if (M_GameData.GetInstance().GetThisLevel() <= 5)
            {
                m_maxSpeed *= 0.65f;
                m_acceleration *= 0.65f;
            }
            else
            {
                if (M_GameData.GetInstance().GetThisLevel() <= 10)
                {
                    m_maxSpeed *= 0.8f;
                    m_acceleration *= 0.8f;
                }
            }
        }

        // After swapping the skeleton data, Reset rebuilds the skeleton. The entry clip "RC" then
        // plays once on track 0, and its end is handled in state_End.
        m_animation.skeletonDataAsset = m_Datas[ranColor];
        m_animation.Reset();
        m_animation.state.SetAnimation(0, "RC", false);
        // Both handlers are removed again in OnDestroy.
        m_animation.state.End += state_End;
        m_animation.state.Event += M_animation_state_Event;
        // Seeds both samples with the spawn position, so the first speed measurement spans from
        // spawn.
        lastPosition = m_transform.position;
        laterPosition = lastPosition;

        isRoleRevese = GameValues.isRoleRevese;

        m_transform.SetParent(GameMaster.instance.transform.parent);

        // The collider stays off until the entry clip ends, so hazards and buttons can't hit an
        // entering enemy.
        m_Collider.enabled = false;
    }

    private void M_animation_state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Dispatches on the Spine event's name. "jiao" roars, shakes the screen and shields every
        // object tagged Enemy through ShieldOn.
        switch (e.ToString())
        {
            case "ZD":
                Single.GetInstance().ShakeCreen();
                break;
            case "jiao":
                AudioManager.GetInstance().DinosaurRoar();
                GameMaster.instance.BossRoarShake();
                ShieldOn();
                break;
            default:
                break;
        }
    }

    public void SetBigEnemy()
    {
        // Start reads isBigOne, and MoveOut reads isBoss.
        isBigOne = true;
        isBoss = true;
    }

    public void SetColor(int color)
    {
        colorIndex = color;
    }

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        // Fires when a clip ends on any track of this skeleton. ShieldRemove also hooks it to the
        // shield's skeleton, so the shield's "boom" arrives here too.
        string animationName = state.GetCurrent(trackIndex).ToString();

        // Death and exit clips: in guide-retry mode the enemy revives into its loop clip with the
        // drift timer restored; otherwise the object is destroyed.
        if ((animationName == "SW_diaoluo") || (animationName == "SW_chuizi") || (animationName == "TC") || (animationName == "SW_zhuang") || (animationName == "SW_shandian"))
        {
            if (GameMaster.instance.isGuideRetry)
            {
                if (isRoleRevese)
                {
                    m_animation.state.SetAnimation(AnimIndex++, "XH2", true);
                }
                else
                {
                    m_animation.state.SetAnimation(AnimIndex++, "XH", true);
                }
                isDead = false;
                deadMoveTime = 0.4f;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else if (animationName == "boom")
        {
            if (m_Sheild != null)
            {
                m_Sheild.gameObject.SetActive(false);
                isShieldBreaking = false;
                isShield = false;
            }
        }
        else
        {
            // Once ended, no loop clip is restarted by the clip endings below.
            if (isEnd)
            {
                return;
            }
            // End of the entry clip (or "pengzhuang"): the enemy becomes active, its collider
            // turns on, the loop clip starts at base speed 0.5, and the edge-polling coroutine
            // begins.
            if ((animationName == "RC") || (animationName == "pengzhuang"))
            {

                if (!isEnd && !isDead)
                {
                    isReady = true;
                    m_Collider.enabled = true;
                    if (isRoleRevese)
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "XH2", true);
                    }
                    else
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "XH", true);
                    }
                    m_animation.timeScale = 0.5f;

                    isCollideEdges = false;
                    StartCoroutine(CheckEdgeAnimtion());

                }
            }
            else if (animationName == "QH")
            {
                if (!isEnd && !isDead)
                {
                    if (isRoleRevese)
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "XH2", true);
                    }
                    else
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "XH_BY", true);
                    }
                }

            }
            else if (animationName == "QH2")
            {
                if (!isEnd && !isDead)
                {
                    if (isRoleRevese)
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "XH2", true);
                    }
                    else
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "XH", true);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A dead enemy only drifts; deadMoveDirection is a velocity, so the body travels its death
        // offset over deadMoveTime.
        if (isDead)
        {
            if (deadMoveTime > 0)
            {
                m_transform.position += deadMoveDirection * Time.deltaTime;
                deadMoveTime -= Time.deltaTime;
            }
            return;
        }
        if (isOut)
        {
            // Out-of-bounds test: |x| > 220, or z outside −270..410 (|z − 70| > 340). The "TC"
            // clip then plays, and its end in state_End destroys the object unless guide retry is
            // on.
            if ((Mathf.Abs(m_transform.position.x) > 220) || Mathf.Abs(m_transform.position.z - 70f) > 340f)
            {
                isDead = true;
                m_animation.state.SetAnimation(AnimIndex++, "TC", false);
                if (isBigOne)
                {
                    AudioManager.GetInstance().BossMoveOut();
                }
                if (isShield)
                {
                    ShieldRemove();
                }
                m_agent.enabled = false;
                isOut = false;

                // Turns the body to face the side it left by.
                if (m_transform.position.x > 220)
                {
                    iTween.RotateTo(gameObject, new Vector3(0, 90, 0), 0.15f);
                }
                else if (m_transform.position.x < -220)
                {
                    iTween.RotateTo(gameObject, new Vector3(0, -90, 0), 0.15f);
                }
                else if (m_transform.position.z > 410)
                {
                    iTween.RotateTo(gameObject, new Vector3(0, 0, 0), 0.15f);
                }
                else if (m_transform.position.z < -270)
                {
                    iTween.RotateTo(gameObject, new Vector3(0, 180, 0), 0.15f);
                }

                return;
            }
            // While still heading out, the agent is turned back on in case something disabled it.
            if (!m_agent.enabled)
            {
                m_agent.enabled = true;
            }


            return;
        }
        if (isEnd)
        {
            // When a final position exists and the enemy is more than 200 units from it (200² =
            // 40000), nothing changes. Inside that range the agent drops to speed 1 with a huge
            // acceleration, which all but halts it.
            if (GameValues.GetFinalPos() != Vector3.zero)
            {
                if ((m_transform.position - GameValues.GetFinalPos()).sqrMagnitude > 40000)
                {
                    return;
                }
            }
            m_agent.acceleration = 10000;
            m_agent.speed = 1;
            return;
        }
        if (!isReady)
        {
            return;
        }

        // Path and animation-speed refresh about every 0.2 s instead of every frame.
        if (updateTime < 0)
        {
            updateTime = 0.2f;
            MoveTo();
            aniamtionSpeed();
        }
        else
        {
            updateTime -= Time.deltaTime;
        }
    }

    void MoveTo()
    {
        if (!m_agent.isActiveAndEnabled)
        {
            return;
        }
        // Any exception, such as a missing player, is swallowed and this refresh is skipped.
        try
        {
            Vector3 target = GameMaster.instance.m_CurrentPlayer.transform.position;
            if (isRoleRevese)
            {
                // Enemy-minus-player offset in x and z; the y slot holds the player's y.
                Vector3 distance = new Vector3(m_transform.position.x - target.x, target.y, m_transform.position.z - target.z);
                // Reversed roles: a player within 500 units makes the enemy flee to player + 2 ×
                // offset, clamped to x −260..260 and z −360..470. Example: player (0,0), enemy
                // (100,50) gives target (200,100).
                if (checkDistance(distance.x, distance.z, 500))
                {
                    target.x = target.x + (distance.x) * 2;
                    target.z = target.z + (distance.z) * 2;

                    if (target.x > 260f)
                    {
                        target.x = 260f;
                    }
                    else if (target.x < -260f)
                    {
                        target.x = -260f;
                    }

                    if (target.z > 470f)
                    {
                        target.z = 470f;
                    }
                    else if (target.z < -360f)
                    {
                        target.z = -360f;
                    }

                    m_agent.SetDestination(target);
                    m_agent.acceleration = m_acceleration * 1.5f;
                    m_agent.speed = m_maxSpeed;

                    // Player-minus-enemy offset, used to decide which way to escape along an edge.
                    float X = -distance.x;
                    float Z = -distance.z;

                    // Field corners at the enemy's height, so checkCorner measures flat distance.
                    Vector3 leftTop = new Vector3(-260, m_transform.position.y, 470);
                    Vector3 rightTop = new Vector3(260, m_transform.position.y, 470);
                    Vector3 leftDown = new Vector3(-260, m_transform.position.y, -360);
                    Vector3 rightDown = new Vector3(260, m_transform.position.y, -360);

                    // Cornered (within 100 units) with the player within 350, the enemy runs along
                    // an edge away from the player. Example at left-down: enemy (−240,−340),
                    // player (−100,−340) gives X = 140, Z = 0, so X − Z > 0 and the target is
                    // leftTop.
                    if (checkCorner(leftDown) && checkDistance(distance.x, distance.z, 350))
                    {
                        if (X - Z < 0)
                        {
                            m_agent.SetDestination(rightDown);
                        }
                        else
                        {
                            m_agent.SetDestination(leftTop);
                        }
                    }
                    else if (checkCorner(rightDown) && checkDistance(distance.x, distance.z, 350))
                    {
                        if (X + Z > 0)
                        {
                            m_agent.SetDestination(leftDown);
                        }
                        else
                        {
                            m_agent.SetDestination(rightTop);
                        }
                    }
                    else if (checkCorner(leftTop) && checkDistance(distance.x, distance.z, 350))
                    {
                        if (X + Z < 0)
                        {
                            m_agent.SetDestination(rightTop);
                        }
                        else
                        {
                            m_agent.SetDestination(leftDown);
                        }
                    }
                    else if (checkCorner(rightTop) && checkDistance(distance.x, distance.z, 350))
                    {
                        if (X - Z > 0)
                        {
                            m_agent.SetDestination(leftTop);
                        }
                        else
                        {
                            m_agent.SetDestination(rightDown);
                        }
                    }
                    else if (isCollideEdges && checkDistance(distance.x, distance.z, 350))
                    {
                        if (X > 0)
                        {
                            if (Z > 0)
                            {
                                m_agent.SetDestination(leftDown);
                            }
                            else
                            {
                                m_agent.SetDestination(rightDown);
                            }
                        }
                        else
                        {
                            if (Z > 0)
                            {
                                m_agent.SetDestination(leftTop);
                            }
                            else
                            {
                                m_agent.SetDestination(rightTop);
                            }
                        }
                        isCollideEdges = false;
                    }
                }
                else
                {
                    // Player farther than 500: the destination is left as is and acceleration is
                    // set to zero.
                    m_agent.acceleration = 0;
                    m_agent.speed = m_maxSpeed;
                }
            }
            else
            {
                // Normal chase straight at the player with the level-scaled speed.
                m_agent.acceleration = m_acceleration;
                m_agent.speed = m_maxSpeed;
                m_agent.SetDestination(target);
            }

        }
        catch
        {
        }
    }

    bool checkCorner(Vector3 m_corner)
    {
        // True when within 100 units. The corners share the enemy's y, so this is planar distance.
        return (Vector3.Distance(m_transform.position, m_corner) < 100f);
    }

    bool checkDistance(float X, float Z, float m_distance)
    {
        // Planar length of (X, Z); a length exactly equal to the limit counts as inside. Example:
        // (300, 400) has length 500, so it returns true for a limit of 500.
        if (Mathf.Pow(Mathf.Pow(X, 2) + Mathf.Pow(Z, 2), 0.5f) > m_distance)
        {
            return false;
        }

        return true;
    }

    private void aniamtionSpeed()
    {
        // Shifts the samples, then divides the planar displacement since the last call by this
        // frame's deltaTime. Example: 40 units at 0.016 s gives 2500, so rate 1.25 and time scale
        // 0.625. The rate is capped at 2.4, for a time scale of 1.2.
        laterPosition = lastPosition;
        lastPosition = m_transform.position;
        Vector3 vector = lastPosition - laterPosition;
        float currentSpeed = Mathf.Pow(Mathf.Pow(vector.x, 2) + Mathf.Pow(vector.z, 2), 0.5f) / Time.deltaTime;
        if (currentSpeed > SpeedScale)
        {
            float speedRate = currentSpeed / SpeedScale;
            if (speedRate > 2.4f)
            {
                speedRate = 2.4f;
            }
            m_animation.timeScale = speedRate * 0.5f;
        }
        else
        {
            m_animation.timeScale = 0.5f;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        string otherTag = other.tag;
        // Buttons push the enemy even when shielded or when the global enemy shield is on.
        if (otherTag == "ActiveButton")
        {
            isButtonCollide = true;
            StartCoroutine(ButtonCollideMove(other));
        }
        else
        {
            // While the global enemy shield is on, hazards don't affect normal enemies; big ones
            // still take hits.
            if (GameMaster.instance.isEnemyShield == true && !isBigOne)
            {
                return;
            }

            // Pits don't break a shield; a shielded enemy just ignores them.
            if (otherTag == ("Trap"))
            {
                if (isShield)
                {
                    return;
                }
                // Guide retry: the enemy falls with no score, and state_End later revives it
                // instead of destroying it.
                if (GameMaster.instance.isGuideRetry)
                {

                    AudioManager.GetInstance().PlayerDropAudio();
                    m_animation.state.SetAnimation(AnimIndex++, "SW_diaoluo", false);
                    m_Collider.enabled = false;

                    isDead = true;

                    // Drifts toward the trap's centre over deadMoveTime.
                    deadMoveDirection = (other.gameObject.transform.position - m_transform.position) / deadMoveTime;

                    return;
                }
                else
                {
                    // Big enemies are immune to pits outside guide retry.
                    if (isBigOne)
                    {
                        return;
                    }
                    AudioManager.GetInstance().PlayerDropAudio();
                    m_animation.state.SetAnimation(AnimIndex++, "SW_diaoluo", false);
                    m_Collider.enabled = false;
                    m_animation.timeScale = 1f;

                    isDead = true;
                    m_Collider.enabled = false;
                    m_agent.enabled = false;
                    deadMoveDirection = (other.gameObject.transform.position - m_transform.position) / deadMoveTime;
                    GameValues.addScores();

                    GameMaster.instance.ShowScore();

                    // The diamond is placed 80 units from the trap centre, on the enemy's side.
                    Vector3 offsetVector = m_transform.position - other.gameObject.transform.position;
                    offsetVector.Normalize();
                    offsetVector = offsetVector * 80;

                    GameMaster.instance.TryCreateDiamond(other.gameObject.transform.position + offsetVector);
                }
            }
            else if (otherTag == ("Fire"))
            {

                // A shield absorbs this hit and starts breaking instead of the enemy dying; the
                // other hazard branches below do the same.
                if (isShield)
                {
                    ShieldRemove();
                    return;
                }
                AudioManager.GetInstance().PlayerDropAudio();
                if (isBigOne)
                {
                    m_animation.state.SetAnimation(AnimIndex++, "SW_zhuang", false);
                    AudioManager.GetInstance().PlayAudioBossDie();
                }
                else
                {
                    m_animation.state.SetAnimation(AnimIndex++, "SW_diaoluo", false);

                }
                m_animation.timeScale = 1f;
                isDead = true;
                m_Collider.enabled = false;
                m_agent.enabled = false;
                deadMoveDirection = (other.gameObject.transform.position - m_transform.position) / deadMoveTime;
                GameValues.addScores();

                GameMaster.instance.ShowScore();

                GameMaster.instance.TryCreateDiamond(m_transform.position);
            }
            else if (otherTag == ("Trap_Lighting"))
            {
                if (isShield)
                {
                    ShieldRemove();
                    return;
                }
                AudioManager.GetInstance().PlayAudioEnmeyDie_Lightning();
                if (isBigOne)
                {
                    AudioManager.GetInstance().PlayAudioBossDie();
                }
                m_animation.state.SetAnimation(AnimIndex++, "SW_shandian", false);
                m_animation.timeScale = 1f;

                isDead = true;
                m_Collider.enabled = false;
                m_agent.enabled = false;
                // Zero drift time makes Update skip the drift for lightning deaths.
                deadMoveTime = 0f;
                GameValues.addScores();

                GameMaster.instance.ShowScore();

                GameMaster.instance.TryCreateDiamond(m_transform.position);
            }
            else if (otherTag == ("Trap_Thorn"))
            {
                if (isShield)
                {
                    ShieldRemove();
                    return;
                }
                if (isBigOne)
                {
                    AudioManager.GetInstance().PlayAudioBossDie();
                }
                AudioManager.GetInstance().PlayerStabbedAudio();
                m_animation.state.SetAnimation(AnimIndex++, "SW_zhuang", false);
                m_animation.timeScale = 1f;

                isDead = true;
                m_Collider.enabled = false;
                m_agent.enabled = false;

                // Body movement for this death is handed to BeStabbed instead of using
                // deadMoveDirection.
                Single.GetInstance().BeStabbed(m_transform, other.gameObject);
                GameValues.addScores();

                GameMaster.instance.ShowScore();

                GameMaster.instance.TryCreateDiamond(m_transform.position);
            }
            else if (otherTag == ("Trap_Tank"))
            {
                if (isShield)
                {
                    ShieldRemove();
                    return;
                }
                if (isBigOne)
                {
                    AudioManager.GetInstance().PlayAudioBossDie();
                }
                AudioManager.GetInstance().PlayerStabbedAudio();
                m_animation.state.SetAnimation(AnimIndex++, "SW_zhuang", false);
                m_animation.timeScale = 1f;

                isDead = true;
                m_Collider.enabled = false;
                m_agent.enabled = false;

                Single.GetInstance().BeCollided(m_transform, other.gameObject);
                GameValues.addScores();

                GameMaster.instance.ShowScore();

                GameMaster.instance.TryCreateDiamond(m_transform.position);
            }
            else if (otherTag == ("Trap_Hammer"))
            {
                if (isShield)
                {
                    ShieldRemove();
                    return;
                }
                if (isBigOne)
                {
                    AudioManager.GetInstance().PlayAudioBossDie();
                }
                AudioManager.GetInstance().PlayerStabbedAudio();
                m_animation.state.SetAnimation(AnimIndex++, "SW_chuizi", false);
                m_animation.timeScale = 1f;

                isDead = true;
                m_Collider.enabled = false;
                m_agent.enabled = false;
                GameValues.addScores();

                GameMaster.instance.ShowScore();

                GameMaster.instance.TryCreateDiamond(m_transform.position);
            }
            else if (otherTag == ("CarWeapon"))
            {
                if (isShield)
                {
                    ShieldRemove();
                    return;
                }
                if (isBigOne)
                {
                    AudioManager.GetInstance().PlayAudioBossDie();
                }
                AudioManager.GetInstance().PlayerStabbedAudio();
                m_animation.state.SetAnimation(AnimIndex++, "SW_zhuang", false);
                m_animation.timeScale = 1f;

                isDead = true;
                m_Collider.enabled = false;
                m_agent.enabled = false;
                GameValues.addScores();

                GameMaster.instance.ShowScore();

                GameMaster.instance.TryCreateDiamond(m_transform.position);

                // Knockback of 50 units straight away from the weapon, covered over deadMoveTime;
                // the hat weapon below uses 30.
                Vector3 tempOffset = m_transform.position - other.gameObject.transform.position;
                tempOffset.Normalize();
                tempOffset *= 50;
                deadMoveDirection = tempOffset / deadMoveTime;

            }
            else if (otherTag == ("HatWeapon"))
            {
                if (isShield)
                {
                    ShieldRemove();
                    return;
                }
                if (isBigOne)
                {
                    AudioManager.GetInstance().PlayAudioBossDie();
                }
                AudioManager.GetInstance().PlayerStabbedAudio();
                m_animation.state.SetAnimation(AnimIndex++, "SW_zhuang", false);
                m_animation.timeScale = 1f;

                isDead = true;
                m_Collider.enabled = false;
                m_agent.enabled = false;
                GameValues.addScores();
                GameMaster.instance.ShowScore();

                GameMaster.instance.TryCreateDiamond(m_transform.position);

                Vector3 tempOffset = m_transform.position - other.gameObject.transform.position;
                tempOffset.Normalize();
                tempOffset *= 30;
                deadMoveDirection = tempOffset / deadMoveTime;

            }
        }
    }

    IEnumerator ButtonCollideMove(Collider other)
    {
        // Stops any running tween so the push starts from the current position.
        iTween.Stop(gameObject);
        Vector3 m_Pos = m_transform.position - other.gameObject.transform.position;
        // Lands the enemy 120 units from the button centre, on the line from the button through
        // the enemy. Example: button (0,0,0), enemy (30,0,40) gives a target of (72,0,96).
        m_Pos = (m_transform.position + (m_Pos / m_Pos.magnitude) * 120) - m_Pos;
        iTween.MoveTo(gameObject, iTween.Hash("x", m_Pos.x, "z", m_Pos.z, "easetype", iTween.EaseType.easeOutCirc, "time", 0.5f));
        yield return new WaitForSeconds(0.5f);
        // Cleared after the 0.5 s tween finishes.
        isButtonCollide = false;
    }

    public void ReveseRole(bool TorF)
    {
        // Ended or dead enemies keep their current clip.
        if (isEnd || isDead)
        {
            return;
        }
        isRoleRevese = TorF;
        if (isRoleRevese)
        {
            m_animation.state.SetAnimation(AnimIndex++, "XH2", true);
        }
        else
        {
            m_animation.state.SetAnimation(AnimIndex++, "XH", true);
        }

    }

    void OnParticleCollision(GameObject other)
    {
        // Fire particles kill without checking either shield and drop no diamond.
        if (other.tag == ("Fire"))
        {
            m_animation.state.SetAnimation(AnimIndex++, "SW_diaoluo", false);
            m_animation.timeScale = 1f;

            isDead = true;
            m_Collider.enabled = false;
            m_agent.enabled = false;
            deadMoveDirection = (other.gameObject.transform.position - m_transform.position) / deadMoveTime;
            GameValues.addScores();
            GameMaster.instance.ShowScore();
        }
    }

    void OnDestroy()
    {
        // The skeleton or its state may already be gone during teardown, so the unsubscribe
        // failure is ignored.
        try
        {
            m_animation.state.End -= state_End;
            m_animation.state.Event -= M_animation_state_Event;
        }
        catch (System.Exception)
        {

        }

        // Also stops tweens on child objects.
        iTween.Stop(gameObject, true);
    }

    public void MoveOut()
    {
        // Skipped in guide retry and when already leaving.
        if (GameMaster.instance.isGuideRetry)
        {
            return;
        }
        if (isOut)
        {
            return;
        }
        isEnd = true;
        if (isBoss)
        {
            m_maxSpeed = 400f;
        }
        // Chooses the exit side from the offset to z = 70, comparing |x| with |dz| × 23/35.
        // Example: (100, 170) gives dz = 100 and 100 > 65.7, so the enemy exits right at x = 250.
        // Every exit target lies past Update's border test, so arrival triggers removal.
        Vector3 target = m_transform.position;
        float targetZ = target.z - 70f;
        float targetX = target.x;
        if (Mathf.Abs(targetX) > Mathf.Abs(targetZ) / 35f * 23f)
        {
            if (targetX > 0)
            {
                target.x = 250f;
            }
            else
            {
                target.x = -250f;
            }
        }
        else
        {
            if (targetZ > 0)
            {
                target.z = 450f;
            }
            else
            {
                target.z = -310f;
            }
        }
        m_agent.enabled = true;
        m_agent.acceleration = m_acceleration;
        m_agent.speed = m_maxSpeed;
        m_agent.SetDestination(target);
        // No hazards or buttons affect an enemy on its way out.
        m_Collider.enabled = false;
        isOut = true;
    }

    public void resetEnemy()
    {
        // Revives with a new random skin and replays the entry clip; isReady stays false until
        // that clip ends.
        m_agent.enabled = true;
        m_Collider.enabled = true;

        isDead = false;

        isButtonCollide = false;
        isReady = false;
        m_animation.skeletonDataAsset = m_Datas[M_Functions.RandomInt(3)];
        m_animation.Reset();
        m_animation.state.ClearTracks();
        m_animation.state.ClearTrack(0);
        AnimIndex = 1;
        m_animation.state.SetAnimation(0, "RC", false);
    }

    /// <summary>
    /// Revival with fixed speeds that ignore level scaling. It clears every end and exit flag and
    /// restarts the loop clip on a freshly cleared track set.
    /// </summary>
    public void ReActiveEnemy()
    {
        m_agent.enabled = true;
        if (isBigOne)
        {
            m_agent.acceleration = 400;
            m_agent.speed = 300;
        }
        else
        {
            m_agent.acceleration = 640;
            m_agent.speed = 480;
        }

        m_Collider.enabled = true;

        isDead = false;
        isEnd = false;
        isOut = false;
        isButtonCollide = false;
        isReady = true;
        // A break interrupted mid-play is restarted, so its end still hides the shield.
        if (isShieldBreaking)
        {
            m_Sheild.GetComponent<SkeletonAnimation>().state.SetAnimation(1, "boom", false);
            m_Sheild.GetComponent<SkeletonAnimation>().state.TimeScale = 1.1f;
            m_Sheild.GetComponent<SkeletonAnimation>().state.End += state_End;
        }
        m_animation.state.ClearTracks();
        AnimIndex = 1;
        if (isRoleRevese)
        {
            m_animation.state.SetAnimation(AnimIndex++, "XH2", true);
        }
        else
        {
            m_animation.state.SetAnimation(AnimIndex++, "XH", true);
        }
    }

    IEnumerator CheckEdgeAnimtion()
    {
        // Polls every 0.2 s while the game is Playing and the enemy is neither ended nor dead.
        // Otherwise the loop stops, and only a later end of the entry clip starts it again.
        yield return new WaitForSeconds(0.2f);
        if (GameMaster.instance.m_GameState == GameState.Playing)
        {
            if (!isEnd && !isDead)
            {
                if (!isEdgeMod)
                {
                    if (M_Functions.CheckEdgePos(m_transform.position))
                    {
                        // Setting AnimationName plays "QH" or "QH2"; its end in state_End chooses
                        // the next loop clip.
                        m_animation.state.ClearTrack(1);
                        m_animation.AnimationName = "QH";
                        m_animation.loop = false;
                        m_animation.timeScale = 1f;
                        isEdgeMod = true;
                    }
                }
                else if (!M_Functions.CheckEdgePos(m_transform.position))
                {
                    m_animation.AnimationName = "QH2";
                    m_animation.loop = false;
                    m_animation.timeScale = 1f;
                    isEdgeMod = false;
                }
                StartCoroutine(CheckEdgeAnimtion());
            }
        }
    }

    public void CatchPlayer()
    {
        // An enemy already leaving ignores the catch.
        if (isOut)
        {
            return;
        }

        // Stops in place and loops "ZD" on a cleared track set.
        isEnd = true;
        m_agent.enabled = false;
        m_animation.state.ClearTracks();
        AnimIndex = 1;
        m_animation.state.SetAnimation(AnimIndex++, "ZD", true);

        m_animation.timeScale = 1f;
    }

    public void RunToPlayer()
    {
        if (isOut)
        {
            return;
        }

        // Like CatchPlayer, but it walks to the final position; Update's isEnd branch then brakes
        // it within 200 units.
        isEnd = true;
        m_animation.state.ClearTracks();
        AnimIndex = 1;
        m_animation.state.SetAnimation(AnimIndex++, "ZD", true);

        m_animation.timeScale = 1f;

        m_agent.enabled = true;
        m_agent.SetDestination(GameValues.GetFinalPos());
        m_agent.acceleration = m_acceleration;
        m_agent.speed = m_maxSpeed;
    }


    public void SetPauseGame(bool isPauseGame)
    {
        // Also read by BossAim to hold off a rush.
        isPause = isPauseGame;
        if (isPauseGame)
        {
            m_agent.enabled = false;
            Vector3 tempVec = m_transform.position;
            // On pause, the agent turns off and the body tweens back inside x −190..190, z
            // −300..380 over 0.5 s if it stood outside.
            if (tempVec.x > 190f)
            {
                tempVec.x = 190f;
            }
            else if (tempVec.x < -190f)
            {
                tempVec.x = -190f;
            }

            if (tempVec.z > 380f)
            {
                tempVec.z = 380f;
            }
            else if (tempVec.z < -300f)
            {
                tempVec.z = -300f;
            }
            if (tempVec != m_transform.position)
            {
                iTween.MoveTo(gameObject, tempVec, 0.5f);
            }
        }
        else
        {
            m_agent.enabled = true;
        }
    }

    /// <summary>
    /// Unlike CatchPlayer, there is no isOut check here.
    /// </summary>
    public void CatchPlayerFire()
    {
        isEnd = true;
        m_agent.enabled = false;
        m_animation.state.ClearTracks();
        AnimIndex = 1;
        m_animation.state.SetAnimation(AnimIndex++, "ZD_RC", true);
        m_animation.timeScale = 1f;

    }

    private void ShieldOn()
    {
        // Shields every object tagged Enemy, this one included; each must carry an enmeyControl.
        GameObject[] enmeys = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0, imax = enmeys.Length; i < imax; i++)
        {
            if (enmeys[i] != null)
            {

                enmeys[i].GetComponent<enmeyControl>().ShieldEnemy();
            }
        }
    }

    public void ShieldEnemy()
    {
        if (isEnd || isDead)
        {
            return;
        }
        // A previous shield is destroyed so the enemy holds only one.
        if (m_Sheild != null)
        {
            Destroy(m_Sheild.gameObject);
            isShieldBreaking = false;
        }
        isShield = true;
        // Spawned rotated 90° about x and parented, so it follows the enemy.
        m_Sheild = MonoBehaviour.Instantiate(InvincibleSheild, m_transform.position, Quaternion.Euler(90f, 0, 0));
        m_Sheild.SetParent(m_transform);
        // Doubled for big enemies and drawn at 131, just above their body at 130.
        if (isBigOne)
        {
            m_Sheild.localScale *= 2f;
            m_Sheild.GetComponent<MeshRenderer>().sortingOrder = 131;
        }
    }

    private void ShieldOff()
    {
        // Clears the global shield and breaks the shields of all other enemies.
        GameMaster.instance.isEnemyShield = false;
        GameObject[] enmeys = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0, imax = enmeys.Length; i < imax; i++)
        {
            if (enmeys[i] != gameObject)
            {
                enmeys[i].GetComponent<enmeyControl>().ShieldRemove();
            }
        }
    }

    /// <summary>
    /// Starts the break: the shield's "boom" clip plays on its track 1 at 1.1 speed, and state_End
    /// hides the shield when it ends. Callers shown check isShield first, so m_Sheild exists.
    /// </summary>
    public void ShieldRemove()
    {
        if (isShieldBreaking)
        {
            return;
        }
        isShieldBreaking = true;
        m_Sheild.GetComponent<SkeletonAnimation>().state.SetAnimation(1, "boom", false);
        m_Sheild.GetComponent<SkeletonAnimation>().state.TimeScale = 1.1f;
        m_Sheild.GetComponent<SkeletonAnimation>().state.End += state_End;
        AudioManager.GetInstance().PlayAudioShieldBreak();
        if (isBigOne)
        {
            AudioManager.GetInstance().BossSheildBreak();
        }
    }

    private void StrongBuff()
    {
        // Makes every other enemy big.
        GameObject[] enmeys = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0, imax = enmeys.Length; i < imax; i++)
        {
            if (enmeys[i] != gameObject && (enmeys[i] != null))
            {
                enmeys[i].GetComponent<enmeyControl>().StrongEnemy();
            }
        }
    }

    public void StrongEnemy()
    {
        // Big status plus fixed slower speeds and a 1.6 uniform scale; Start's size setup is not
        // rerun.
        isBigOne = true;

        m_maxSpeed = 400f;
        m_acceleration = 300f;

        m_transform.localScale = Vector3.one * 1.6f;

        m_origScale = m_transform.localScale;
    }

    public void BossRush()
    {
        StartCoroutine(BossTrunBody());
    }

    /// <summary>
    /// Boss rush loop: speed 400 for 0.5 s, then speed 1 while aiming, checked every 0.1 s. After
    /// about 3 s it rushes 1000 units toward the last target over 1.2 s, pauses 0.4 s and starts
    /// over. An ended enemy stops the loop.
    /// </summary>
    IEnumerator BossTrunBody()
    {
        m_maxSpeed = 400f;
        yield return new WaitForSeconds(0.5f);
        if (!isEnd)
        {
            m_maxSpeed = 1f;
            StartCoroutine(BossAim());
        }
    }

    IEnumerator BossAim()
    {
        BossRushTargetPos = GameMaster.instance.m_CurrentPlayer.transform.position;
        if ((!isOut) && m_agent.enabled)
        {
            m_agent.SetDestination(BossRushTargetPos);
        }
        m_maxSpeed = 1f;
        yield return new WaitForSeconds(BossAimInterval);
        if (!isEnd)
        {
            BossAimTimeCurrent += BossAimInterval;
            // If the game is paused when the rush would start, the counter rewinds to 2.5 s, so
            // aiming continues about 0.5 s longer.
            if (BossAimTimeCurrent > BossAimTime)
            {
                if (isPause)
                {
                    BossAimTimeCurrent = BossAimTime - 0.5f;
                    StartCoroutine(BossAim());
                }
                else
                {

                    BossAimTimeCurrent = 0;

                    // Rush target lies 1000 units from the enemy in the direction of the last
                    // aimed player position.
                    Vector3 m_RushPos = BossRushTargetPos - m_transform.position;
                    m_RushPos = ((m_RushPos / m_RushPos.magnitude) * 1000) + m_transform.position;

                    iTween.MoveTo(gameObject, iTween.Hash("x", m_RushPos.x, "z", m_RushPos.z, "easetype", iTween.EaseType.easeOutSine, "time", 1.2f));
                    yield return new WaitForSeconds(1.2f + 0.4f);
                    if (!isEnd)
                    {
                        StartCoroutine(BossTrunBody());
                    }
                }
            }
            else
            {
                StartCoroutine(BossAim());
            }
        }

    }

    /// <summary>
    /// Restarts the loop clip and clears isDead without touching the collider or agent.
    /// </summary>
    public void SetForceBack()
    {
        if (isRoleRevese)
        {
            m_animation.state.SetAnimation(AnimIndex++, "XH2", true);
        }
        else
        {
            m_animation.state.SetAnimation(AnimIndex++, "XH", true);
        }
        isDead = false;
    }
}
