/*
 * Spawns a wave of Trap_Hammer copies from the OneHammer prefab under this object in two timed
 * halves. It then polls the list of spawned hammers once a second and destroys the group when none
 * remain. initHammerGroup starts the CreateHammers coroutine, which picks a layout by group
 * number, gives every hammer a loop time of 3 and records it in m_Hammers. Only after the layout's
 * final wait does it hand over to CheckOut. MoveOut sets isEnd, which stops the second half from
 * spawning and passes the retreat on to every live hammer.
 */
using UnityEngine;
using System.Collections;

public class Trap_HammerGroup : MonoBehaviour {

    public GameObject OneHammer;

    /// <summary>
    /// Scratch reference reused for each hammer just instantiated; it only matters during
    /// CreateHammers.
    /// </summary>
    private GameObject m_hammer;

    /// <summary>
    /// Set once by MoveOut and never cleared; it blocks repeated retreats and skips any spawn half
    /// that has not started yet.
    /// </summary>
    private bool isEnd;

    // Transform Object
    private Transform m_transform;

    // Trap Array List
    private ArrayList m_Hammers = new ArrayList();

	// Use this for initialization
	void Start () {
        // Start always uses layout 1, the two columns of three hammers.
        initHammerGroup(1);
	}

    /// <summary>
    /// Group 0 gives two rows of two hammers and group 1 two columns of three. Any other number
    /// spawns nothing and goes straight to CheckOut, which destroys the empty group on its first
    /// pass.
    /// </summary>
    public void initHammerGroup(int Group = 0)
    {
        m_transform = transform;
        StartCoroutine(CreateHammers(Group));
    }

