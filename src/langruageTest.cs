/*
 * Shows the system language name and whether it is Simplified Chinese in the attached Text, as in
 * "English / False".
 */
using UnityEngine;
using UnityEngine.UI;

public class langruageTest : MonoBehaviour
{
    private void Start()
    {
        bool isChs = false;
        if (Application.systemLanguage.ToString() == SystemLanguage.ChineseSimplified.ToString())
        {
            isChs = true;
        }
        GetComponent<Text>().text = Application.systemLanguage.ToString() + " / " + isChs;
    }
}
