/*
 * Sets up a lightning trap made of Spine towers and one or more child bolts, each run by a
 * Trap_LightningManager, and picks the layout from the instance's name. Start decides how many
 * bolts to wait for and how many towers to animate, then opens the curtain. Each bolt reports
 * twice. TowerMoveOut comes when its strike ends, and the towers exit once every bolt has struck.
 * LightningEnd comes when its animation finishes, and the trap is destroyed after the last bolt.
 * The bolts call PauseTowerAnimaiton when the game pauses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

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
public class Trap_Lighting : MonoBehaviour {

    /// <summary>
    /// 可重用参数
    /// 闪电
    /// </summary>
    private Transform m_lighting;

    /// <summary>
    /// 塔1
    /// </summary>
    private Transform m_tower1;

    /// <summary>
    /// 塔2
    /// </summary>
    private Transform m_tower2;

    // Transform Object
    private Transform m_transform;

    /// <summary>
    /// 可重用闪电动画
    /// </summary>
    private SkeletonAnimation m_animation;

    private BoxCollider m_collider;

    // AudioManager
    private AudioManager m_audioManager;

    // is script dead
    private bool isEnd;

    private SkeletonAnimation m_TowerAnimation;

    private bool isTowerOut;

    private float waitTime = 3f;

    /// <summary>
    /// Number of child bolts; each must call LightningEnd before this object is destroyed.
    /// </summary>
    private int LightningCount = 1;

	private ArrayList m_TowersAnimations = new ArrayList();

    /// <summary>
    /// A copy of LightningCount used only by TowerMoveOut, so the tower countdown and the destroy
    /// countdown run independently.
    /// </summary>
    private int TowerOutCount = 1;

    // Use this for initialization
    void Start ()
    {
        m_transform = transform;
        // Names carry the "(Clone)" suffix Unity adds to instantiated prefabs, and one case
        // matches an instance without it. Any unlisted name leaves one bolt and no animated
        // towers.
        switch (gameObject.name)
        {
            // 经典塔
            case "Trap_Lighting(Clone)":
                
                // About 30% of the time the classic pair is stretched vertically; otherwise it is
                // turned 90 degrees about z and placed in a narrow band.
                if( Random.Range(0,100) <30)
                {
                    m_tower1 = m_transform.FindChild("Tower1");
                    m_tower2 = m_transform.FindChild("Tower2");
                    m_lighting = m_transform.FindChild("Lighting1");

                    // With _val 50, tower 1 and the bolt rise 50 and tower 2 drops 40. The bolt is
                    // scaled to 1 + 50/130 ≈ 1.38 in y to span the wider gap.
                    int _val = 50;

                    m_tower1.localPosition += new Vector3(0, _val, 0);
                    m_lighting.localPosition += new Vector3(0, _val, 0);

                    m_tower2.localPosition -= new Vector3(0, _val - 10, 0);
            
                    m_lighting.localScale = new Vector3(1, 1 + _val / 130f, 1);
                    int _x = 200 - _val;
                    int _z = 165 - _val;

                    // Example: _x 150 and _z 115 give x from -150 to 149 and z from -45 to 184,
                    // since integer Random.Range excludes its maximum.
                    m_transform.position = new Vector3(Random.Range(-_x, _x),70, Random.Range(-_z, _z) + 70);

                    m_transform.rotation = Quaternion.Euler(90, 0, 0);
                }else
                {
                    int _val = -10;
                    // _x becomes 40 and _z 265, so x runs from -40 to 39 and z from -195 to 334.
                    int _x = 30 - _val;
                    int _z = 255 - _val;

                    m_transform.position = new Vector3(Random.Range(-_x, _x), 70, Random.Range(-_z, _z) + 70);

                    m_transform.rotation = Quaternion.Euler(90, 0, 90);
                }

                AddTowerAnimation(2);
                break;
            case "Trap_Lighting3(Clone)":
                LightningCount = 3;
                AddTowerAnimation(6);
                break;
            case "Trap_LightingEdge(Clone)":
                LightningCount = 3;
                AddTowerAnimation(4);
                break;
            case "Trap_Lighting_LeftAndRight(Clone)":
                LightningCount = 2;
                AddTowerAnimation(3);
                break;
            case "Trap_Lighting_LeftAndRight":
                LightningCount = 2;
                AddTowerAnimation(3);
                break;
            case "Trap_Lighting_Around(Clone)":
                LightningCount = 4;
                AddTowerAnimation(5);
                break;
            default:

                break;
        }
        TowerOutCount = LightningCount;
        m_audioManager = AudioManager.GetInstance();
        GameMaster.instance.OpenCurtain();
    }

	// n : number of towers
	private void AddTowerAnimation(int n)
	{
		// Towers are looked up by the names Tower1 to TowerN, so the prefab must contain that
		// many.
		m_TowersAnimations.Clear ();
		for(int i=0;i<n;i++)
		{
			m_TowerAnimation = m_transform.FindChild ("Tower"+(i+1)).GetComponent<SkeletonAnimation> ();
			// Each tower is flipped independently with a 50% chance.
			int isTurn =  Random.Range(0,100)<50 ? 1:0 ;
			if(n == 2)
			{
                // The two-tower layout sets a world rotation one frame later instead of a local
                // one; with isTurn 1 that is (270, 90, 90).
                StartCoroutine(_WaitToRotate(m_TowerAnimation.transform, isTurn));
			}else
			{
                m_TowerAnimation.transform.localRotation = Quaternion.Euler(0, 180 * isTurn, 0);
			}
			m_TowerAnimation.state.End += M_TowerAnimation_state_End;
			// A slight random speed between 0.95 and 1.05 keeps the towers from animating in
			// lockstep.
			m_TowerAnimation.timeScale = Random.Range (0.95f, 1.05f);
			m_TowersAnimations.Add (m_TowerAnimation);
		}
	}

    IEnumerator _WaitToRotate(Transform m_tower,int isTurn)
    {
        yield return 0;
        m_tower.rotation = Quaternion.Euler(90+180*isTurn, 90*isTurn, 90*isTurn);
    }

    private void M_TowerAnimation_state_End(Spine.AnimationState state, int trackIndex)
    {
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "RC":
                state.SetAnimation(1, "XH", true);
                break;
            default:

                break;
        }
    }

    public void TowerMoveOut()
    {
        // Called by each bolt's SH_TC on its last turn; the exit plays once the count drops below
        // 1.
        TowerOutCount--;
        if (TowerOutCount < 1)
        {
            RealTowerMoveOut();
        }
    }

	private void RealTowerMoveOut()
	{
		// isTowerOut makes sure the TC exit on track 2 is started only once.
		if (!isTowerOut)
		{
			isTowerOut = true;

				for(int j=0,towerCount=m_TowersAnimations.Count;j<towerCount;j++)
				{
					(m_TowersAnimations[j] as SkeletonAnimation).state.SetAnimation (2, "TC", false);
				}
		}
	}

    public void PauseTowerAnimaiton(bool isPause)
    {
		if(isPause)
		{
			for (int j = 0, towerCount = m_TowersAnimations.Count; j < towerCount; j++)
			{
				(m_TowersAnimations [j] as SkeletonAnimation).timeScale = 0;
			}
		}
		else
		{
            // Resuming sets every tower to a time scale of 1, which replaces the random per-tower
            // speed from AddTowerAnimation.
            for (int j = 0, towerCount = m_TowersAnimations.Count; j < towerCount; j++)
            {
                (m_TowersAnimations[j] as SkeletonAnimation).timeScale = 1;
            }
		}
    }
    
    public void LightningEnd()
    {
        // Called once per bolt after its final jiesuan_shandian; the last call destroys the trap
        // together with its towers.
        LightningCount--;
        if(LightningCount<1)
        {
            Destroy(gameObject);
        }
    }
}