    IEnumerator CreateHammers(int Group)
    {
        switch (Group)
        {
            case 0:
                // Left and right hammers sit at x -200 and 200 with mirrored rotations (90,0,0
                // versus -90,180,0), so each pair faces inward from both sides.
                m_hammer = GameObject.Instantiate(OneHammer, new Vector3(-200, 70, 200), Quaternion.Euler(90, 0, 0)) as GameObject;
                m_hammer.transform.SetParent(m_transform);
                m_hammer.GetComponent< Trap_Hammer>().SetHammerLoopTime(3);
                // This row's sorting order is raised by 1 and the next row's by 2, so the row
                // spawned later (z -100) draws over the first (z 200).
                m_hammer.GetComponent<MeshRenderer>().sortingOrder += 1;
                m_Hammers.Add(m_hammer);
                m_hammer = GameObject.Instantiate(OneHammer, new Vector3(200, 70, 200), Quaternion.Euler(-90, 180, 0)) as GameObject;
                m_hammer.transform.SetParent(m_transform);
                m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                m_hammer.GetComponent<MeshRenderer>().sortingOrder += 1;
                m_Hammers.Add(m_hammer);
                // The second row only appears if MoveOut was not called during this one-second
                // gap.
                yield return new WaitForSeconds(1);
				if(!isEnd)
				{
                m_hammer = GameObject.Instantiate(OneHammer, new Vector3(-200, 70, -100), Quaternion.Euler(90, 0, 0)) as GameObject;
                m_hammer.transform.SetParent(m_transform);
                m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                m_hammer.GetComponent<MeshRenderer>().sortingOrder += 2;
                m_Hammers.Add(m_hammer);
                m_hammer = GameObject.Instantiate(OneHammer, new Vector3(200, 70, -100), Quaternion.Euler(-90, 180, 0)) as GameObject;
                m_hammer.transform.SetParent(m_transform);
                m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                m_hammer.GetComponent<MeshRenderer>().sortingOrder += 2;
                m_Hammers.Add(m_hammer);
                // Polling only begins after four more seconds, so the full wave is never checked
                // for removal while it is still swinging.
                yield return new WaitForSeconds(4);
				}
                break;
            case 1:
                m_hammer = GameObject.Instantiate(OneHammer, new Vector3(-160, 70, -170), Quaternion.Euler(90, 0, 0)) as GameObject;
                m_hammer.transform.SetParent(m_transform);
                m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                m_Hammers.Add(m_hammer);
                m_hammer = GameObject.Instantiate(OneHammer, new Vector3(-160, 70, 60), Quaternion.Euler(90, 0, 0)) as GameObject;
                m_hammer.transform.SetParent(m_transform);
                m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                // In this layout the sorting order drops by 1 per step back in z (z -170, 60 and
                // 290 get 0, -1 and -2 relative), so hammers further along z draw underneath.
                m_hammer.GetComponent<MeshRenderer>().sortingOrder -= 1;
                m_Hammers.Add(m_hammer);
                m_hammer = GameObject.Instantiate(OneHammer, new Vector3(-160, 70, 290), Quaternion.Euler(90, 0, 0)) as GameObject;
                m_hammer.transform.SetParent(m_transform);
                m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                m_hammer.GetComponent<MeshRenderer>().sortingOrder -= 2;
                m_Hammers.Add(m_hammer);
                // The right column follows 1.2 seconds later, mirrored at x 160, unless the group
                // is already retreating.
                yield return new WaitForSeconds(1.2f);
				if(!isEnd)
				{
                    m_hammer = GameObject.Instantiate(OneHammer, new Vector3(160, 70, -170), Quaternion.Euler(-90, 180, 0)) as GameObject;
                    m_hammer.transform.SetParent(m_transform);
                    m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                    m_Hammers.Add(m_hammer);
                    m_hammer = GameObject.Instantiate(OneHammer, new Vector3(160, 70, 60), Quaternion.Euler(-90, 180, 0)) as GameObject;
                    m_hammer.transform.SetParent(m_transform);
                    m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                    m_hammer.GetComponent<MeshRenderer>().sortingOrder -= 1;
                    m_Hammers.Add(m_hammer);
                    m_hammer = GameObject.Instantiate(OneHammer, new Vector3(160, 70, 290), Quaternion.Euler(-90, 180, 0)) as GameObject;
                    m_hammer.transform.SetParent(m_transform);
                    m_hammer.GetComponent<Trap_Hammer>().SetHammerLoopTime(3);
                    m_hammer.GetComponent<MeshRenderer>().sortingOrder -= 2;
                    m_Hammers.Add(m_hammer);
                    yield return new WaitForSeconds(4);
				}
                break;
            default:

                break;
        }
        // Reached after the layout's last wait, or at once if isEnd skipped the second half.
        StartCoroutine(CheckOut());
    }

    /// <summary>
    /// Prunes destroyed hammers from back to front, so RemoveAt does not shift entries still to be
    /// checked. Unity's overloaded equality makes a destroyed GameObject compare equal to null.
    /// Each pass starts the next one after a second, so one poller runs at a time, and destroying
    /// the group ends the chain.
    /// </summary>
    IEnumerator CheckOut()
    {
        if (m_Hammers.Count < 1)
        {
			// Only an empty list ends the group; after a pass that empties the list, one more
			// second passes before this check sees it.
			Destroy(this.gameObject);
		}
		else
		{
			for(int i=m_Hammers.Count-1;i>=0;i--)
			{
				if(((GameObject)m_Hammers[i]) == null)
				{
					m_Hammers.RemoveAt(i);
				}
			}
		}
        yield return new WaitForSeconds(1);
        StartCoroutine(CheckOut());
    }

    public void MoveOut()
    {
        if (!isEnd)
        {
            isEnd = true;
            // Hammers already destroyed are skipped here rather than removed; CheckOut cleans them
            // up later.
            for (int i = m_Hammers.Count - 1; i >= 0; i--)
            {
                if((m_Hammers[i] as GameObject)!=null)
                {
                    (m_Hammers[i] as GameObject).GetComponent<Trap_Hammer>().MoveOut();
                }
            }
        }
    }
}
