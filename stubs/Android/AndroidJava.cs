// Stand-in for the engine's Android bridge: AndroidJavaClass/AndroidJavaObject hand each call to the
// stand-in of the Java class they name (this folder), as the JNI bridge hands it to the app's Java code.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		internal AndroidJavaObject(string className) { this.className = className; }

		public void CallStatic(string method, params object[] args) { Java(method, args); }
		public T GetStatic<T>(string field) { return (T)Java(field, null); }
		public T Call<T>(string method, params object[] args) { return (T)Java(method, args); }
		public void Dispose() { }

		object Java(string member, object[] args)
		{
			switch (className)
			{
				case com.unity3d.player.UnityPlayer.Name: return com.unity3d.player.UnityPlayer.Invoke(member, args);
				case com.quaravel.shibshibwar.UnityPlayerNativeActivity.Name: return com.quaravel.shibshibwar.UnityPlayerNativeActivity.Invoke(member, args);
				case com.mivirix.iab.IAB.Name: return com.mivirix.iab.IAB.Invoke(member, args);
			}
			throw new Exception("AndroidJavaException: java.lang.ClassNotFoundException: " + className);
		}
		internal static Exception NoSuchMember(string cls, string member) { return new Exception("AndroidJavaException: java.lang.NoSuchMethodError: " + cls + "." + member); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace com.unity3d.player
{
	// The engine's Java player class: currentActivity is the app's native activity.
	public static class UnityPlayer
	{
		internal const string Name = "com.unity3d.player.UnityPlayer";
		internal static object Invoke(string member, object[] a)
		{
			if (member == "currentActivity") return new UnityEngine.AndroidJavaObject(com.quaravel.shibshibwar.UnityPlayerNativeActivity.Name);
			throw UnityEngine.AndroidJavaObject.NoSuchMember(Name, member);
		}
	}
}
