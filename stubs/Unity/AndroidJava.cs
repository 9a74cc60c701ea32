// Stand-in for Unity's Android bridge: AndroidJavaObject / AndroidJavaClass hand every call to the
// Java-side stand-in (JavaSide) instead of a Java VM.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_className;

        /// <summary>
        /// Unlike Unity, which runs the Java constructor, this stub makes no Java object and only
        /// keeps the class name.
        /// </summary>
        public AndroidJavaObject(string className)
        {
            m_className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return As<T>(JavaSide.GetStatic(m_className, fieldName));
        }

        public void Call(string methodName, params object[] args)
        {
            JavaSide.Call(m_className, methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaSide.Call(m_className, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return As<T>(JavaSide.Call(m_className, methodName, args));
        }

        // No Java VM: nothing to free.
        public void Dispose()
        {
        }

        public override string ToString()
        {
            return m_className;
        }

        private static T As<T>(object value)
        {
            return value is T t ? t : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
