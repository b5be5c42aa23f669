// Stands in for UnityEngine.AndroidJavaClass: a Java class, for its static members. No Java side (see AndroidJavaObject).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Field<FieldType>(fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Ask(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return As<ReturnType>(Ask(methodName, args));
        }
    }
}
