/*
 * Stand-ins for the Android bridge (AndroidJavaClass, AndroidJavaObject) and for the empty
 * UnityEngine.SocialPlatforms.GameCenter namespace the scripts import. The Java side itself is
 * Host.AndroidActivity in Android.cs.
 */
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal AndroidJavaObject(object java) { }

		public T Call<T>(string methodName, params object[] args)
		{
			object result = Host.AndroidActivity.Call(methodName, args);
			return result == null ? default(T) : (T)result;
		}

		public void Call(string methodName, params object[] args) { Host.AndroidActivity.Call(methodName, args); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string m_ClassName;

		public AndroidJavaClass(string className) : base(null) { m_ClassName = className; }

		public T GetStatic<T>(string fieldName)
		{
			if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(null);
			throw new System.Exception("java.lang.NoSuchFieldError: " + m_ClassName + "." + fieldName);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform { }
}
