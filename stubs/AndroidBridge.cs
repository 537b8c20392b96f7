// A plain stand-in for Unity's Android Java bridge; there is no Java VM here. An object records and logs the calls
// made on it and answers with the default value; a class's static fields hold what SetStatic put there.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class AndroidJavaObject {
		internal static readonly Dictionary<(string, string), object> statics = new Dictionary<(string, string), object> ();
		readonly string className;

		// Not Unity's: the calls made on this object, in order.
		public readonly List<(string method, object[] args)> calls = new List<(string, object[])> ();

		public AndroidJavaObject (string className, params object[] args)
		{
			this.className = className;
		}

		public void Call (string methodName, params object[] args)
		{
			calls.Add ((methodName, args));
			Debug.Log (className + "." + methodName + "(" + string.Join (", ", args) + ")");
		}

		public T Call<T> (string methodName, params object[] args)
		{
			Call (methodName, args);
			return default;
		}

		public T GetStatic<T> (string fieldName)
		{
			if (!statics.TryGetValue ((className, fieldName), out object value)) {
				throw new AndroidJavaException ("no static field " + fieldName + " in " + className);
			}
			return (T) value;
		}

		public void SetStatic<T> (string fieldName, T value) => statics [(className, fieldName)] = value;

		public override string ToString () => className;
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className)
		{
		}
	}

	public class AndroidJavaException : Exception {
		public AndroidJavaException (string message) : base (message)
		{
		}
	}
}
