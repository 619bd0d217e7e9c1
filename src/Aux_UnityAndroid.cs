/*
 * Bridges the game to Java methods on the current Android activity for ads and in-app purchases.
 * Every request goes through call, which invokes the named Java method; on other platforms it does
 * nothing or returns the type's default. Requests that finish later store Action callbacks in
 * fields, and the private on... handlers, each taking one string, run and clear them. An
 * interstitial is also shown on screen unlock and after a cancelled purchase, unless the no-ads
 * flag in M_GameData is set.
 */
using UnityEngine;

using System;


public class Aux_UnityAndroid : MonoBehaviour 
{
	public enum eProduct
	{
		coin1,
		coin2,
		coin3,
	};

	public readonly static string	PAGE_MAIN = "main";
	public readonly static string	PAGE_HOME = "home";
	public readonly static string	PAGE_PAUSE = "pause";
	public readonly static string	PAGE_EXIT = "exit";
	public readonly static string	PAGE_SWITCHIN = "switchin";
	public readonly static string	PAGE_APPOUT = "appout";
	public readonly static string	PAGE_SUCCESS = "success";
	public readonly static string	PAGE_FAIL = "fail";

	public readonly static string	product_coin1 = "com.lorrofen.candycruise.coin100";
	public readonly static string	product_coin2 = "com.lorrofen.candycruise.coin550";
	public readonly static string	product_coin3 = "com.lorrofen.candycruise.coin1200";
	public readonly static string	product_coin2650 = "com.lorrofen.candycruise.coin2650";
	public readonly static string	product_coin6800 = "com.lorrofen.candycruise.coin6800";
	public readonly static string	product_package1 = "com.lorrofen.candycruise.package1";
	public readonly static string	product_noads = "com.lorrofen.candycruise.noads";
	/// <summary>
	/// Holds only the first three product ids, in the same order as the eProduct members; the other
	/// four ids are reachable only through their own fields.
	/// </summary>
	public readonly static string[]	productList = { product_coin1, product_coin2, product_coin3 };


	private	AndroidJavaObject	_androidObj = null;
	/// <summary>
	/// Fetched once and then cached. On other platforms it stays null, so the lookup is tried again
	/// on every access.
	/// </summary>
	AndroidJavaObject	Android
	{
		get
		{
			if(_androidObj == null)
			{
				AndroidJavaClass	unityClass = null;
				if( Application.platform == RuntimePlatform.Android )
				{
					unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				}

				if(unityClass == null)
				{
					return null;
				}

				_androidObj = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
			}

			return _androidObj;
		}
	}


	private Action	_adInterFuncEnd = null;
	private Action	_adVideoFuncShowOk = null;
    private Action _adVideoFuncEnd = null;
	private Action	_adVideoFuncCancel = null;
	private Action	_iapFuncOk = null;
	private Action	_iapFuncCancel = null;

	private void onMsg(string rawStr)
	{		
		DebugConsole.log( rawStr );
	}

	// call java functions ...
	public T call<T>(string funcName, params object[] args)
	{
		// With no activity, as on any non-Android platform, this returns default(T), so callers
		// see false or 0.
		if( Android == null )
			return default(T);

		return Android.Call<T>(funcName, args);
	}

	public void call(string funcName, params object[] args)
	{
		if( Android == null )
			return;

		Android.Call(funcName, args);
	}

	public void showAdBanner(bool bShow, bool isOnTop = true)
	{
		call("showAdBanner", bShow, isOnTop);
	}

	public float getAdIconKeepRatio()
	{
		return call<float>("getAdIconKeepRatio");
	}

	public bool showAdIcon(bool bShow, int width = 0, int height = 0, int x = -1, int y = -1)
	{
		// Showing passes the size and position to Java; hiding calls hideAdIcon and reports true
		// without any result from Java.
		if( bShow)
			return call<bool>("showAdIcon", width, height, x, y);
		else
		{
			call("hideAdIcon");
			return true;
		}
	}

