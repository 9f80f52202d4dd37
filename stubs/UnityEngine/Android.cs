// Stand-in for the phone's Java side (AndroidJavaClass / AndroidJavaObject): android.os.Build$VERSION.SDK_INT
// comes from a setting, java.lang.System.exit ends the player, and the activity's SDK objects accept every
// call and answer with their type's default (an object for an object) unless Answers holds one. Calls are
// logged and kept in Calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Every call made on the Java side, as "class.method(args)".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>What the Java side answers instead of the type's default, by "class.member" (e.g. "meepoUnity.enableMeepo").</summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);

        public void CallStatic(string methodName, params object[] args) => CallStatic<object>(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "java.lang.System" && methodName == "exit")
            {
                Debug.Log("AndroidJavaClass >> java.lang.System.exit");
                Player.Quitting = true;
            }
            return Answer<T>(methodName, args);
        }

        public T Get<T>(string fieldName) => Answer<T>(fieldName, new object[0]);

        public T GetStatic<T>(string fieldName)
        {
            if (className == "android.os.Build$VERSION" && fieldName == "SDK_INT")
                return (T)(object)Player.SdkInt;
            return Answer<T>(fieldName, new object[0]);
        }

        T Answer<T>(string member, object[] args)
        {
            var call = $"{className}.{member}({string.Join(", ", args)})";
            Calls.Add(call);
            Debug.Log("AndroidJavaObject >> " + call);
            if (Answers.TryGetValue(className + "." + member, out var answer))
                return (T)answer;
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(member);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
