// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and, through it, the
// Java ad/billing SDK that the game calls. No Java runs here: creating an object succeeds, and a
// static call prints the Java class, the method and its arguments. It answers nothing: no ad is
// shown and billing is never paid.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args) =>
            Console.WriteLine("java: " + className + "." + methodName + "(" +
                string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject =>
            (T)new AndroidJavaObject(className + "." + fieldName);

        public void Dispose()
        {
        }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