	// ad more game
	public bool hasAdMore()
	{
		return call<bool>("hasAdMore");
	}

	public void showAdMore()
	{
		call("showAdMore");
	}

	public void showAdSelf()
	{
		call("showAdSelf");
	}
		
	// ad = inter
	public bool showAdInter(string pageTime = "main", Action funcEnd = null)
	{		
		// Only one end callback is kept, so a new request replaces any pending one.
		_adInterFuncEnd = funcEnd;

		return call<bool>("showAdInter", pageTime);
	}

	private void onAdInterClosed(string rawStr)
	{
		// Runs the pending end callback once, then clears it so that a later close doesn't repeat
		// it.
		if( _adInterFuncEnd != null)		
			_adInterFuncEnd();
		
		_adInterFuncEnd = null;
	}

	public void cancelAdInterHome()
	{
		call("cancelAdInterHome");
	}

	// ad = video
	public bool hasAdVideo(bool checkDay = true)
	{
		return call<bool>("hasAdVideo");
	}

	public void showAdVideo(Action funcShown = null, Action funcEnd = null, Action funcCancel = null)
	{
		// All three pending video callbacks are replaced on each request.
		_adVideoFuncShowOk = funcShown;
        _adVideoFuncEnd = funcEnd;
		_adVideoFuncCancel = funcCancel;

		call("showAdVideo");
	}


	private void onAdVideoClick(string rawStr)
	{
	}

	private void onAdVideoClosed(string rawStr)
	{
		// Runs the end callback, clears the shown and cancel callbacks, and then records one more
		// ad view in M_GameData.
		if( _adVideoFuncEnd != null)		
			_adVideoFuncEnd();
		
		_adVideoFuncShowOk = null;
		_adVideoFuncCancel = null;

		M_GameData.GetInstance().AddAdsPlayTime();
	}

	private void onAdVideoLoadSucceeded(string rawStr)
	{
	}

	private void onAdVideoShown(string rawStr)
	{
		if( _adVideoFuncShowOk != null)		
			_adVideoFuncShowOk();
	}

	private void onAdVideoNotFound(string rawStr)
	{
		// Runs the cancel callback and leaves it stored.
		if( _adVideoFuncCancel != null)		
			_adVideoFuncCancel();
	}

	public void showAdNative(int width, int height, int x, int y)
	{
		call("showAdNative", width, height, x, y);
	}

    public void hideAdNative()
    {
        call("hideAdNative");
    }

	private void onScreenUnlock(string rawStr)
	{
        // Shows an interstitial with the default page and no end callback, unless no-ads is set.
        if (!M_GameData.GetInstance().GetIsNoads() )
		{
            showAdInter();
        }
    }

    public void removeAds()
    {
        cancelAdInterHome();
    }

    public void iapBuy(string productId, System.Action funcOk = null, System.Action funcCancel = null)
	{
		// Each purchase request replaces both pending purchase callbacks.
		_iapFuncOk = funcOk;
		_iapFuncCancel = funcCancel;

		call("iapBuy", productId);
	}
	
	private void onIapOk(string rawStr)
	{
		DebugConsole.log("iap ok " + rawStr);
		
		// Either purchase outcome clears both callbacks, so only the first result after a request
		// reaches them.
		if( _iapFuncOk != null)		
			_iapFuncOk();

		_iapFuncOk = null;
		_iapFuncCancel = null;
	}
	
	private void onIapCancel(string rawStr)
	{
		DebugConsole.log("iap cancel " + rawStr);

		if( _iapFuncCancel != null)		
			_iapFuncCancel();

		_iapFuncOk = null;
		_iapFuncCancel = null;

        // A cancelled purchase is followed by an interstitial unless no-ads is set.
        if (!M_GameData.GetInstance().GetIsNoads())
        {
            showAdInter();
        }
    }


	// end of file
}
