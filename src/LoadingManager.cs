/*
 * Shows a looping loading screen that fades in and leaves through ForceMoveOut, either called from
 * outside or after an 8 s timeout. In the MainGame scene, the timeout immediately shows a time-out
 * through GameMaster and reports a failed revive 0.3 s later, just before the screen is destroyed.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {
	GameObject Loading;
	GameObject Image;
	GameObject BackGround;
	bool isOut;
	void Start () {
		BackGround = transform.FindChild("BackGround").gameObject;
		Loading = BackGround.transform.FindChild("Loading").gameObject;
		Loading.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		Image = BackGround.transform.FindChild("Image").gameObject;
		Image.GetComponent<Animation>().wrapMode = WrapMode.Loop;

		iTween.FadeFrom(BackGround,0,0.4f);
		LoadingCD();
	}

	public void ForceMoveOut(bool isReviveFail = false,bool isFail = false){
		// isOut makes the exit run once, so the timeout does nothing if an earlier call already
		// closed the screen.
		if(!isOut){
			Debug.Log("<<<<<<< 退出loading页面"+isReviveFail);
			isOut = true;
			iTween.FadeTo(BackGround,0,0.3f);
			StartCoroutine(waitOut(isReviveFail,isFail));
		}
	}

	IEnumerator waitOut(bool isReviveFail = false,bool isFail = false){
		// Runs before the wait, so the time-out is shown while the screen is still fading.
		if(isFail && M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame){
			GameMaster.instance.ShowTimeOut();
		}
		yield return new WaitForSeconds(0.3f);
		if(isReviveFail && M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame){
			GameMaster.instance.reviveFail();
		}
		iTween.Stop(BackGround,true);
		Destroy(gameObject);
	}

	void LoadingCD(){
		StartCoroutine(_waitLoading());
	}

	IEnumerator _waitLoading(){
		yield return new WaitForSeconds(8.0f);
		// Outside MainGame, the timeout only closes the screen and triggers no GameMaster calls.
		bool isRevivelFail = false;
		if(M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame){
			isRevivelFail = true;
		}
		ForceMoveOut(isRevivelFail,true);
	}
}
