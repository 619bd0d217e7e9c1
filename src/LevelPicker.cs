/*
 * Keeps three tiles, for the previous, current and next level, in m_Items[0..2] on slots 1 to 3 of
 * LevelItem's five slots. InitItems lays them out from the current level. TurnNextLevel and
 * TurnExLevel slide every tile one slot, shift the array to match and create a tile at the edge
 * for the newly adjacent level. Tiles reaching slot 0 or 4 destroy themselves, and
 * CleanUnusedItems removes any tagged tile not held in the array.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelPicker : MonoBehaviour {

    Transform m_transform;

    public Sprite[] m_Images;
    public GameObject LevelItem;
    GameObject m_levelItem;
    GameObject m_Line;
    Image m_Image_Line;

    /// <summary>
    /// Index 0 is the previous level, 1 the current and 2 the next; entries can be null or
    /// destroyed at either end of the level range.
    /// </summary>
    LevelItem[] m_Items = new LevelItem[3];
    int m_level = 1;
    int CurrentChoose = 1;

    // Use this for initialization
    void Awake() {
        m_transform = transform.FindChild("Items");
        m_Line = transform.FindChild("Image_Line").gameObject;
        m_Image_Line = m_Line.GetComponent<Image>();
        for (int i = 0; i < 3; i++) {
            m_Items[i] = m_transform.FindChild("Item_Level" + i).GetComponent<LevelItem>();
        }
    }

    /// <summary>
    /// For current level 5 this shows 4, 5, 6 on slots 1, 2, 3; when there is no previous or next
    /// level, that tile goes to edge slot 0 or 4. CheckItem recreates tiles destroyed by earlier
    /// slides, since Unity's == treats a destroyed component as null.
    /// </summary>
    public void InitItems() {
        m_level = M_GameData.GetInstance().GetThisLevel();
        CurrentChoose = 1;
        for (int i = 0; i < 3; i++) {
            if (m_Items[i] == null) {
                CheckItem(i);
            }
            m_Items[i].initLevel(m_level - 1 + i, m_Images);
            if (m_level == 1 && i == 0) {
                m_Items[i].ResetPos(0);
            }
            else if (m_level == (M_Functions.SurvivalLevel - 1) && i == 2) {
                m_Items[i].ResetPos(4);
            }
            else {
                m_Items[i].ResetPos(i + 1);
            }
        }
        m_Image_Line.color = new Color(200f / 255f, 226f / 255f, 190f / 255f, 1);
        iTween.FadeFrom(m_Line, 0f, 0.5f);
    }

    /// <summary>
    /// Item i slides to slot i, so the old previous tile reaches slot 0 and is destroyed. A new
    /// tile for m_level + 1 starts at slot 4 and slides to slot 3, but only while m_level is at
    /// most the max level and below SurvivalLevel.
    /// </summary>
    public void TurnNextLevel() {
        m_level = M_GameData.GetInstance().GetThisLevel();
        for (int i = 2; i >= 0; i--) {
            if (m_Items[i] != null) {
                m_Items[i].MoveLeft(i);
            }
        }
        m_Items[0] = m_Items[1];
        m_Items[1] = m_Items[2];
        m_Items[2] = null;

        if (m_level <= M_GameData.GetInstance().GetMaxLevel() && m_level < (M_Functions.SurvivalLevel)) {
            m_levelItem = Instantiate(LevelItem, Vector3.zero, transform.rotation) as GameObject;
            m_levelItem.transform.SetParent(m_transform);
            m_levelItem.transform.localScale = Vector3.one;
            m_Items[2] = m_levelItem.GetComponent<LevelItem>();
            m_Items[2].initLevel(m_level + 1, m_Images, 4);
            m_Items[2].MoveLeft(3);
        }
    }

    /// <summary>
    /// Mirror for going back. Item i slides to slot i + 2, so the old next tile reaches slot 4 and
    /// is destroyed. When m_level is above 1, a tile for m_level - 1 enters at slot 0 and slides to
    /// slot 1.
    /// </summary>
    public void TurnExLevel() {
        m_level = M_GameData.GetInstance().GetThisLevel();
        for (int i = 0; i < 3; i++) {
            if (m_Items[i] != null) {
                m_Items[i].MoveRight(i + 2);
            }
        }
        m_Items[2] = m_Items[1];
        m_Items[1] = m_Items[0];
        m_Items[0] = null;

        if (m_level > 1) {
            m_levelItem = Instantiate(LevelItem, Vector3.zero, transform.rotation) as GameObject;
            m_levelItem.transform.SetParent(m_transform);
            m_levelItem.transform.localScale = Vector3.one;
            m_Items[0] = m_levelItem.GetComponent<LevelItem>();
            m_Items[0].initLevel(m_level - 1, m_Images, 0);
            m_Items[0].MoveRight(1);
        }
    }

    void CheckItem(int i) {
        if (m_Items[i] == null) {
            m_levelItem = Instantiate(LevelItem, Vector3.zero, transform.rotation) as GameObject;
            m_levelItem.transform.SetParent(m_transform);
            m_levelItem.transform.localScale = Vector3.one;
            m_Items[i] = m_levelItem.GetComponent<LevelItem>();
        }

    }

    public void MoveOut() {
        for (int i = 0; i < 3; i++) {
            if (m_Items[i] != null) {
                m_Items[i].GetComponent<Animation>().Play(M_Functions.Button_MoveOut);
            }
        }
        iTween.FadeTo(m_Line, 0f, 0.3f);
        StartCoroutine(_MoveOut());
    }

    IEnumerator _MoveOut() {
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every object tagged LevelItem that is not one of the three tiles held in m_Items.
    /// </summary>
    public void CleanUnusedItems() {
        GameObject[] m_LevelItems = GameObject.FindGameObjectsWithTag("LevelItem");
        bool isUsed = false;
        for (int i = 0, length = m_LevelItems.Length; i < length; i++) {
            isUsed = false;
            for (int j = 0; j < 3; j++) {
                if (m_Items[j] != null && m_LevelItems[i] == m_Items[j].gameObject) {
                    isUsed = true;
                    break;
                }
            }
            if (!isUsed) {
                Destroy(m_LevelItems[i]);
            }
        }
    }
}
