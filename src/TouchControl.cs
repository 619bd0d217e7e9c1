/*
 * Drives the player character. Touch drags and WASD keys move it; after a drag is released it
 * keeps coasting with a decaying speed, it is held inside fixed local bounds, and it turns to face
 * the drag direction. Spine animation Event and End callbacks, subscribed in Start, act as the
 * state machine: most actions start a one-shot animation, and its End handler picks the next loop
 * or the follow-up step, such as game over, revive or transport exit. Trigger contacts decide
 * deaths, pickups and traps. A death goes through PlayerDead, which sets the shared GameMaster
 * state to LevelFail, and the end of the matching death animation calls gameOver. On level 1,
 * enemy and hole contacts start a guided retry instead, which pauses the player and restores it
 * through the animation end and RetryCurtain.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Start looks up its parts: a CharacterController, a SphereCollider and an Animation on this
/// object, a child named Player_A holding SkeletonAnimation, ClothHelper and a Light child, and a
/// Game_Start object under the parent.
/// </summary>
public class TouchControl : MonoBehaviour
{
    /// <summary>
    /// Screen position of the last processed touch sample, in pixels; each Moved step measures the
    /// drag from here and then advances it.
    /// </summary>
    private Vector3 origPosition = Vector3.zero;
    private Vector3 nowPosition;
    private Transform m_transform;
    private Vector3 m_laterPosition;
    private Vector3 m_lastPosition;

    /// <summary>
    /// Converts touch pixels into world units. Start rescales it for screen width so a drag across
    /// the screen covers the same world distance on any resolution.
    /// </summary>
    private float moveScale = 0.4f;
    private float m_OrigMoveScale = 0.4f;
    private bool isMoving = false;

    private Vector3 m_testlastspeed;
    /// <summary>
    /// World velocity, in units per second. calculateSpeed measures it while the body is moved
    /// directly; while coasting, Update shrinks it by m_speedDecay every frame.
    /// </summary>
    private Vector3 m_playerSpeed = Vector3.zero;
    /// <summary>
    /// Per-frame factor, so the coast length depends on frame count. From 600 units/s it takes
    /// about 31 frames for 600*0.85^n to drop under the stop threshold of 4.
    /// </summary>
    private float m_speedDecay = 0.85f;

    private SkeletonAnimation m_animation;
    private CharacterController m_charCtl = null;
    private bool isStop = true;
    /// <summary>
    /// Divisor used by aniamtionSpeed; speeds above 7 times this (420 units/s) make the animation
    /// play faster.
    /// </summary>
    private float SpeedScale = 60f;
    [HideInInspector]
    public bool isPause = false;

    [HideInInspector]
    public bool isDead = false;
    //受到尖刺类阻碍型伤害
    private Vector3 deadMoveDirection;
    private bool isDeadDrop = false;
    private bool isDeadThorn = false;
    private Vector3 m_OrigPosition = new Vector3(343, 0f, -11);
    /// <summary>
    /// Seconds of post-death drift left. Update subtracts frame time from it and moves the body
    /// along deadMoveDirection until it reaches zero.
    /// </summary>
    private float deadMoveTime = 0.3f;
    private Vector3 m_StartPosition = new Vector3(11, 70f, 413);

    private bool isStrongEffect = false;
    private Vector3 m_origBodyScale;
    private Vector3 m_nowBodyScale;
    /// <summary>
    /// Multiplier on the original scale while BeStrong is active.
    /// </summary>
    private float largeScale = 1.4f;
    private float StrongLiveTime = 8f;
    private bool isFirePath = false;
    private float setFireTimer = 0f;
    private float setFireTime = 0.05f;
    private float FireLiveTime = 6f;
    public Transform FirePath;
    public GameObject FireAnim;
    private GameObject m_FireInGame = null;
    /// <summary>
    /// Spine track index for the next SetAnimation. Every call in this class takes the current
    /// value and then increments it, so each new animation goes on a new, higher track.
    /// </summary>
    private int AnimIndex = 1;
    private AudioManager m_audioManager;
    private bool isFirstTouch = true;
    private GameObject m_player;
    private GameMaster m_gameMaster;
    private LightManager m_LightManager;
    public GameObject m_GuideRetry;
    public GameObject m_DeadCurtain;
    public GameObject m_Body;
    /// <summary>
    /// Target used only by ReadyToNextLevel to work out the turn before moving to the centre.
    /// </summary>
    private Vector3 centerPlace = new Vector3(0, 73.5f, 210f);
    private Animation m_GuideAnimation;
    private bool isGuiding = false;
    private Game_Start m_GameStart = null;
    private bool isVectory = false;
    /// <summary>
    /// True during the level-1 guided retry. It keeps further enemy or hole contacts from
    /// restarting the retry, and it tells state_End to resume play instead of ending the game.
    /// </summary>
    private bool isBackUp = false;
    /// <summary>
    /// Set by MoveToCenter and cleared by the parameterless FirstTouch, so only the first key press
    /// after the start button appears starts play.
    /// </summary>
    private bool isReadyToStart = false;
    /// <summary>
    /// When true, the next FirstTouch skips m_GameStart.setMoveOut(true) and only clears this flag.
    /// </summary>
    private bool isShowHand = false;
    private SphereCollider m_collider;
    private ClothHelper m_clothHelper = null;

    private Vector3 m_checkPos = Vector3.zero;
    private bool isTransport = false;
    private bool isTransPortIn = false;

    private string DeadCause = "Default";
    private bool isFailReplay = false;
    private bool isEdgeMod = false;
    /// <summary>
    /// Scales the checkEdges bounds: 1 normally, 0.95 while riding, which pulls every wall inward
    /// by 5%.
    /// </summary>
    private float EdgeScale = 1f;
    private Vector3 nowPos;

    /// <summary>
    /// Exit point for the hat transport. It is filled in on Trap_Hat contact and applied when the
    /// maozi_jin animation ends.
    /// </summary>
    private Vector3 m_transportPos = new Vector3(0, 70f, 70f);
    /// <summary>
    /// Last facing vector that RotateBody applied; used to skip turns that are nearly the same
    /// direction.
    /// </summary>
    private Vector3 LastRotatePos;
    private Trap_Car m_Trap_Car = null;
    private bool isRading = false;
    private Trap_Hat m_Trap_Hat = null;
    private float speed;

    /// <summary>
    /// Enemies that were within 200 units at the moment of death; ChangeEnemiesState works through
    /// this list one second later.
    /// </summary>
    private ArrayList m_enemyList = new ArrayList();

    private bool isRevive = false;
    private bool isPropsProtect = false;
    /// <summary>
    /// World clamp used only by ResetPlayer on revive, so the player reappears within x -180..180
    /// and z -266..400.
    /// </summary>
    private float minX = -180f;
    private float maxX = 180f;
    private float minZ= -266f;
    private float maxZ = 400f;
    private bool isJumping = false;

    void Start()
    {
        // Caches the transform and sets both speed-sampling positions to the spawn point, so the
        // first calculateSpeed measures zero velocity instead of a jump from the origin.
        m_transform = transform;
        m_player = gameObject;
        m_StartPosition = m_transform.position;
        m_lastPosition = m_transform.position;
        m_laterPosition = m_lastPosition;
        m_animation = m_transform.FindChild("Player_A").GetComponent<SkeletonAnimation>();
        // These subscriptions drive most of the class logic; OnDestroy removes them again.
        m_animation.state.Event += state_Event;
        m_animation.state.End += state_End;
        m_GuideAnimation = m_transform.GetComponent<Animation>();
        m_clothHelper = m_transform.FindChild("Player_A").GetComponent<ClothHelper>();
        m_charCtl = GetComponent<CharacterController>();
        // Float division. For example, Screen.width 1080 gives 1920/1080*0.4 ≈ 0.711 world units
        // per pixel, and a 1920-wide screen keeps 0.4.
        moveScale = 1920f / Screen.width * m_OrigMoveScale;

        m_origBodyScale = m_transform.localScale;

        m_audioManager = AudioManager.GetInstance();
        m_gameMaster = GameMaster.instance;
        m_LightManager = m_transform.FindChild("Player_A").FindChild("Light").GetComponent<LightManager>();
        m_Body.SetActive(false);
        m_GameStart = transform.parent.FindChild("Game_Start").GetComponent<Game_Start>();
        // Puts the shared game state into ReadyToRePlay when the player first loads; the trigger
        // handler ignores hazards and pickups until the state becomes Playing.
        m_gameMaster.m_GameState = GameState.ReadyToRePlay;
        m_collider = GetComponent<SphereCollider>();
        m_GameStart.RefreshDiamonds();
    }
    public void PlayerMoveIn()
    {
        // Looks the skeleton up again before clearing it, so this works even if it runs before
        // Start has cached it.
        m_animation = transform.FindChild("Player_A").GetComponent<SkeletonAnimation>();
        m_animation.state.ClearTracks();
        // Coming from a stage or in survival-lock mode, the player is placed at the menu spot and
        // plays fengmian_luo; the fengmian_luo End handler takes over from there. Otherwise it
        // plays fengmian_RC.
        if (GameValues.isLoadFromStage || GameMaster.instance.isSurvivalLock)
        {
            transform.position = new Vector3(0, 73.5f, 180f);
            iTween.MoveTo(gameObject, new Vector3(0, 73.5f, 180f), .9f);
            m_animation.state.SetAnimation(AnimIndex++, "fengmian_luo", false);
        }
        else
        {
            m_animation.state.SetAnimation(AnimIndex++, "fengmian_RC", false);
        }
        if (!GameValues.isLoadFromStage)
        {
            AudioManager.GetInstance().PlayerCroon();
        }
    }
    void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        // Dispatches on the Spine event name raised by the running animation.
        switch (e.ToString())
        {
            case "huoboaguang":
                m_LightManager.StartLight();
                break;
            case "guaiwu_TC":
                    // Outside the guided retry, GameMaster first gets a chance to offer a revive;
                    // only if TryShowRevive returns false are the enemies cleared.
                    if (!isBackUp)
                    {
                        if (m_gameMaster.TryShowRevive())
                            break;
              
                        m_gameMaster.ClearEnemies();
                     
                    }
            
                break;
            case "ZD":
                Single.GetInstance().ScreenShake_Vertical();
                // The background music starts on this event only during the two entrance
                // animations, and only if play has not started yet.
                if (state.GetCurrent(trackIndex).ToString() == "fengmian_RC2" || state.GetCurrent(trackIndex).ToString() == "fengmian_RC" )
                {
                    if (GameMaster.instance.m_GameState != GameState.Playing)
                    {
                        m_audioManager.PlayBackgroundMusic();
                    }
                }
                break;
            // Ignored once dead, so a late event from an older animation cannot resume the game
            // after death.
            case "SP":
                if (isDead)
                    return;
                Single.GetInstance().FocusReset();
                m_gameMaster.ResumeGameMove();
                break;
            case "tui":
                // After a revive the knock-back also shakes the screen. BeatEnemiesBack receives
                // the flag, and clearing isRevive afterwards lets Update process input again.
                if (isRevive)
                {
                    Single.GetInstance().ScreenShake_Vertical();
                }
                    
                m_gameMaster.BeatEnemiesBack(m_transform.position,isRevive);
                isRevive = false;
                break;
            case "dianchi_RC":
                if (isDead)
                    return;
                if (m_Trap_Car != null)
                {
                    m_Trap_Car.BatteryMoveIn();
                }
                break;
            default:
                break;
        }
    }
    void state_End(Spine.AnimationState state, int trackIndex)
    {
        // The animation that just completed on this track picks the follow-up below.
        string animationName = state.GetCurrent(trackIndex).ToString();
        // While a jump is running, every End except the jump's own is ignored, so leftover
        // animations cannot replace the jump loop.
        if (isJumping && animationName != "fengmian_tiao")
            return;
        switch (animationName)
        {
            case "FH":
                {
                    // End of revive: clears the flag that freezes Update, shows the score and
                    // reactivates enemies half a second later.
                    isRevive = false;
                    GameMaster.instance.ShowScore();
                    StartCoroutine(ReActiveEnemies());
                    m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                    break;
                }
            case "fengmian_RC":
                {
                    m_animation.state.SetAnimation(AnimIndex++, "fengmian_XH", true);
                    // If touch input is not yet enabled, the start hand is shown and the player is
                    // walked to the centre. isShowHand makes the later FirstTouch skip moving the
                    // start screen out.
                    if (!GameValues.IsTouchable)
                    {
                        isShowHand = true;
                        m_GameStart.setMoveOut(false);
                        StartCoroutine(MoveToCenter());
                        m_GameStart.StartShowHand();

                    }
                    break;
                }
            case "fengmian_RC2":
                {
                    // A replay after failure goes straight to the combat loop instead of back to
                    // the cover loop.
                    if (isFailReplay)
                    {
                        isFailReplay = false;
                        m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                        break;
                    }
                    m_animation.state.SetAnimation(AnimIndex++, "fengmian_XH", true);

                    if (!GameValues.IsTouchable)
                    {
                        isShowHand = true;
                        m_GameStart.setMoveOut(false);
                        StartCoroutine(MoveToCenter());
                        m_GameStart.StartShowHand();

                    }
                    break;
                }
            case "fengmian_luo":
                {
                    if (GameMaster.instance.isSurvivalLock)
                    {
                        // Survival lock snaps to the menu spot and waits in fengmian_tiao_XH2
                        // instead of showing the start hand.
                        m_transform.position = new Vector3(0, 73.5f, 180);
                        m_animation.state.SetAnimation(AnimIndex++, "fengmian_tiao_XH2", true);
                    }
                    else
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "fengmian_XH", true);

                        if (!GameValues.IsTouchable)
                        {
                            isShowHand = true;
                            m_GameStart.setMoveOut(false);
                            StartCoroutine(MoveToCenter());
                            m_GameStart.StartShowHand();
                        }
                        if (GameMaster.instance.m_GameState != GameState.Playing)
                        {
                            m_audioManager.PlayBackgroundMusic();
                        }
                    }
                    
                    break;
                }
            // Each end of a death animation ends the run: ad check, then GameMaster.GameOver with
            // the recorded cause, then the player object is deactivated.
            case "SW_chuizi":
                {
                    GameMaster.instance.CheckAds();
                    gameOver();
                    m_player.SetActive(false);
                    break;
                }
            case "SW_zhuang":
                {
                    GameMaster.instance.CheckAds();
                    gameOver();
                    m_player.SetActive(false);
                    break;
                }
            case "SW_zhuadao":
                {
                    // In the guided retry the grab animation does not end the game. The combat
                    // loop resumes at normal speed, GameMaster runs its retry guide, and the retry
                    // flag is cleared.
                    if (isBackUp)
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                        m_animation.timeScale = 1f;
                        m_gameMaster.GuideDeadRetry();
                        isBackUp = false;
                        return;
                    }
                    GameMaster.instance.CheckAds();
                    gameOver();
                    m_player.SetActive(false);
                    break;
                }
            case "SW_diaoluo":
                {
                    // Same guided-retry path as the grab. This one also undoes the 0.7 slow-down
                    // set on contact and passes 0.5 to GuideDeadRetry.
                    if (isBackUp)
                    {
                        m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                        m_animation.timeScale = 1f;
                        m_gameMaster.GuideDeadRetry(.5f);
                        isBackUp = false;
                        return;
                    }
                    GameMaster.instance.CheckAds();
                    gameOver();
                    m_player.SetActive(false);
                    break;
                }
            case "SW_shandian":
                {
                    GameMaster.instance.CheckAds();
                    gameOver();
                    m_player.SetActive(false);
                    break;
                }
            case "shengli_RC":
                {
                    m_animation.state.SetAnimation(AnimIndex++, "shengli_XH", true);
                    break;
                }
            case "shengli_TC":
                {
                    isVectory = false;
                    m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                    // Snaps height back to 70 after the victory exit, in case the animation
                    // sequence left the body above or below the play plane.
                    if (m_transform.position.y != 70f)
                    {
                        Vector3 m_setPos = m_transform.position;
                        m_setPos.y = 70f;
                        m_transform.position = m_setPos;
                    }
                    break;
                }
            case "chi":
                {
                    m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                    break;
                }
            case "qingzhu":
                {
                    // Returns to the combat loop only when no victory or guided retry has already
                    // taken over the animation.
                    if(!isVectory && !isBackUp)
                        m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                    break;
                }
            case "JN":
                {
                    // The JN end clears prop protection one frame later through PropProtecting. It
                    // does this even when dead; only the loop change and the music switch wait for
                    // being alive.
                    StartCoroutine(PropProtecting());
                    if (isDead)
                        return;
                    m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                    m_audioManager.SkillMusicEnd();
                    m_audioManager.PlayFireMusic();
                    break;
                }
            case "fengmian_tiao":
                {
                    // Finishes the jump with a short tween to the menu spot, then loops the jump
                    // idle.
                    iTween.MoveTo(gameObject, new Vector3(0, 73.5f, 180), .1f);
                    m_animation.state.SetAnimation(AnimIndex++, "fengmian_tiao_XH", true);
                    break;
                    
                }
            case "che_RC":
                {
                    m_animation.state.SetAnimation(AnimIndex++, "che_XH", true);
                    break;
                }
            case "che_TC":
                {
                    m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                    break;
                }
            case "maozi_jin":
                {
                    if (!isDead)
                    {
                        // When the entry animation ends, the body appears at the hat's exit point
                        // and plays the exit animation. Clearing isTransPortIn here lets triggers
                        // be handled again.
                        isTransPortIn = false;
                        m_transform.position = m_transportPos;
                        m_animation.state.SetAnimation(AnimIndex++, "maozi_chu", false);
                        if (m_Trap_Hat != null)
                        {
                            m_Trap_Hat.PlayerOut();
                        }
                    }
                    break;
                }
            case "maozi_chu":
                {
                    if (!isDead)
                    {
                        // isTransport stays true until the exit animation finishes, which blocks a
                        // second hat contact mid-transport.
                        isTransport = false;
                        m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                    }
                    break;
                }
        }
    }
    IEnumerator ReActiveEnemies()
    {
        // Half-second delay after the revive animation before GameMaster reactivates enemies.
        yield return new WaitForSeconds(0.5f);
        m_gameMaster.ReActiveEnemies();
    }
    IEnumerator MoveToCenter()
    {
        // Enables the start button and marks the player ready before the 1-second walk, so input
        // during the walk can already start play.
        m_GameStart.SetStartButtonActive(true);
        isReadyToStart = true;
        iTween.MoveTo(m_player, iTween.Hash("x", 0f, "y", 73.5f,"z", 180f, "easetype", iTween.EaseType.easeInOutQuad, "time", 1f));
        iTween.RotateTo(m_player, iTween.Hash("y", 0f, "easetype", iTween.EaseType.easeInSine, "time", 1f));
        yield return new WaitForSeconds(1f);
        // After the walk, the looping guide motion starts only if play has not started and no jump
        // has begun meanwhile.
        if (isFirstTouch && !isJumping)
        {
            m_GuideAnimation.Play("GuideMove_Man3");
            m_GuideAnimation.wrapMode = WrapMode.Loop;
            isGuiding = true;
            m_GameStart.StartGuideMove();
        }
    }
    IEnumerator RotateInGuiding()
    {
        Debug.Log("rotate to " + (new Vector3(0,0,-200f) - m_transform.position));
        // Turns toward (0,0,-200) each frame and restarts itself one frame later, for as long as
        // isGuiding stays true.
        RotateBody(new Vector3(0, 0, -200f) - m_transform.position, 0.1f);
        yield return 0;
        if (isGuiding)
            StartCoroutine(RotateInGuiding());
    }

    void Update() 
    {
        // Revive freezes all input and movement until the revive sequence clears isRevive.
        if (isRevive)
            return;
        if (isDead)
        {
            
            // After death the body drifts along deadMoveDirection until deadMoveTime runs out;
            // thorn and hammer deaths only run the timer down and do not move.
            if (deadMoveTime > 0)
            {
                deadMoveTime -= Time.deltaTime;
                if (isDeadThorn)
                    return;
                m_transform.position += deadMoveDirection * Time.deltaTime;
               
            }
            return;
        }
        if (isPause)
            return;
        // Fire mode: after 6 seconds the fire effect and every object tagged Fire are destroyed.
        // Until then a FirePath piece is dropped at the player every 0.05 seconds.
        if (isFirePath)
        {
            FireLiveTime -= Time.deltaTime;
            if (FireLiveTime < 0f)
            {
                m_audioManager.StopFireMusic();
                isFirePath = false;
                if (m_FireInGame != null)
                    Destroy(m_FireInGame);
                GameObject[] m_Fire = GameObject.FindGameObjectsWithTag("Fire");
                for(int i=0,len = m_Fire.Length;i<len;i++)
                {
                    if(m_Fire[i] != null)
                        Destroy(m_Fire[i]);
                }
            }
            setFireTimer += Time.deltaTime;
            // isFirePath is checked again so that no piece is spawned in the frame where the timer
            // expires.
            if (isFirePath && setFireTimer >= setFireTime)
            {
                Instantiate(FirePath, m_transform.position, Quaternion.Euler(90f, 0f, 0f));
                setFireTimer = 0f;
            }
        }
        // Enlarged body lasts 8 seconds, then returns to the scale recorded in Start.
        if (isStrongEffect)
        {
            StrongLiveTime -= Time.deltaTime;
            if (StrongLiveTime < 0f)
            {
                isStrongEffect = false;
                m_transform.localScale = m_origBodyScale;
            }
        }
        // Input is read first so this frame's moves are counted before speed, coasting and the
        // edge clamp.
        MobileInput();
        KeyBoardInput();
        aniamtionSpeed();
        // Coasting only runs once a touch has ended and the body has not stopped. While a finger
        // is down or the body is at rest, the velocity is sampled from the real movement instead.
        if (!isMoving && !isStop)
        {
            m_playerSpeed = m_playerSpeed * m_speedDecay;
            m_transform.position += m_playerSpeed * Time.deltaTime;
            // Below 4 units/s coasting ends and isStop is set; a new touch clears it again.
            if (m_playerSpeed.magnitude < 4f)
            {
                isStop = true;
            }
        }
        else
        {
            calculateSpeed();
        }
        // Clamped after every move source, including coasting, so the body never leaves the arena
        // bounds.
        checkEdges();
    }
    public void SetFire()
    {
        // Fire mode lasts 6 seconds, counted in Update. The JN animation replaces all running
        // tracks, and any earlier fire effect is destroyed before a new one is attached at the
        // player's centre.
        isFirePath = true;
        m_animation.state.ClearTracks();
        m_animation.state.SetAnimation(AnimIndex++, "JN", false);
        FireLiveTime = 6f;
        if (m_FireInGame != null)
            Destroy(m_FireInGame);
        m_FireInGame = Instantiate(FireAnim, Vector3.zero, Quaternion.Euler(90f,0f,0f)) as GameObject;
        m_FireInGame.transform.parent = m_transform;
        m_FireInGame.transform.localPosition = Vector3.zero;
    }
    public void BeStrong()
    {
        // Calling again while active restarts the 8-second timer without compounding the scale,
        // because the scale is always derived from the original.
        isStrongEffect = true;
        m_transform.localScale = m_origBodyScale * largeScale;
        StrongLiveTime = 8f;
    }
    public void ReveseRole(bool isRevese)
    {
        // Riding: movement is slowed to 80% and checkEdges tightens the bounds. Leaving plays the
        // dismount animation and restores the normal move scale.
        if (isRevese)
        {
            isRading = true;
            moveScale = 1920f / Screen.width * m_OrigMoveScale * .8f;
        }
        else
        {
            m_animation.state.SetAnimation(AnimIndex++, "che_TC", false);
            moveScale = 1920f / Screen.width * m_OrigMoveScale;
            isRading = false;
        }
    }
    public void LevelClear()
    {
        // isVectory blocks the edge-animation check and keeps qingzhu from overriding the victory
        // loop; fire mode is ended here at once.
        isVectory = true;
        m_animation.state.SetAnimation(AnimIndex++, "shengli_RC", false);
        isFirePath = false;
        m_audioManager.StopFireMusic();
        if (m_FireInGame != null)
            Destroy(m_FireInGame);
    }
    public void ReadyToNextLevel()
    {
        // The x and y of the offset to the centre go through RotateBody's screen-to-world
        // remapping, the same as a drag, before the walk starts.
        RotateBody(centerPlace - m_transform.position);
        StartCoroutine(MoveToCenter());
        
        
    }
    void calculateSpeed()
    {
        // Shifts the two position samples and divides their difference by frame time. For example,
        // a 10-unit move in a 1/60 s frame gives 600 units/s, which coasting later starts from.
        m_laterPosition = m_lastPosition;
        m_lastPosition = m_transform.position;
            m_playerSpeed = (m_lastPosition - m_laterPosition) / Time.deltaTime;
    }
    void KeyBoardInput()
    {
        // Keys work only once play is allowed. On level 1, any frame with touch enabled also tells
        // GameMaster to quit the guide.
        if (!GameValues.IsTouchable)
            return;
        if (M_GameData.GetInstance().GetThisLevel() == 1)
        {
             m_gameMaster.QuitGuide();
        }
        // Fixed 15 units per frame per key, scaled by Time.timeScale so slow motion also slows
        // keyboard movement. Diagonal keys add together.
        var delta = 15.0f;
        if (Input.GetKey(KeyCode.D))
        {
            // The first key press after the start button appears also starts play.
            if (isFirstTouch && isReadyToStart)
                FirstTouch();
            transform.position += new Vector3(delta, 0f, 0) * Time.timeScale;
        }
        if (Input.GetKey(KeyCode.W))
        {
            if (isFirstTouch && isReadyToStart)
                FirstTouch();
            transform.position += new Vector3(0f, 0f, delta) * Time.timeScale;
        }
        if (Input.GetKey(KeyCode.A))
        {
            if (isFirstTouch && isReadyToStart)
                FirstTouch();
            transform.position += new Vector3(-delta, 0f, 0) * Time.timeScale;
        }
        if (Input.GetKey(KeyCode.S))
        {
            if (isFirstTouch && isReadyToStart)
                FirstTouch();
            transform.position += new Vector3(0f, 0f, -delta) * Time.timeScale;
        }
     
    }
    void MobileInput()
    {
       
        // Only single-finger touches move the player; with two or more fingers nothing happens.
        if (Input.touchCount > 0)
        {
            if (Input.touchCount == 1)
            {
                // Before play is allowed, the finger position is still recorded so the first real
                // drag measures from where the finger actually is.
                if (!GameValues.IsTouchable)
                {
                    origPosition = Input.touches[0].position;
                    return;
                }
                    
                if (M_GameData.GetInstance().GetThisLevel() == 1)
                {
                    m_gameMaster.QuitGuide();
                }
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    origPosition = Input.touches[0].position;
                    isMoving = true;
                    isStop = false;
                }
                else if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    if (!isMoving)
                        return;
                    nowPosition = Input.touches[0].position;
                    // Drag since the last sample, in world units, capped at 200 per step. For
                    // example, a 300-pixel drag at moveScale 0.4 is 120, which is under the cap.
                    Vector3 direction = (nowPosition - origPosition) * moveScale;
                    if (direction.magnitude > 200f)
                        direction = direction * 200f / direction.magnitude;
                    direction *= Time.timeScale;
                    RotateBody(direction);
                    // Screen x/y becomes world x/z; height is never changed by a drag.
                    direction = new Vector3(direction.x, 0f, direction.y);
                    m_transform.position += direction;
                    // Advancing the anchor makes each step move by the finger's change since the
                    // last frame, not since touch-down.
                    origPosition = nowPosition;
                }

                else if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    if (!isMoving)
                        return;
                    nowPosition = Input.touches[0].position;
                    Vector3 direction = (nowPosition - origPosition) * moveScale;
                    // The release step allows up to 800 units. After it isMoving is cleared, so
                    // Update switches to coasting with the last measured velocity.
                    if (direction.magnitude > 800f)
                        direction = direction * 800f / direction.magnitude;
                    direction *= Time.timeScale;
                    RotateBody(direction);
                    direction = new Vector3(direction.x, 0f, direction.y);
                    m_transform.position += direction;
                    origPosition = nowPosition;
                    isMoving = false;
                }
            }
        }
    }
    public void RestAnimaiton()
    {
        m_animation.state.ClearTracks();
    }
    /// <summary>
    /// Used by keyboard start. Clearing isReadyToStart keeps the following frames of key presses
    /// from calling FirstTouch again.
    /// </summary>
    public void FirstTouch()
    {
        FirstTouch(false);
        isReadyToStart = false;
        
    }
    /// <summary>
    /// The isRevive parameter hides the field of the same name, so the field is not changed here
    /// and the value only goes to StartPlay.
    /// </summary>
    public void FirstTouch(bool isSuccess, bool isReplay = false,bool isRevive = false)
    {
        m_animation.timeScale = 1f;
        isFailReplay = isReplay;
        // The start screen is moved out unless the hand prompt was showing, in which case only the
        // prompt flag is cleared.
        if (!isShowHand)
        {
            if(m_GameStart != null)
                m_GameStart.setMoveOut(true);
        }
        else
            isShowHand = false;

        m_gameMaster.StartPlay(isRevive);
        isFirstTouch = false;
        // Stops any running walk-to-centre tween so it does not pull the player after play starts.
        iTween.Stop(m_player, true);
        // A normal start goes to the combat loop. A replay after failure waits for the
        // fengmian_RC2 end handler, and a successful start plays the victory exit.
        if (!isSuccess)
        {
            if(!isFailReplay)
                m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
        }
        else
            m_animation.state.SetAnimation(AnimIndex++, "shengli_TC", false);
        GameValues.IsTouchable = true;
        if (isGuiding)
        {
            m_GuideAnimation.Play("Stay_Man");
            m_GuideAnimation.wrapMode = WrapMode.Once;
            isGuiding = false;
        }
        // Starts the 0.2-second edge-animation polling loop for this run.
        StartCoroutine(CheckEdgeAnimtion());
        if (GameMaster.instance.HasRevived)
            StartCoroutine(waitToReviveScream());
        else
            m_audioManager.PlayerScreamAudio();
            
    }
    IEnumerator waitToReviveScream()
    {
        yield return new WaitForSeconds(.5f);
        m_audioManager.GainProps();
    }
    IEnumerator CheckEdgeAnimtion()
    {
        yield return new WaitForSeconds(0.2f);
        // Switches between the normal combat loop and the edge variant as the player crosses
        // M_Functions.CheckEdgePos. Any special state, or leaving Playing, ends the polling until
        // the next FirstTouch.
        if (m_gameMaster.m_GameState == GameState.Playing && !isDead && !GameValues.isRoleRevese && !isTransport && !isRevive && !isFirePath && !isRading && !isVectory)
        {
            if (!isEdgeMod && M_Functions.CheckEdgePos(m_transform.position))
            {
                m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH_BY", true);
                isEdgeMod = true;
            }else if(isEdgeMod && !M_Functions.CheckEdgePos(m_transform.position))
            {
                m_animation.state.SetAnimation(AnimIndex++, "zhandou_XH", true);
                isEdgeMod = false;
            }
            StartCoroutine(CheckEdgeAnimtion());
        }
    }

    void checkEdges()
    {
        // Bounds use local position: x from -380 to 350 and z from -230 to 230, each times
        // EdgeScale. For example, a local x of 360 gives m_checkPos.x = -10, which puts the body
        // back at 350.
        if (isRading)
            EdgeScale = 0.95f;
        else
            EdgeScale = 1f;
        m_checkPos = Vector3.zero;
        nowPos = m_transform.localPosition;
        if (nowPos.x > 350f * EdgeScale)
        {
            m_checkPos.x = 350f * EdgeScale - nowPos.x;
        }
        else if (nowPos.x < -380f * EdgeScale)
        {
            m_checkPos.x = -380f * EdgeScale - nowPos.x;
        }
        if (m_transform.localPosition.z > 230f * EdgeScale)
        {
            m_checkPos.z = 230f * EdgeScale - nowPos.z;
        }
        else if (nowPos.z < -230f * EdgeScale)
        {
            m_checkPos.z = -230f * EdgeScale - nowPos.z;
        }
        // Local height is always forced back to 0, so nothing lifts the body off the plane.
        if (m_transform.localPosition.y != 0)
        {
            m_checkPos.y = - nowPos.y;
        }
        if(m_checkPos != Vector3.zero)
            m_transform.localPosition += m_checkPos;
    }
    void RotateBody(Vector3 m_pos)
    {
        RotateBody(m_pos, 0.1f);
    }
    void RotateBody(Vector3 m_pos,float time)
    {
        // Frame-rate compensation: at 60 fps deltaTime is about 1/60, so 0.1 becomes 0.1*240/60 =
        // 0.4, the fraction of the turn done this frame.
        time *= 240 * Time.deltaTime;
        // Remaps a screen-space drag (x,y) to (y,0,-x). This is the world move direction (x,0,y)
        // turned a quarter turn about the vertical axis.
        m_pos.z = - m_pos.x;
        m_pos.x = m_pos.y;
        m_pos.y = 0;
        // Skips the turn when the new unit direction is within 0.1 of the last applied one, which
        // avoids tiny corrections every frame.
        if ((m_pos / m_pos.magnitude - LastRotatePos / LastRotatePos.magnitude).magnitude < .1f)
        {
            return;
        }
        m_transform.forward = Vector3.Slerp(transform.forward, m_pos, time);
        LastRotatePos = m_pos;
    }
    void OnTriggerEnter(Collider other)
    {
        if (isRevive)
            return;
        string tag = other.tag;
        if (tag == "ActiveButton")
        {
            // Push-back target: pos + unit*150 - offset equals the other object's position plus
            // 150 along the line from it. A player 100 units away ends 150 away after a 0.5-second
            // tween.
            Vector3 m_dirction = m_transform.position - other.gameObject.transform.position;
            m_dirction = m_transform.position + m_dirction / m_dirction.magnitude * 150f - m_dirction;
            iTween.MoveTo(m_player, iTween.Hash("x", m_dirction.x,
                                                          "z", m_dirction.z,
                                                          "easetype", iTween.EaseType.easeOutCirc, "time", .5f));

        }else if(tag == "Player_Obstacle")
        {
            // Same push-back for obstacles, to 100 units over 0.2 seconds. Both pushes happen
            // before the state gate, so they apply in any game state.
            Vector3 m_dirction = m_transform.position - other.gameObject.transform.position;
            m_dirction = m_transform.position + m_dirction / m_dirction.magnitude * 100f - m_dirction;
            iTween.MoveTo(m_player,iTween.Hash("x",m_dirction.x,
                                                          "z",m_dirction.z,"easetype",iTween.EaseType.easeOutCirc,"time",0.2f));
        }
        // Everything below needs Playing and no hat entry in progress. Prop protection blocks
        // every tag except Trap_Hat, so pickups are blocked while protected too.
        if (m_gameMaster.m_GameState != GameState.Playing || (isPropsProtect && tag != "Trap_Hat") || isTransPortIn)
            return;
        if (tag == "Enemy" && !GameValues.isRoleRevese && !isDead)
        {
            // Level 1 does not kill. It starts a one-time guided retry: the player is paused,
            // collision is off until RetryCurtain ends, and the grab animation plays, whose end
            // resumes play.
            if (M_GameData.GetInstance().GetThisLevel() == 1)
            {
                if (isBackUp)
                    return;
                isBackUp = true;
                m_audioManager.PlayerAudio_Fail();
                StartCoroutine(RetryCurtain());
                m_collider.enabled = false;
                m_charCtl.enabled = false;
                m_animation.state.SetAnimation(AnimIndex++, "SW_zhuadao", false);
                m_gameMaster.isGuideRetry = true;
                isPause = true;
                return;

            }
            DeadCause = "Enemy";
            // Puts the catching enemy on its ZD loop at normal speed before the player's own death
            // sequence.
            SkeletonAnimation m_SkeletonAnimation = other.transform.GetComponentInChildren<SkeletonAnimation>();
            m_SkeletonAnimation.state.SetAnimation(AnimIndex++, "ZD", true);
            m_SkeletonAnimation.timeScale = 1f;
            PlayerDead();
            m_animation.state.SetAnimation(AnimIndex++,"SW_zhuadao",false);
            m_LightManager.EndLight();
            // The body snaps onto the enemy, and deadMoveTime 0 stops any drift.
            m_transform.position = other.gameObject.transform.position;
            CheckEnemies();
            deadMoveTime = 0f;
        }
        else if (tag == "Trap" && !isStrongEffect && !isDead && !isRading)
        {
            if (M_GameData.GetInstance().GetThisLevel() == 1)
            {
                if (isBackUp)
                    return;
                isBackUp = true;
                m_audioManager.PlayerAudio_DropHole();
                StartCoroutine(RetryCurtain());
                m_collider.enabled = false;
                m_charCtl.enabled = false;
                m_animation.state.SetAnimation(AnimIndex++, "SW_diaoluo", false);
                // Guided retry for holes slows the fall animation to 0.7; its End handler sets the
                // speed back to 1.
                m_animation.timeScale = .7f;
                m_gameMaster.isGuideRetry = true;
                isPause = true;
                return;
            }
            DeadCause = "Trap_Hole";
            m_audioManager.PlayerAudio_DropHole();
            PlayerDead();
            m_animation.state.SetAnimation(AnimIndex++, "SW_diaoluo", false);
            m_LightManager.EndLight();
            m_animation.timeScale = 1.5f;
            CheckEnemies();
            // The body slides into the hole centre over 0.5 seconds. For example, a 40-unit offset
            // gives a drift of 80 units per second, kept on the plane by zeroing y.
            deadMoveTime = .5f;
            deadMoveDirection = (other.gameObject.transform.position - m_transform.position) / deadMoveTime;
            deadMoveDirection.y = 0;
        }else if(tag == "Trap_Lighting" && !isDead)
        {
            DeadCause = "Trap_Lightning";
            m_audioManager.PlayerAudio_LightningHurt();
            PlayerDead();

            m_animation.state.SetAnimation(AnimIndex++, "SW_shandian", false);
            m_LightManager.EndLight();
            m_animation.timeScale = 1.5f;
            CheckEnemies();
            deadMoveTime = 0f;
        }
        else if ((tag == "Trap_Thorn" || tag == "Trap_Tank") && !isDead)
        {
           
            // The trap tag is recorded as the death cause. isDeadThorn keeps Update from moving
            // the body during the 1-second timer, and Single handles the collision visual for
            // tanks or stabbing for thorns.
            DeadCause = tag;
            m_audioManager.PlayerAudio_Stabbed();
            PlayerDead();
            m_animation.state.SetAnimation(AnimIndex++, "SW_zhuang", false);
            m_LightManager.EndLight();
            m_animation.timeScale = 1f;
            isDeadThorn = true;
            deadMoveTime = 1f;
            if (tag == "Trap_Tank")
                Single.GetInstance().BeCollided(m_transform, other.gameObject);
            else
                Single.GetInstance().BeStabbed(m_transform, other.gameObject);

            CheckEnemies();
            deadMoveDirection = (m_transform.position - other.gameObject.transform.position + new Vector3(0f, 0f, UnityEngine.Random.Range(-100, 100))) / deadMoveTime;
            deadMoveDirection.y = 0;
        }
        else if(tag == "Trap_Hammer" && !isDead)
        {
            DeadCause = tag;
            PlayerDead();
            m_animation.state.SetAnimation(AnimIndex++,"SW_chuizi",false);
            m_LightManager.EndLight();
            m_animation.timeScale = 1f;
            isDeadThorn = true;
            CheckEnemies();
            deadMoveTime = 1f;
            deadMoveDirection = (other.gameObject.transform.position - m_transform.position) / deadMoveTime;
            deadMoveDirection.y = 0;
        }
        else if (tag == "Pea")
        {
            // Pickups play the eat animation, whose end returns to the combat loop.
            m_gameMaster.AddPea(other.gameObject);
            m_animation.state.SetAnimation(AnimIndex++, "chi", false);
            m_audioManager.CollectPea();
        }
        else if (tag == "Diamond")
        {
            other.GetComponent<DiamondManager>().GetDiamond(m_transform);
            m_animation.state.SetAnimation(AnimIndex++, "chi", false);
            m_audioManager.PlayerAudio_GetDiamond();
        }
        else if (tag == "Trap_Car" && !isDead)
        {
            // Boarding snaps the player onto the car and hands the skeleton renderer to the car.
            m_transform.position = other.transform.position;
            m_animation.state.SetAnimation(AnimIndex++, "che_RC", false);
            m_audioManager.PlayAudio_PlayerRade();
            m_Trap_Car = other.GetComponent<Trap_Car>();
            m_Trap_Car.RadeCar(m_transform.FindChild("Player_A").GetComponent<SkeletonRenderer>());
        }
        else if (tag == "Trap_Hat" && !isDead &&!isTransport)
        {
            // Both transport flags are set at once: isTransPortIn mutes further triggers until the
            // entry animation ends, and isTransport blocks re-entry until the exit animation ends.
            isTransport = true;
            isTransPortIn = true;
            m_audioManager.PlayAudio_PlayerTransport();
            m_animation.state.SetAnimation(AnimIndex++, "maozi_jin", false);
            // The hat computes the exit point, but the player keeps its current height.
            Vector3 m_setPos = other.transform.parent.GetComponent<Trap_Hat>().TransportPlayer(m_transform.position);
            m_setPos.y = m_transform.position.y;
            m_transportPos = m_setPos;
            m_Trap_Hat = other.transform.parent.GetComponent<Trap_Hat>();
        }
    }
    /// <summary>
    /// Guided-retry timeline: after 0.7 s a retry overlay fades in; at 2.0 s the first object
    /// tagged Enemy is forced back; at 2.1 s GameMaster resets the guide enemy; the overlay fades
    /// out, and at 2.6 s it is destroyed and collision is restored.
    /// </summary>
    IEnumerator RetryCurtain()
    {
        yield return new WaitForSeconds(0.7f);
        GameObject m_Retry = Instantiate(m_GuideRetry, new Vector3(0,70f,0), Quaternion.Euler(90f, 0, 0)) as GameObject;
        iTween.FadeFrom(m_Retry, 0f, 0.5f);
        yield return new WaitForSeconds(1.3f);
        
        GameObject.FindGameObjectWithTag("Enemy").GetComponent<enmeyControl>().SetForceBack();
        yield return new WaitForSeconds(0.1f);
        m_gameMaster.ResetGuideEnemy();
        iTween.FadeTo(m_Retry, 0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        iTween.Stop(m_Retry,true);
        Destroy(m_Retry);
        m_collider.enabled = true;
        m_charCtl.enabled = true;
    }
    void CheckEnemies()
    {
        // Records the death position, then sorts enemies by distance. sqrMagnitude below 40000
        // means within 200 units; those catch the player, and the rest run toward it.
        GameValues.SetFinalPos(m_transform.position);
        m_enemyList.Clear();
        GameObject[] m_enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = m_enemies.Length - 1; i >= 0; i--)
        {
            if ((m_enemies[i].transform.position - m_transform.position).sqrMagnitude < 40000f)
            {
                // A failure on one enemy is logged and skipped so the remaining enemies are still
                // handled.
                try
                {
                    m_enemies[i].GetComponent<enmeyControl>().CatchPlayerFire();
                }
                catch (Exception e)
                {
                    Debug.Log("Error when try RunToPlayer:" + e.Message);
                }
                m_enemyList.Add(m_enemies[i]);
            }
            else
            {
                try
                {
                    m_enemies[i].GetComponent<enmeyControl>().RunToPlayer();
                }
                catch (Exception e)
                {
                    Debug.Log("Error when try RunToPlayer:" + e.Message);
                }
            }
        }
        // Nearby enemies switch to CatchPlayer one second later through ChangeEnemiesState.
        if (m_enemyList.Count > 0)
        {
            StartCoroutine(ChangeEnemiesState());
        }
    }
    IEnumerator ChangeEnemiesState()
    {
        yield return new WaitForSeconds(1f);
        for (int i = m_enemyList.Count - 1; i >= 0 ; i--)
        {
            // Unity's overloaded null check skips enemies that were destroyed during the
            // one-second wait.
            if ((GameObject)m_enemyList[i] != null)
            {
                ((GameObject)m_enemyList[i]).GetComponent<enmeyControl>().CatchPlayer();
            }  
        }
    }
    void PlayerDead()
    {
        Single.GetInstance().ShakeCreen();
        // isDead stops Update's normal path. Switching the game to LevelFail makes later triggers
        // fall through the state gate, so only one death is handled.
        isDead = true;
        isDeadDrop = true;
        // All tracks are cleared so the death animation set right after this call plays alone.
        m_animation.state.ClearTracks();
        m_gameMaster.m_GameState = GameState.LevelFail;
        m_audioManager.PlayEndMusic();
        m_gameMaster.StopCreateEnemyAndTrap();
        Instantiate(m_DeadCurtain, new Vector3(0, 70f, 70f), Quaternion.Euler(90f, 0, 0));
        m_gameMaster.SlowGame();
        m_audioManager.StopFireMusic();
    }
    void gameOver()
    {
        m_gameMaster.GameOver(DeadCause);
        // Touch is disabled so KeyBoardInput and MobileInput stop moving the player after game
        // over.
        GameValues.IsTouchable = false;
    }
    void aniamtionSpeed()
    {
        speed = m_playerSpeed.magnitude;
        // Above 420 units/s the timeScale is speed/600, capped at 2. For example, 900 units/s
        // gives 1.5, and from 1200 up it stays 2. Below the threshold it is 0.7, which matches the
        // formula's value at 420, so the change is smooth.
        if (speed > SpeedScale * 7f)
        {
            float m_aniSpeed = (speed / SpeedScale / 7f) * 0.7f;
            if (m_aniSpeed > 2f)
                m_aniSpeed = 2f;
            m_animation.timeScale = m_aniSpeed;
        }
        else
        {
            m_animation.timeScale = 0.7f;
        }
    }
    public void ResetPlayer()
    {
        // isRevive freezes Update until the revive animation raises its tui event or ends. Every
        // death, transport, ride and protection flag is reset so the run can continue.
        isRevive = true;
        //删除火路
        isFirePath = false;
        m_audioManager.StopFireMusic();
        if (m_FireInGame != null)
            Destroy(m_FireInGame);
        isDeadDrop = false;
        isDeadThorn = false;
        isDead = false;
        isFirstTouch = true;
        isMoving = false;
        isStop = true;
        isEdgeMod = false;
        isPropsProtect = false;
        isTransport = false;
        isTransPortIn = false;
        isRading = false;
        // Enemies near the revive spot are made to catch it again, matching the death behaviour.
        CheckEnemies();
        m_animation.state.ClearTracks();
        m_animation.state.SetAnimation(AnimIndex++, "FH", false);
        Vector3 m_setPos = m_transform.position;
        // The body is clamped into the revive area on x and z before reappearing.
        if (m_setPos.x > maxX)
            m_setPos.x = maxX;
        else if (m_setPos.x < minX)
            m_setPos.x = minX;
        if (m_setPos.z > maxZ)
            m_setPos.z = maxZ;
        else if (m_setPos.z < minZ)
            m_setPos.z = minZ;
        m_transform.position = m_setPos;
    }
    public void SetPauseGame(bool isPauseGame)
    {
        isPause = isPauseGame;
        // Animation speed is reset in either direction. The fire effect and its music are paused
        // or resumed only when a fire effect exists.
        m_animation.timeScale = 1f;
        if (m_FireInGame != null)
        {
            if (isPause)
            {
                m_FireInGame.GetComponent<FireManager>().PauseFire();
                AudioManager.GetInstance().StopFireMusic();
            }
            else
            {
                m_FireInGame.GetComponent<FireManager>().ResumeFire();
                AudioManager.GetInstance().PlayFireMusic();
            }
        }
    }
    /// <summary>
    /// Shields against hazards and pickups until the next JN animation ends.
    /// </summary>
    public void PropProtect()
    {
        isPropsProtect = true;
    }
    IEnumerator PropProtecting()
    {
        // Waits one frame before clearing the shield.
        yield return 0;
        isPropsProtect = false;
    }
    void OnDestroy()
    {
        // Unsubscribing sits in try/catch because m_animation may never have been assigned, which
        // would throw here.
        try
        {
            m_animation.state.Event -= state_Event;
            m_animation.state.End -= state_End;
        }
        catch
        {

        }
        iTween.Stop(gameObject,true);
    }
    public void RefreshSkin()
    {
        m_GameStart.RefreshDiamonds();
        if (m_clothHelper == null)
            return;
        // Applies the equipped cloth part for slots 1 to 3, turning each stored index into skin
        // and slot values by offset from their Null members.
        for (int i = 1; i < 4;i++)
        {
            m_clothHelper.LChangeSkinBaseOnDynamicSkin(ESkin.Null + M_GameData.GetInstance().GetUsedClothPartIndex(i), ESlot.Null + i);
        }
        
    }
    //节日用：返回主界面
    public void PlayBack()
    {
        // Returns to the cover: the next touch starts play again, and the hand flag keeps
        // FirstTouch from moving the start screen out.
        isFirstTouch = true;
        isShowHand = true;
        m_animation.state.ClearTracks();
        m_animation.state.SetAnimation(AnimIndex++,"fengmian_XH",true);
        StartCoroutine(MoveToCenter());
        StartCoroutine(waitToPlayMusic());
    }
	//返回后等玩家进入再播放声音
	IEnumerator waitToPlayMusic(){
		// Delays the music by one second, while the player walks back to the centre.
		yield return new WaitForSeconds (1f);
		m_audioManager.PlayBackgroundMusic();
	}
	public void JumpUp()
	{
		// isJumping makes state_End ignore every end except fengmian_tiao. The running walk tween
		// is stopped and replaced by a 0.7-second move to the menu spot.
		isJumping = true;
		m_animation.state.SetAnimation(AnimIndex++, "fengmian_tiao", false);
        // Speeds up the whole animation state to 1.25 for the jump; this is separate from the
        // skeleton's own timeScale.
        m_animation.state.TimeScale = 1.25f;
        iTween.Stop(this.gameObject);
        iTween.MoveTo(this.gameObject, new Vector3(0, 73.5f, 180), .7f);
        m_GuideAnimation.Stop();
        m_GuideAnimation.Play("Stay_Man_Jump");
        m_GuideAnimation.wrapMode = WrapMode.Once;
		// Clearing isGuiding ends RotateInGuiding and keeps FirstTouch from replaying the stay
		// motion.
		isGuiding = false;
	}
}
