// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (no Android here): calls are logged and return default values.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string m_ClassName;
		// Test hook: every call made, as "Class.method(args)".
		public static readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			Console.WriteLine("[AndroidJava] new " + className + "(" + Join(args) + ")");
		}

		public void Call(string methodName, params object[] args) { Log("Call", methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Log("Call", methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { Log("CallStatic", methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Log("CallStatic", methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { Log("GetStatic", fieldName, null); return default(T); }

		void Log(string kind, string name, object[] args)
		{
			Calls.Add(m_ClassName + "." + name + "(" + Join(args) + ")");
			Console.WriteLine("[AndroidJava] " + kind + " " + m_ClassName + "." + name + "(" + Join(args) + ")");
		}

		static string Join(object[] args) { return args == null ? "" : string.Join(", ", args); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
