// Stand-in for Unity's engine: MonoBehaviour and its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            if (method == null || method.GetParameters().Length != 0 || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine c = StartCoroutine((IEnumerator)method.Invoke(this, null));
            if (c != null)
            {
                c.m_methodName = methodName;
            }
            return c;
        }

        // Stops every routine of this behaviour that StartCoroutine(methodName) started.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.m_coroutines)
            {
                if (c.m_owner == this && c.m_methodName == methodName)
                {
                    c.m_done = true;
                }
            }
        }

        // Runs the routine up to its first yield now, then once a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.m_coroutines.Add(c);
            c.Advance();
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly int m_startFrame;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        internal bool m_done;
        internal string m_methodName;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_startFrame = Engine.m_frame;
            m_stack.Push(routine);
        }

        // Resumes until the next yield; a yielded WWW, AsyncOperation or Coroutine is waited for,
        // a yielded IEnumerator runs nested.
        internal void Advance()
        {
            if (m_done || m_wait is WWW www && !www.isDone || m_wait is AsyncOperation op && !op.isDone || m_wait is Coroutine c && !c.m_done)
            {
                return;
            }
            m_wait = null;
            while (m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!more)
                {
                    m_stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                }
                else
                {
                    // Any other yielded value, null or a timed wait such as WaitForSeconds, holds
                    // only until the next Advance. Unity instead keeps a timed wait for its full
                    // length.
                    m_wait = top.Current;
                    return;
                }
            }
            m_done = true;
        }
    }
}
