/*
 * Spawns one copy of m_Props per PropsList entry at a random spot, writing the entry into the
 * prefab's PropsManager.PreProps before each Instantiate so the copy carries that name.
 */
using UnityEngine;

public class PrePropsManager : MonoBehaviour
{
    public Transform m_Props;
    public string[] PropsList;

    void Start()
    {
        CreatePreProps();
    }

    void CreatePreProps()
    {
        for (int i = 0; i < PropsList.Length; i++)
        {
            Vector3 Pos = new Vector3(M_Functions.RandomInt(114) - 57, 74, M_Functions.RandomInt(60) + 37);
            m_Props.gameObject.GetComponent<PropsManager>().PreProps = PropsList[i];
            Instantiate(m_Props, Pos, Quaternion.Euler(new Vector3(90, 0, 0)));
        }
    }
}
