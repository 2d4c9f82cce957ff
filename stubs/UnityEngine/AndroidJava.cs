// Stand-in for the Unity engine's Java interop (AndroidJavaObject, AndroidJavaClass): there is no
// Java VM here, so an object keeps only its class name and a call reaches nothing. A call or field
// that gives an object gives an empty one (named after the member), any other result is the
// type's default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public string className { get; private set; }

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(methodName); }
		public T Get<T>(string fieldName) { return Result<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Result<T>(fieldName); }
		public void Dispose() { }

		static T Result<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject(name);
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
