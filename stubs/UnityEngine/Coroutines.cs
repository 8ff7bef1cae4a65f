// Stand-in for the Unity engine: coroutines and yield instructions. Only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // An operation that finishes later; a coroutine yielding it waits until isDone.
    // The engine polls isDone once a frame and marks it completed when it turns true; a derived class may
    // override isDone or call SetDone() itself.
    public class AsyncOperation : YieldInstruction
    {
        bool m_done;
        bool m_completedFired;

        public AsyncOperation()
        {
            Engine.TrackOperation(this);
        }

        public virtual bool isDone
        {
            get { return m_done; }
        }

        protected internal void SetDone()
        {
            m_done = true;
            FireCompleted();
        }

        /// <summary>
        /// No completed event is raised in this stub, unlike Unity's AsyncOperation, whose
        /// completed event fires once when the operation finishes; here completion is only recorded
        /// in a flag.
        /// </summary>
        internal void FireCompleted()
        {
            if (m_completedFired)
            {
                return;
            }
            m_completedFired = true;
        }

        internal bool CompletedFired
        {
            get { return m_completedFired; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            Routine,
            Operation
        }

        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal List<IEnumerator> m_stack = new List<IEnumerator>();
        internal bool m_done;
        internal Wait m_wait;
        internal int m_resumeFrame;
        internal float m_resumeTime;
        internal Coroutine m_waitRoutine;
        internal AsyncOperation m_waitOperation;
        bool m_running;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Add(routine);
        }

        internal void Stop()
        {
            m_done = true;
        }

        // Ready to go on in the given phase of the current frame?
        internal bool Ready(Engine.Phase phase)
        {
            if (m_done || m_running)
            {
                return false;
            }
            switch (m_wait)
            {
                case Wait.NextFrame:
                    return phase == Engine.Phase.Update && Engine.s_frame >= m_resumeFrame;
                case Wait.Seconds:
                    return phase == Engine.Phase.Update && Engine.s_frame >= m_resumeFrame && Time.time >= m_resumeTime;
                case Wait.EndOfFrame:
                    return phase == Engine.Phase.EndOfFrame && Engine.s_eofFrame >= m_resumeFrame;
                case Wait.Routine:
                    return phase == Engine.Phase.Update && m_waitRoutine.m_done;
                case Wait.Operation:
                    return phase == Engine.Phase.Update && m_waitOperation.isDone;
            }
            return false;
        }

        // Runs the routine up to its next yield.
        internal void Step()
        {
            m_running = true;
            try
            {
                StepInner();
            }
            finally
            {
                m_running = false;
            }
        }

        void StepInner()
        {
            while (!m_done)
            {
                IEnumerator top = m_stack[m_stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    return;
                }
                if (m_done)
                {
                    return;
                }
                if (!more)
                {
                    m_stack.RemoveAt(m_stack.Count - 1);
                    if (m_stack.Count == 0)
                    {
                        m_done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    m_stack.Add(nested);
                    continue;
                }
                m_waitRoutine = null;
                m_waitOperation = null;
                if (y is WaitForSeconds wfs)
                {
                    m_wait = Wait.Seconds;
                    m_resumeFrame = Engine.s_frame + 1;
                    m_resumeTime = Time.time + wfs.m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    m_wait = Wait.EndOfFrame;
                    m_resumeFrame = Engine.s_eofFrame + 1;
                }
                else if (y is Coroutine c)
                {
                    if (c.m_done)
                    {
                        continue;
                    }
                    m_wait = Wait.Routine;
                    m_waitRoutine = c;
                }
                else if (y is AsyncOperation op)
                {
                    if (op.isDone)
                    {
                        continue;
                    }
                    m_wait = Wait.Operation;
                    m_waitOperation = op;
                }
                else
                {
                    m_wait = Wait.NextFrame;
                    m_resumeFrame = Engine.s_frame + 1;
                }
                return;
            }
        }
    }
}
