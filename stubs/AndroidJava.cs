// Stand-in for Unity's Android Java bridge: an object records the calls made on it; a
// java.io.File answers exists from the disk; startActivity logs the intent it is given.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;
		readonly object[] args;
		readonly List<string> calls = new List<string> ();

		public AndroidJavaObject (string className, params object[] args)
		{
			this.className = className;
			this.args = args;
		}

		public T Call<T> (string method, params object[] args)
		{
			Call (method, args);
			if (className == "java.io.File" && method == "exists") {
				return (T) (object) File.Exists ((string) this.args [0]);
			}
			// Any call other than exists on a java.io.File returns this object itself, whereas the
			// real bridge returns the Java method's result.
			return (T) (object) this;
		}

		public void Call (string method, params object[] args)
		{
			calls.Add (method + " " + string.Join (" ", args));
			if (method == "startActivity") {
				Debug.Log ("startActivity " + args [0]);
			}
		}

		public T GetStatic<T> (string field)
		{
			return typeof (T) == typeof (string) ? (T) (object) (className + "." + field) : (T) (object) new AndroidJavaObject (className + "." + field);
		}

		public T CallStatic<T> (string method, params object[] args)
		{
			return (T) (object) new AndroidJavaObject (className + "." + method, args);
		}

		public override string ToString ()
		{
			return className + "(" + string.Join (", ", args.Concat (calls)) + ")";
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className)
		{
		}
	}
}
