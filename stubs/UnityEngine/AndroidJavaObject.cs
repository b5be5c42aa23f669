// Stands in for UnityEngine.AndroidJavaObject: a Java object. There is no Java side: the SDKs behind these
// calls (the pay SDKs are billing services) answer nothing, so every call returns an empty value and no
// callback ever comes, and a purchase stays unpaid. Only a test's own answer (below) may say otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Stand-in only: each call the code made, as "class.member(arg, arg)".
        public static readonly List<string> calls = new List<string>();

        // Stand-in only: a test's answer to the calls. It gets the Java class name, the method or field
        // name and the arguments, and returns the result (it may also send the SDK's callback message).
        // Unset, nothing answers.
        public static Func<string, string, object[], object> answer;

        static AndroidJavaObject()
        {
            EngineLoop.ResetHandlers += () =>
            {
                calls.Clear();
                answer = null;
            };
        }

        readonly string javaClass;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = className;
            Ask("<init>", args);
        }

        // An object the Java side handed back (a field's value).
        internal AndroidJavaObject(string className, bool handedBack)
        {
            javaClass = className;
        }

        internal object Ask(string member, object[] args)
        {
            args = args ?? new object[0];
            calls.Add(javaClass + "." + member + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")");
            return answer == null ? null : answer(javaClass, member, args);
        }

        // What an answer gives as T; with none, an empty string for a string and default otherwise.
        internal static T As<T>(object result)
        {
            if (result is T)
            {
                return (T)result;
            }
            return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Ask(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return As<ReturnType>(Ask(methodName, args));
        }

        // A field that holds an object gives one standing for it when no answer names another.
        internal FieldType Field<FieldType>(string fieldName)
        {
            object result = Ask(fieldName, null);
            if (result == null && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                result = new AndroidJavaObject(javaClass + "." + fieldName, true);
            }
            return As<FieldType>(result);
        }

        public void Dispose()
        {
        }
    }
}
