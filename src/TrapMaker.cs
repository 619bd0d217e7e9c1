/*
 * Spawns traps, peas and diamonds onto the play field on repeating timers. CreateTimer waits
 * makeTimer seconds, then either stalls while play is paused or not running, or calls createTrap.
 * createTrap draws a trap kind by weight among the unlocked kinds, places it, and adds a per-kind
 * delay to makeTimer for the next wait. From level 10 up, CreatePea runs its own 12-second loop
 * tied to thisLevel, so a level change ends an old loop. Pause flags arrive through SetTrapPause
 * and SetLevelPause, and removed peas and diamonds are reported back through ReListPea and
 * RemoveDiamondInGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TrapMaker : MonoBehaviour
{
    /// <summary>
    /// Trap prefabs indexed by the kind chosen in createTrap; each index from 0 to 12 has its own
    /// placement and delay case below.
    /// </summary>
    public GameObject[] m_Traps;
    public GameObject m_Pea;
    public GameObject m_Diamond;

    private GameObject m_diamondInGame;

    
    /// <summary>
    /// Live diamonds; TryCreateDiamond spawns only while this list is empty, so at most one diamond
    /// exists at a time.
    /// </summary>
    private ArrayList m_diamondsInGame = new ArrayList();

    /// <summary>
    /// Percent chance, out of 100, that TryCreateDiamond spawns a diamond.
    /// </summary>
    private int DiamondRate = 10;
    /// <summary>
    /// Seconds until the next trap; CreateTimer resets it each cycle and createTrap raises it by a
    /// per-kind delay.
    /// </summary>
    private float makeTimer = 2;
    private float scaleUnit = 1;
    /// <summary>
    /// Base weights per trap kind, left unchanged; index 11 has weight 0, so the draw never picks
    /// it and only the new-trap rule can place it.
    /// </summary>
    private int[] TrapsRate =  { 40, 20, 20, 10, 5, 5, 5, 5,10, 5,15, 0,5 };

     /// <summary>
     /// Working weights used for the draw: a copy of TrapsRate, except that boss state zeroes
     /// indices 0 and 3.
     /// </summary>
     private int[] CurrentRate = { 40, 20, 20, 10, 5, 5, 5, 5, 10, 5,15, 0, 5 };

    /// <summary>
    /// Size and position of the last trap, used by checkOverLap to push the next one clear of it.
    /// </summary>
    private Vector2 lastTrapScale;
    private Vector3 lastTrapPosition;
    [HideInInspector]
    public bool isFirstTrap = true;
    private bool isTrapWall_L;
    private bool isTrapWall_R;
    private bool isTrapWall_D;
    private float wallTrapTimer_L;
    private float wallTrapTimer_R;
    private float wallTrapTimer_D;
    private Vector2 trapScale = new Vector2(78, 78);
    private Vector2 trapScale_big = new Vector2(130, 130);
    private float WallTrapTime = 14;

    private ArrayList m_PeaLists = new ArrayList();
    private ArrayList m_ActivePeas = new ArrayList();
    /// <summary>
    /// Pea count capped at 5 by CreatePea; it is raised only there and is otherwise set from
    /// outside through ResetPeaCount.
    /// </summary>
    private int CurrentPeaCount;

    private bool isNewLevel = true;
    private int thisLevel = 1;

    private bool isGuideLevelPause;

    private bool isGuide;
    private bool isPause;
    private bool isLastPause;
    // Use this for initialization
    void Start()
    {
        // Level 1 gets a longer first wait of 4.5 s; other levels start with the usual 3 to 3.5 s.
        thisLevel = M_GameData.GetInstance().GetThisLevel();
        if (thisLevel == 1)
        {
            makeTimer = 4.5f;
        }
        else
        {
            makeTimer = RandomTime();
        }
        m_Pea.GetComponent<MeshRenderer>().sortingOrder = 90;
        StartCoroutine(CreatePea(thisLevel));
        StartCoroutine(CreateTimer());
    }

    IEnumerator CreateTimer()
    {
        yield return new WaitForSeconds(makeTimer);
        // While paused, not playing or held by the guide, no trap is made; makeTimer is kept at
        // least as long as a fresh random time and the check repeats.
        if (isPause || GameMaster.instance.m_GameState != GameState.Playing || isGuideLevelPause)
        {
            isLastPause = true;
            float temp = RandomTime();
            makeTimer = temp > makeTimer ? temp : makeTimer;
             StartCoroutine(CreateTimer());
        }
        else
        {
            if (isLastPause)
            {
                isLastPause = false;
                // The first cycle after a pause only halves the wait and makes nothing, so traps
                // resume shortly after play restarts; for example, a 3.4 s wait becomes 1.7 s.
                makeTimer = makeTimer / 2;
                StartCoroutine(CreateTimer());
            }
            else
            {
                // The random time is set before createTrap, so the per-kind delay it adds lands on
                // the next wait: RandomTime 3.2 plus 6 for kind 2 gives 9.2 s.
                makeTimer = RandomTime();
                createTrap();
                StartCoroutine(CreateTimer());
            }
            
        }
    }

    public void SetLevelPause(bool isPause)
    {
        isGuideLevelPause = isPause;
    }

    void createTrap()
    {
        if (GameValues.IsFirstLevel)
            return;
        if (GameMaster.instance.GetBossState())
        {
            CurrentRate[0] = 0;
            CurrentRate[3] = 0;
        }
        else
        {
            CurrentRate[0] = TrapsRate[0];
            CurrentRate[3] = TrapsRate[3];
        }
        float nposX, nposZ;
        int trapIndex = 0, trapsCount = 0;
        int unlockTrapCount = M_GameData.GetInstance().GetTrapKinds();
        // Only the first unlockTrapCount weights form the total, so a draw below that total lands
        // on an unlocked kind. With 3 unlocked, weights 40, 20 and 20 total 80; a draw of 55
        // passes the running sums 40 and 60 and picks index 1. Zero-weight kinds are never picked,
        // because the running sum does not rise on them.
        for (int i = 0; i < unlockTrapCount; i++)
        {
            trapsCount += CurrentRate[i];
        }
        int ran = M_Functions.RandomInt(trapsCount);

        int rateSum = 0;
        for (int i = 0, c = CurrentRate.Length; i < c; i++)
        {
            rateSum += CurrentRate[i];
            if (ran < rateSum)
            {
                trapIndex = i;
                break;
            }
        }

        // On levels that CheckNewTrap marks as unlocking a kind, the first trap is forced to the
        // newest unlocked index, overriding the draw.
        if (isFirstTrap && CheckNewTrap())
        {
            isFirstTrap = false;
            trapIndex = unlockTrapCount - 1;
        }
        Quaternion trapQuaternion = Quaternion.Euler(90, 0, 0);
        // The default spot is a random integer point on the field; kinds with fixed positions
        // overwrite it below.
        nposX = UnityEngine.Random.Range(-200, 200);
        nposZ = UnityEngine.Random.Range(-270, 380);
        switch (trapIndex)
        {
            case 0:
                // Only kinds 0 and 2 are nudged off the previous trap and update lastTrapScale.
                nposX = checkOverLap(nposX, lastTrapPosition.x, trapScale.x, lastTrapScale.x, 200);
                nposZ = checkOverLap(nposZ, lastTrapPosition.z, trapScale.y, lastTrapScale.y, 380);
                lastTrapScale = trapScale;
                break;
            case 1:

                break;
            case 2:
                nposX = checkOverLap(nposX, lastTrapPosition.x, trapScale_big.x, lastTrapScale.x, 200);
                nposZ = checkOverLap(nposZ, lastTrapPosition.z, trapScale_big.y, lastTrapScale.y, 380);
                lastTrapScale = trapScale_big;
                // A kind-2 trap on the right half is turned to face the other way.
                if (nposX > 0)
                {
                    trapQuaternion = Quaternion.Euler(-90, 180, 0);
                }
                break;
            case 3:
                trapQuaternion = Quaternion.Euler(0, -90, 0);
                nposX = 0;
                nposZ = 400;
                break;
            case 4:
                nposX = 350;
                nposZ = 265;
                trapQuaternion = Quaternion.Euler(90, 0, 0);
                break;
            case 5:
                nposX = -350;
                nposZ = 265;
                trapQuaternion = Quaternion.Euler(90, 0, 0);
                break;
            case 6:

                break;
            case 7:

                break;
            case 8:
                trapQuaternion = Quaternion.Euler(90, M_Functions.RandomInt(360) - 180, 0);
                break;
            case 9:
                nposX = 0;
                nposZ = 0;
                break;
            case 10:
                nposX = 0;
                nposZ = 0;
                break;
            case 11:
                nposX = 0;
                nposZ = 70;
                break;
            case 12:
                nposX = 0;
                nposZ = 70;
                break;

        }
        // Every trap sits at height 70.3, and this spot becomes the reference for the next overlap
        // check, even for kinds placed at fixed points.
        lastTrapPosition = new Vector3(nposX, 70.3f, nposZ);
        GameObject trap = Instantiate(m_Traps[trapIndex], lastTrapPosition, trapQuaternion);
        // Per-kind delays lengthen the next wait; kinds 6 and 7 are also moved to a fixed point
        // after spawning.
        switch (trapIndex)
        {
            case 0: break;
            case 1:
                makeTimer += 2;
                break;
            case 2:
                makeTimer += 6;
                trap.transform.localScale = Vector3.one * 1.2f;
                trap.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                break;
            case 3:
                makeTimer += 6.5f;
                break;
            case 6:
                makeTimer += 1;
                trap.transform.position = new Vector3(11, 70, 59);
                break;
            case 7:
                makeTimer += 2;
                trap.transform.position = new Vector3(11, 70, 59);
                break;
            case 4:
                makeTimer += 6;
                break;
            case 5:
                makeTimer += 6;
                break;
            case 8:
                makeTimer += 8;
                break;
            case 9:
                makeTimer += 6;
                break;
            case 10:
                makeTimer += 5;
                break;
            case 11:
                makeTimer += 4;
                break;
            case 12:
                makeTimer += 9;
                break;

        }

        // Traps are parented to this object's parent, not to this object.
        trap.transform.SetParent(transform.parent);


    }




    /// <summary>
    /// Moves a coordinate on one axis when its centre is closer to the last trap than the sum of
    /// both sizes times scaleUnit: it goes to the right of the last trap, or to its left if the
    /// right side passes m_edges. For example, posX 50, lastX 0 and sizes 78 and 78 give 50 &lt;
    /// 156, so the result is right = 156; with lastX 100, right is 256 &gt; 200, so the result is
    /// left = -56.
    /// </summary>
    float checkOverLap(float posX, float lastX, float thisScaleX, float lastScaleX, float m_edges)
    {
        if (Mathf.Abs(posX - lastX) < (thisScaleX + lastScaleX) * scaleUnit)
        {
            float right = lastX + (thisScaleX + lastScaleX) * scaleUnit;
            float left = lastX - (thisScaleX + lastScaleX) * scaleUnit;
            posX = right > m_edges ? left : right;
        }
        return posX;
    }

    float RandomTime()
    {
        return Random.Range(3f, 3.5f);

    }

    public void ShortMakerTime()
    {
        if (makeTimer > 3)
        {
            makeTimer = 2;
        }
    }
    public void ShortMakerTimeAtStart()
    {
        isLastPause = false;
        if (makeTimer > 4 && M_GameData.GetInstance().GetThisLevel() != 1)
        {
            makeTimer = RandomTime();
        }
    }

    public void SetTrapPause(bool isTrapPause)
    {
        isPause = isTrapPause;
        // Marking the pause makes the first cycle after resuming halve its wait instead of making
        // a trap.
        if (isPause)
        {
            isLastPause = true;
        }
        int nLevel = M_GameData.GetInstance().GetThisLevel();
        if (nLevel > 1)
        {
            isGuide = false;
        }
        if (!isTrapPause)
        {
            makeTimer = RandomTime();
            // A level change starts a new pea loop; the old loop stops at its next check because
            // its level no longer matches thisLevel.
            if (thisLevel != nLevel)
            {
                thisLevel = nLevel;
                StartCoroutine(CreatePea(thisLevel));
            }
        }

    }



    /// <summary>
    /// Pea loop for one level that does nothing below level 10. Every 12 s it adds a pea at a
    /// random spot if fewer than 5 exist and play is running, then restarts itself while the level
    /// is still current.
    /// </summary>
    IEnumerator CreatePea(int level)
    {
        if (level >= 10)
        {
            yield return new WaitForSeconds(12f);
            if (level == thisLevel)
            {
                if (CurrentPeaCount < 5 && !isPause && GameMaster.instance.m_GameState == GameState.Playing)
                {
                    CurrentPeaCount++;
                    m_ActivePeas.Add(Instantiate(m_Pea, new Vector3(Random.Range(-250, 250), 73, Random.Range(-340, 300)),
                                                                                            Quaternion.Euler(90, 0, Random.Range(-15,15))));
                }
                StartCoroutine(CreatePea(level));
            }
            

        }
    }
    public void ResetPeaCount(int count)
    {
        CurrentPeaCount = count;
    }

    /// <summary>
    /// Drops a pea from the active list, stops its iTween motion and destroys it; the pea count is
    /// not changed here.
    /// </summary>
    public void ReListPea(GameObject m_Pea)
    {
        if (m_ActivePeas.Contains(m_Pea))
            m_ActivePeas.Remove(m_Pea);
        if (m_Pea != null)
            iTween.Stop(m_Pea, true);
        Destroy(m_Pea);
    }

    public void CleanActivePeas()
    {
        // Walks backwards because ReListPea removes each entry from the list being walked;
        // diamonds are then sent out and taken off their list until it is empty.
        for (int i = m_ActivePeas.Count - 1; i >= 0; i--)
            ReListPea((GameObject)m_ActivePeas[i]);
        while (m_diamondsInGame.Count > 0)
        {
            if ((GameObject)m_diamondsInGame[0] != null)
                ((GameObject)m_diamondsInGame[0]).GetComponent<DiamondManager>().MoveOut();
            m_diamondsInGame.RemoveAt(0);
        }
    }

    /// <summary>
    /// Survival mode never unlocks a new trap; in other modes the listed levels do. Also refreshes
    /// thisLevel as a side effect.
    /// </summary>
    public bool CheckNewTrap()
    {
        if (GameMaster.instance.isSurvivalMod)
        {
            return false;
        }
        thisLevel = M_GameData.GetInstance().GetThisLevel();
        if (thisLevel == 4 || thisLevel == 7 || thisLevel == 13 || thisLevel == 20 || thisLevel == 30 || thisLevel == 60 || thisLevel == 70 || thisLevel == 80 || thisLevel == 90)
            return true;
        return false;
    }

    public void TryCreateDiamond(Vector3 CreatePos)
    {
        if (isPause)
            return;
        CreatePos.y = 70;
        // Spawns with a DiamondRate percent chance, only when no diamond is live and play is
        // running; y is forced to 70 first.
        if (M_Functions.RandomInt(100) < DiamondRate && m_diamondsInGame.Count == 0 && GameMaster.instance.m_GameState == GameState.Playing)
        {
            m_diamondInGame = Instantiate(m_Diamond, CreatePos, Quaternion.Euler(90, 0, Random.Range(-15, 15)));
            // Unlike traps, diamonds are parented to this object.
            m_diamondInGame.transform.SetParent(transform);
            m_diamondsInGame.Add(m_diamondInGame);
        }

    }

    /// <summary>
    /// Frees the single diamond slot so TryCreateDiamond can spawn again.
    /// </summary>
    public void RemoveDiamondInGame(GameObject m_diamond)
    {
        if (m_diamondsInGame.Contains(m_diamond))
            m_diamondsInGame.Remove(m_diamond);
    }




}
