/*
 * Replaces this Text's content with a Chinese phrase when the game language is simplified or
 * traditional Chinese. For any other language the text set in the scene stays as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class TryAgain : MonoBehaviour {
	void Start () {
		if (Single.GetInstance ().CheckGameLanguage () == GameLanguage.Chinese_S) {
			GetComponent<Text> ().text = "再试一次吧";
		} else if (Single.GetInstance ().CheckGameLanguage () == GameLanguage.Chinese_T) {
			GetComponent<Text> ().text = "再試一次吧";
		}
	}
}
