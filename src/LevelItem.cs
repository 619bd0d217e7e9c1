/*
 * Drives one tile of the level strip. initLevel colours the tile locked or unlocked, shows a boss
 * icon or the level number, enlarges the current level, and then either places the tile in one of
 * five slots or plays its entry animation. MoveLeft and MoveRight slide the tile one slot at 300
 * units per second and grow it as it nears the centre slot. A tile destroys itself when it lands
 * on an edge slot: 0 when moving left, 4 when moving right.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour {

    Transform m_Item;
    GameObject LevelText;
    GameObject BossTag;
    GameObject NewProperty;
    Image Image_Table;
    Image Image_Boss;
    Text Text_Level;

    RectTransform m_rectTransform;

    /// <summary>
    /// Five slots 140 units apart. Slot 2, at x = -10, is the centre where the current level sits;
    /// slots 0 and 4 hold tiles that are entering or leaving.
    /// </summary>
    Vector3[] m_Poses = new Vector3[5] {
        new Vector3(-290, -35, 0),
        new Vector3(-150, -35, 0),
        new Vector3(-10, -35, 0),
        new Vector3(130, -35, 0),
        new Vector3(270, -35, 0)
    };

    /// <summary>
    /// Base tile size; the centre tile uses 1.4 times this, 123.2 by 134.4.
    /// </summary>
    Vector2 m_RectScal = new Vector2(88, 96);

    float CenterDis;
    Sprite[] m_Images = new Sprite[2];

    float MoveSpeed = 300;

    /// <summary>
    /// Active colours are used for levels up to the saved max level, and the Negative ones for
    /// locked levels above it.
    /// </summary>
    Color Color_Table_Active = new Color(219f / 255f, 240f / 255f, 101f / 255f);
    Color Color_Table_Negative = new Color(177f / 255f, 182f / 255f, 165f / 255f);
    Color Color_Boss_Active = new Color(205f / 255f, 183f / 255f, 0);
    Color Color_Boss_Negative = new Color(119f / 255f, 123f / 255f, 108f / 255f);
    Color Color_Text_Active = new Color(165f / 255f, 180f / 255f, 1f / 255f);
    Color Color_Text_Negative = new Color(120f / 255f, 124f / 255f, 109f / 255f);

    void Awake() {
        m_Item = transform;
        LevelText = m_Item.FindChild("Text_Level").gameObject;
        BossTag = m_Item.FindChild("Image_Boss").gameObject;
        Image_Boss = BossTag.GetComponent<Image>();
        NewProperty = m_Item.FindChild("Image_New").gameObject;
        Image_Table = m_Item.GetComponent<Image>();
        Text_Level = LevelText.GetComponent<Text>();
        m_Images[0] = null;
        m_Images[1] = null;

        m_rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// pos is a slot index from 0 to 4; the default of 100 means no slot, and the tile plays its
    /// move-in animation instead. Levels below 1 or at SurvivalLevel and above get no tile and are
    /// destroyed.
    /// </summary>
    public void initLevel(int m_level, Sprite[] m_images, int pos = 100) {
        this.m_Images = m_images;
        if (m_level < 1 || m_level >= M_Functions.SurvivalLevel) {
            Destroy(gameObject);
            return;
        }

        NewProperty.SetActive(false);
        if (m_level > M_GameData.GetInstance().GetMaxLevel()) {
            Image_Boss.color = Color_Boss_Negative;
            Image_Table.color = Color_Table_Negative;
            Text_Level.color = Color_Text_Negative;

            // Locked levels that unlock a new property get a marker. Each value is one above a
            // level that TryShowNewProperty in Game_Success maps to a property.
            if (m_level == 4 || m_level == 7 || m_level == 10 || m_level == 13
                || m_level == 15 || m_level == 18 || m_level == 30 || m_level == 20
                || m_level == 40 || m_level == 60 || m_level == 70 || m_level == 80 || m_level == 90) {
                NewProperty.SetActive(true);
            }
        }
        else {
            Image_Boss.color = Color_Boss_Active;
            Image_Table.color = Color_Table_Active;
            Text_Level.color = Color_Text_Active;
        }

        // Boss levels are 18 and every third level after it (18, 21, 24, ...), plus the last level
        // before SurvivalLevel. For example, 20 gives (20-18)%3 = 2, so it shows its number.
        if ((m_level >= 18 && (m_level - 18) % 3 == 0) || m_level == (M_Functions.SurvivalLevel - 1)) {
            Image_Boss.sprite = m_images[0];
            Image_Boss.SetNativeSize();
            LevelText.SetActive(false);
            BossTag.SetActive(true);
        }
        else {
            LevelText.SetActive(true);
            BossTag.SetActive(false);
            Text_Level.text = m_level.ToString();
        }

        if (m_level == M_GameData.GetInstance().GetThisLevel()) {
            m_rectTransform.sizeDelta = m_RectScal * 1.4f;
            LevelText.transform.localScale = Vector3.one * 1.4f;
        }
        else {
            m_rectTransform.sizeDelta = m_RectScal;
            LevelText.transform.localScale = Vector3.one;
        }

        if (pos != 100) {
            ResetPos(pos);
        }
        else {
            GetComponent<Animation>().Play(M_Functions.Button_MoveIn + 1);
        }
    }

    public void ResetPos(int index) {
        m_Item.transform.localPosition = m_Poses[index];
    }

    public void MoveRight(int index) {
        StartCoroutine(_MoveRight(index));
    }

    /// <summary>
    /// Steps right each frame until it reaches the target slot's x, then snaps exactly onto it
    /// because the last step usually overshoots. Within 140 units of the centre, scale = 1.4 - 0.4
    /// * distance / 140: 1.4 at the centre, 1.2 at x = 60 (distance 70) and 1.0 at 140 away.
    /// Landing on slot 4 means the tile has left the strip.
    /// </summary>
    IEnumerator _MoveRight(int index) {
        while (m_Item.localPosition.x < m_Poses[index].x) {
            m_Item.localPosition += Vector3.right * MoveSpeed * Time.deltaTime;
            CenterDis = Mathf.Abs(m_Item.localPosition.x + 10);
            if (CenterDis < 140) {
                m_rectTransform.sizeDelta = m_RectScal * (1.4f - 0.4f * CenterDis / 140f);
                LevelText.transform.localScale = Vector3.one * (1.4f - 0.4f * CenterDis / 140f);
            }

            yield return 0;
        }

        m_Item.localPosition = m_Poses[index];
        if (index == 2) {
            m_rectTransform.sizeDelta = m_RectScal * 1.4f;
            LevelText.transform.localScale = Vector3.one * 1.4f;
        }
        else {
            m_rectTransform.sizeDelta = m_RectScal;
            LevelText.transform.localScale = Vector3.one;
        }

        if (index == 4) {
            Destroy(gameObject);
        }
    }

    public void MoveLeft(int index) {
        StartCoroutine(_MoveLeft(index));
    }

    /// <summary>
    /// Mirror of _MoveRight moving left, with the same centre scaling; a tile landing on slot 0 is
    /// destroyed.
    /// </summary>
    IEnumerator _MoveLeft(int index) {
        while (m_Item.localPosition.x > m_Poses[index].x) {
            m_Item.localPosition -= Vector3.right * MoveSpeed * Time.deltaTime;
            CenterDis = Mathf.Abs(m_Item.localPosition.x + 10);
            if (CenterDis < 140) {
                m_rectTransform.sizeDelta = m_RectScal * (1.4f - 0.4f * CenterDis / 140f);
                LevelText.transform.localScale = Vector3.one * (1.4f - 0.4f * CenterDis / 140f);
            }
            yield return 0;
        }

        m_Item.localPosition = m_Poses[index];
        if (index == 2) {
            m_rectTransform.sizeDelta = m_RectScal * 1.4f;
            LevelText.transform.localScale = Vector3.one * 1.4f;
        }
        else {
            m_rectTransform.sizeDelta = m_RectScal;
            LevelText.transform.localScale = Vector3.one;
        }

        if (index == 0) {
            Destroy(gameObject);
        }
    }
}
