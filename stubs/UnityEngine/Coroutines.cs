// Stand-in for the Unity engine: coroutines and what they yield (YieldInstruction, WaitForSeconds, WaitForEndOfFrame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine. A yielded IEnumerator runs nested to its end before the outer one resumes; a yielded
    /// Coroutine is waited for; null resumes next frame; WaitForEndOfFrame resumes after OnGUI.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        private readonly Component m_Owner;
        private readonly IEnumerator m_Routine;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Wait;
        private int m_ResumeFrame;
        private double m_ResumeTime;
        internal bool m_Done;

        private Coroutine(Component owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal static Coroutine Start(Component owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            s_Running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void Stop(Component owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in s_Running)
            {
                if (ReferenceEquals(coroutine.m_Owner, owner) && ReferenceEquals(coroutine.m_Routine, routine))
                {
                    coroutine.m_Done = true;
                }
            }
        }

        internal static void StopAll(Component owner)
        {
            foreach (Coroutine coroutine in s_Running)
            {
                if (ReferenceEquals(coroutine.m_Owner, owner))
                {
                    coroutine.m_Done = true;
                }
            }
        }

        internal static void Clear()
        {
            s_Running.Clear();
        }

        /// <summary>Resumes the due coroutines: the end-of-frame ones or the others.</summary>
        internal static void ResumeDue(bool endOfFrame)
        {
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                if (coroutine.m_Done)
                {
                    continue;
                }
                if (Object.IsNull(coroutine.m_Owner) || !coroutine.m_Owner.m_GameObject.activeInHierarchy)
                {
                    coroutine.m_Done = true;
                }
                else if ((coroutine.m_Wait is WaitForEndOfFrame) == endOfFrame && coroutine.IsDue())
                {
                    coroutine.Advance();
                }
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        private bool IsDue()
        {
            Coroutine awaited = m_Wait as Coroutine;
            if (awaited != null)
            {
                return awaited.m_Done;
            }
            return EngineLoop.FrameCount >= m_ResumeFrame && Time.s_Time >= m_ResumeTime;
        }

        private void Advance()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    m_Done = true;
                    Debug.LogException(exception, m_Owner);
                    return;
                }
                if (m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    m_Done = m_Stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is Coroutine && ((Coroutine)current).m_Done)
                {
                    continue;
                }
                m_Wait = current;
                bool thisFrame = current is WaitForEndOfFrame && EngineLoop.s_InFrame && !EngineLoop.s_InEndOfFrame;
                m_ResumeFrame = thisFrame ? EngineLoop.FrameCount : EngineLoop.FrameCount + 1;
                WaitForSeconds wait = current as WaitForSeconds;
                m_ResumeTime = wait != null ? Time.s_Time + wait.m_Seconds : 0.0;
                return;
            }
        }
    }
}
