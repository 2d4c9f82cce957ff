// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject): there is
// no Java side. Calls do nothing; a call for an object gets a blank object, so chained calls run;
// any other value is its type's default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Blank<T>(); }
		public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(); }
		public T GetStatic<T>(string fieldName) { return Blank<T>(); }
		public void Dispose() { }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(string.Empty) : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
