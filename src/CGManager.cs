/*
 * On first play, hides the main game objects, plays this object's intro Spine animation and writes
 * the "Share" texture to persistent storage as a PNG; on later plays it destroys itself at once.
 * rwIsCgState is true from Awake until OnDestroy, and destroying the object also shows the ad
 * banner. After 5.1 s, PreLoadGameObjects instantiates copies of the preload prefabs and destroys
 * them one frame later. It then records first play, reactivates the game objects, moves the UI in
 * and destroys this object. A Spine "SY" event plays this object's AudioSource when audio is on.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using Spine.Unity;
using Spine;
using UnityEngine.SceneManagement;

public class CGManager : MonoBehaviour
{
    public GameObject m_GameObjects;
    public GameObject[] m_PreLoadGameObjects;


    private SkeletonAnimation m_Animaiton;

    /// <summary>
    /// Set true in Awake and false in OnDestroy, so it is true only while this intro object exists.
    /// </summary>
    public static bool rwIsCgState
    {
        get;
        set;
    }

    private void Awake()
	{
		rwIsCgState = true;
	}

	void Start()
	{
		// When this is not the first game, Destroy runs OnDestroy, which clears rwIsCgState and
		// shows the banner.
		if(Single.GetInstance ().IsFirstGame ())
		{
            m_GameObjects.SetActive (false);
            m_Animaiton = GetComponent<SkeletonAnimation> ();
			m_Animaiton.state.End += new Spine.AnimationState.StartEndDelegate(state_End);
			m_Animaiton.state.Event += new Spine.AnimationState.EventDelegate (M_Animaiton_state_Event);
			
			// Width/height above 0.65 enlarges the animation by 10%: 768x1024 gives 0.75 and is
			// scaled, while 1080x1920 gives 0.5625 and keeps its scale.
			if(UnityEngine.Screen.width*1f/UnityEngine.Screen.height>0.65)
			{
				transform.localScale = transform.localScale*1.1f;
			}
			
			StartCoroutine (PreLoadGameObjects (m_PreLoadGameObjects));
			StartCoroutine (WriteFile());

			// The returned instance is discarded; the call is made only for what GetInstance does.
			AudioManager.GetInstance ();

            Single.GetInstance().CountUnlockSuit();
        }
		else
		{
            Destroy (gameObject);
        }
	}

	private void OnDestroy()
	{
        rwIsCgState = false;
        Glb<Aux_UnityAndroid>.Inst.showAdBanner(true, true);
    }

    private IEnumerator WriteFile()
	{
		yield return 0;
		// A missing "Share" resource (null t) or a texture that cannot be encoded throws here, and
		// the error is only logged.
		try
		{
            string m_sPath = Application.persistentDataPath + "/Share_JustTrapScreenShot.png";
            Texture2D t = Resources.Load ("Share") as Texture2D;
			byte[] bytes  = t.EncodeToPNG ();
			File.WriteAllBytes(m_sPath,bytes);
        }
		catch (System.Exception e)
		{
			Debug.Log ("Error when WriteShareFile:" + e.Message);
		}
    }

    private void M_Animaiton_state_Event (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Events are matched by their string form.
		if (e.ToString () == "SY" && M_GameData.GetInstance ().GetIsAudioOpen())
			{
            GetComponent<AudioSource> ().Play ();
		}
	}

	private void state_End(Spine.AnimationState state, int trackIndex)
	{
		// Records first play when the entry that ended on this track is the CG animation, as
		// PreLoadGameObjects also does later.
		if(state.GetCurrent(trackIndex).ToString () == "CG")
		{
			PlayerPrefs.SetInt (M_Functions.IsFirstPlay, 1);
            
		}
	}

	/// <summary>
	/// Hands over to the game after 0.3 s, adding a screen zoom, and deactivates this object
	/// instead of destroying it.
	/// </summary>
	private IEnumerator PlayGame()
	{
		yield return new WaitForSeconds (0.3f);
		PlayerPrefs.SetInt (M_Functions.IsFirstPlay, 1);
        m_GameObjects.SetActive (true);
		GameMaster.instance.UIMoveIn ();
        Single.GetInstance().ScreenZoomIn();
		gameObject.SetActive (false);
    }

    private IEnumerator PreLoadGameObjects(GameObject[] m_gos)
	{
		// 等待起始起始动画结束后开始预加载其他资源
		yield return new WaitForSeconds(5.1f);
		
		GameObject m_go = null;
		// Holds every instance so the second loop can destroy them all; n prefabs give n+3
		// instances, because element 0 yields four.
		ArrayList m_Gos = new ArrayList();

		// 预加载怪物和道具资源
		for(int i = 0,m_Leghth = m_gos.Length;i<m_Leghth;i++)
			{
			// 怪物资源多加载一份用作状态不同的怪物模型
			if(i == 0)
			{

				// 加载变大的怪物模型
				m_go = Instantiate(m_gos[i],Vector3.zero,Quaternion.identity);
				// Element 0 must carry enmeyControl: one copy is made big and three get colours 0,
				// 1 and 2.
				m_go.GetComponent<enmeyControl>().SetBigEnemy();
				m_Gos.Add(m_go);

				// 加载不同颜色的怪物模型
				m_go = Instantiate(m_gos[i],Vector3.zero,Quaternion.identity);
				m_go.GetComponent<enmeyControl>().SetColor(0);
				m_Gos.Add(m_go);
						
				m_go = Instantiate(m_gos[i],Vector3.zero,Quaternion.identity);
				m_go.GetComponent<enmeyControl>().SetColor(1);
				m_Gos.Add(m_go);
						
				m_go = Instantiate(m_gos[i],Vector3.zero,Quaternion.identity);
				m_go.GetComponent<enmeyControl>().SetColor(2);
				m_Gos.Add(m_go);
			}
			else
			{
				m_go = Instantiate(m_gos[i],Vector3.zero,Quaternion.identity);
				m_Gos.Add(m_go);
					
			}
			
		}
        
		// The instances stay alive for one frame before they are destroyed.
		yield return 0;
		
		m_go = null;
		
		// 释放已经加载过的预加载模型
		for(int i = 0, leghth = m_Gos.Count;i<leghth; i++)
			{
			// A destroyed GameObject compares equal to null in Unity, so instances already removed
			// elsewhere are skipped.
			m_go = (GameObject)m_Gos[i];
            if (m_go != null)
            {
                Destroy(m_go);

            }
        }

		PlayerPrefs.SetInt(M_Functions.IsFirstPlay,1);
		m_GameObjects.SetActive (true);
		GameMaster.instance.UIMoveIn();

        yield return 0;
        // Destroying one frame after the UI move-in runs OnDestroy, which clears rwIsCgState and
        // shows the banner.
        Destroy(gameObject);
	}
}
