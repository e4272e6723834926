// Stand-in for the Unity engine (host): a running coroutine; yielding it makes the caller wait until it ends.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        /// <summary>The routine and the nested IEnumerators it yielded, innermost on top.</summary>
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        double m_ResumeTime;
        int m_LastStepFrame;
        internal bool m_bDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        /// <summary>Runs the routine to its next wait; returns false once it has ended.</summary>
        internal bool Step()
        {
            m_LastStepFrame = Time.frameCount;
            while (!m_bDone)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_bDone = true;
                    break;
                }
                if (m_bDone) break;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) m_bDone = true;
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = wait;
                if (wait is WaitForSeconds seconds) m_ResumeTime = Time.s_Time + seconds.m_Seconds;
                return true;
            }
            return false;
        }

        /// <summary>Whether the thing it waits for has happened, at this point of the frame.</summary>
        internal bool IsReady(Engine.Phase phase)
        {
            if (m_Wait is WaitForEndOfFrame) return phase == Engine.Phase.EndOfFrame;
            if (m_LastStepFrame >= Time.frameCount) return false;
            if (m_Wait is WaitForFixedUpdate) return phase == Engine.Phase.FixedUpdate;
            if (phase != Engine.Phase.Update) return false;
            if (m_Wait is WaitForSeconds) return Time.s_Time >= m_ResumeTime - 1e-6;
            if (m_Wait is Coroutine other) return other.m_bDone;
            if (m_Wait is WWW www) return www.isDone;
            if (m_Wait is AsyncOperation op) return op.isDone;
            return true;
        }
    }
}
