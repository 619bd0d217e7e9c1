/*
 * Static extension helpers for Spine animation lengths, random picks, lookups that fall back to a
 * default, per-key throttling and stopwatches, coroutine-based delayed calls, user data keyed by
 * GameObject, UI and color tweaks, and cached enum positions. The throttle, stopwatch, user-data
 * and enum caches are static dictionaries shared by every caller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

using Spine;

public static class  Common_Expand
{
	public static float getDuration(this Spine.AnimationState state, string aniName)
	{
		// Throws ArgumentException, rather than returning 0, when the name isn't in the skeleton
		// data.
		Spine.Animation ani = state.Data.skeletonData.FindAnimation(aniName);
		if (ani == null)
			throw new System.ArgumentException("Animation not found: " + aniName);

		return ani.duration;
	}

	public static T randGet<T>(this T[] list)
	{
		if( list.Length == 0)
			return default(T);

		// Random.Range with ints excludes its upper bound, so the index spans 0 to Length-1.
		int i = UnityEngine.Random.Range(0, list.Length);
		return list[i];
	}

	public static T randGet<T>(this List<T> list)
	{
		if( list.Count == 0)
			return default(T);

		int i = UnityEngine.Random.Range(0, list.Count);
		return list[i];
	}

	public static T getVal<T>(this IDictionary<string, T> dict, string key, T defVal)
	{
		T val;
		if( dict.TryGetValue(key, out val) )
			return val;
		
		return defVal;
	}

    public static T getVal<T>(this object[] list, int index, T defVal)
    {
        // An out-of-range index returns defVal. Null and reference values are cast directly;
        // primitives and strings go through Convert.ChangeType to defVal's runtime type, e.g.
        // {"3"} with defVal 0 yields 3. Any failed conversion, including one with a null defVal,
        // returns defVal.
        if (index < 0 || index > list.Length - 1)
            return defVal;

		object obj = list[index];
		try
		{
			switch (Convert.GetTypeCode(obj))
			{
			case TypeCode.Empty:
			case TypeCode.Object:
				return (T)obj;

			default:
				return (T)Convert.ChangeType(obj, defVal.GetType());
			}
		}
		catch
		{
			return defVal;
		}
    }

    public static bool contains<T>(this T[] list, T val)
    {
        for (int i = 0; i < list.Length; ++i)
        {
            // val must not be null, because Equals is called on it.
            if (val.Equals(list[i]))
                return true;
        }

        return false;
    }

	private static Dictionary<string, float>		_timeLockList = new Dictionary<string, float>(32);
	public static bool	isTimeLock(this string key, float lockTime = 1.0f)
	{
		float	timePrev;
		// Unseen keys start at -3600 so that the first call passes. A pass returns false and
		// records the time; a call inside lockTime returns true without moving the mark. With
		// lockTime 1, calls at 10.0, 10.5 and 11.2 give false, true and false.
		if( _timeLockList.TryGetValue(key, out timePrev) == false)
			timePrev = -3600;

		float	timeCur = Time.realtimeSinceStartup;
		float	delta = timeCur - timePrev;
		
		if( delta < lockTime)
			return true;
		
		// set time ...
		_timeLockList[key] = Time.realtimeSinceStartup;
		return false;
	}

	public static void logConsole(this object obj, Color color = default(Color), bool cls = false)
	{
		UnityEngine.Debug.Log(obj);		
		DebugConsole.log(obj, color, cls);
	}

	public static void delayCall(this MonoBehaviour obj, Action func, float delayTime)
	{
		if( func == null)
			return;
		
		// The coroutine runs on obj, so it stops if that object is deactivated or destroyed before
		// the delay ends.
		obj.StartCoroutine( coDelayCall(func, delayTime) );
	}

	private static IEnumerator coDelayCall(Action func, float delayTime)
	{
		yield return new WaitForSeconds( delayTime );
		func();
	}
	
	public static void delayCall(this MonoBehaviour obj, Action func, int frameNum)
	{
		if( func == null)
			return;
		
		obj.StartCoroutine( coDelayCallFrame(func, frameNum) );
	}
	
	private static IEnumerator coDelayCallFrame(Action func, int frameNum)
	{
		// Waits at least one frame, even for a count of 0 or less.
		if( frameNum < 1)
			frameNum = 1;
		
		for(int i = 0; i < frameNum; ++i)
			yield return null;
		
		func();
	}

	private static Dictionary<GameObject, object> _userDataDict = new Dictionary<GameObject, object>(128);


	public static void gc()
	{
		// Iterates a copy because removing entries while enumerating the dictionary itself throws.
		// Unity's overloaded == makes destroyed GameObjects compare equal to null.
		Dictionary<GameObject, object> copyDict = new Dictionary<GameObject, object>(_userDataDict);

		foreach(KeyValuePair<GameObject, object>	item in copyDict)
		{
			if( item.Key == null)
				_userDataDict.Remove(item.Key);			
		}
	}

	public static T	getUserdata<T>(this GameObject obj, T defVal)
	{
		object val;
		// Uses the same conversion rules as the object[] getVal.
		if( !_userDataDict.TryGetValue(obj, out val) )
			return defVal;

		try
		{
			switch (Convert.GetTypeCode(val))
			{
			case TypeCode.Empty:
			case TypeCode.Object:
				return (T)val;
				
			default:
				return (T)Convert.ChangeType(val, defVal.GetType());
			}
		}
		catch
		{
			return defVal;
		}
	}

	public static object	getUserdata(this GameObject obj, object defVal)
	{
		object val;
		if( !_userDataDict.TryGetValue(obj, out val) )
			return defVal;

		return val;
	}

	public static void	setUserdata(this GameObject obj, object val)
	{
		// Each object stays in the dictionary until gc() removes it after it is destroyed.
		_userDataDict[obj] = val;		
	}

	public static void setAlpha(this Graphic graphic, float a)
	{
		Color	c = graphic.color;
		c.a = a;

		graphic.color = c;
	}

	public static void init<T>(this T[] list, T val)
	{
		for(int i = 0; i < list.Length; ++i)
			list[i] = val;
	}

	public static void destroy(this GameObject obj)
	{
		UnityEngine.Object.Destroy(obj);
	}

	public static void setLabel(this GameObject obj, string key, string val)
	{
		// key is a child path for Transform.Find; a missing child or a child without a Text
		// component is ignored.
		Transform trans = obj.transform.Find(key);
		if(trans == null)
			return;

		Text label = trans.GetComponent<Text>();
		if( label == null)
			return;

		label.text = val;
	}

	public static void parseWithoutA(this Color newColor, ref Color targetColor)
	{
		// do not change when black color ...
		if(newColor.r < 0.005f && newColor.g < 0.005f && newColor.b < 0.005f)
			return;
		
		// Only RGB is copied into targetColor, so its alpha is left as it was.
		targetColor.r = newColor.r;
		targetColor.g = newColor.g;
		targetColor.b = newColor.b;		
	}

	private static Dictionary<Type, Dictionary<int, int>>	_enumInfoBuf = new Dictionary<Type, Dictionary<int, int>>(32);
	/// <summary>
	/// Maps each declared value to its declaration position, built once per enum type. The (int)
	/// unboxing assumes an int-backed enum. When two names share a value the later position wins,
	/// so the count drops below the number of names.
	/// </summary>
	private static Dictionary<int, int>	getEnumInfo(Type eType)
	{
		Dictionary<int, int> infos;
		if( _enumInfoBuf.TryGetValue(eType, out infos) == false)
		{
			// create ...
			Array	array = Enum.GetValues(eType);
			int		count = array.Length;

			infos = new Dictionary<int, int>(count);
			for(int i = 0; i < count; ++i)
			{
				int key = (int)array.GetValue(i);
				infos[key] = i;
			}

			// cache ...
			_enumInfoBuf[eType] = infos;
		}

		return infos;
	}

	public static int enumCount(this Enum e)
	{
		Type eType = e.GetType();

		Dictionary<int, int> infos = getEnumInfo(eType);
		return infos.Count;
	}

	public static int enumIndex(this Enum e)
	{
		Type eType = e.GetType();
		
		Dictionary<int, int> infos = getEnumInfo(eType);
		if( infos.Count < 1)
			return -1;

		// For enum {A = 5, B = 10}, B gives 1. An undeclared value, such as a combination of
		// flags, is not a key, and the indexer throws KeyNotFoundException.
		int key = Convert.ToInt32(e);
		return infos[key];
	}

	private static Dictionary<string, float>	_dTimeList = new Dictionary<string, float>(16);
	public static void	timeStart(this string key)
	{
		_dTimeList[key] = Time.realtimeSinceStartup;
	}

	public static float timeEnd(this string key)
	{
		float	timeBefore;
		// An unknown key reads as 0, so the result is the time since startup; the elapsed seconds
		// are logged before being returned.
		_dTimeList.TryGetValue(key, out timeBefore);

		float	timeCur = Time.realtimeSinceStartup;
		
		float	ret = timeCur - timeBefore;
		ret.logConsole();
		
		return ret;
	}

	public static void setChildrenActive(this GameObject obj, bool b)
	{
		Transform trans = obj.transform;
		// Only direct children are changed, and those already in the requested state are skipped.
		int len = trans.childCount;
		for(int i = 0; i < len; ++i)
		{
			Transform child = trans.GetChild(i);
			
			if(child.gameObject.activeSelf != b)
				child.gameObject.SetActive(b);
		}
	}
}
