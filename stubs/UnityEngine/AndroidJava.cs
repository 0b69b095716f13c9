// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (no Android here): calls are logged and return default values.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_ClassName;
		// Test hook: every call made, as "Class.method(args)".
		public static readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			// No Java object is created, unlike Unity, and construction is written to the console
			// but not added to Calls; Dispose likewise frees nothing.
			Console.WriteLine("[AndroidJava] new " + className + "(" + Join(args) + ")");
		}

		public void CallStatic(string methodName, params object[] args) { Log("CallStatic", methodName, args); }

		public void Dispose() { }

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
