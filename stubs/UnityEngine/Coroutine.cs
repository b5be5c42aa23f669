// Stands in for UnityEngine.Coroutine: a running coroutine that EngineLoop steps and others can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            FixedUpdate,
            EndOfFrame,
            Coroutine,
            Operation
        }

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        internal object waitFor;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Ready(Wait phase)
        {
            if (done)
            {
                return false;
            }
            switch (wait)
            {
                case Wait.NextFrame:
                    return phase == Wait.NextFrame && yieldFrame < Time.frameCount;
                case Wait.Seconds:
                    return phase == Wait.NextFrame && yieldFrame < Time.frameCount && Time.time >= resumeTime;
                case Wait.Operation:
                    return phase == Wait.NextFrame && ((AsyncOperation)waitFor).isDone;
                case Wait.Coroutine:
                    return phase == Wait.NextFrame && ((Coroutine)waitFor).done;
                default:
                    return phase == wait;
            }
        }

        // Runs the coroutine up to its next yield; nested enumerators run inside it.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    EngineLoop.FinishCoroutine(this);
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        EngineLoop.FinishCoroutine(this);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                yieldFrame = Time.frameCount;
                waitFor = current;
                if (current is Coroutine)
                {
                    wait = Wait.Coroutine;
                    if (((Coroutine)current).done)
                    {
                        continue;
                    }
                    return;
                }
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                {
                    wait = Wait.Seconds;
                    resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                }
                else if (current is WaitForFixedUpdate)
                {
                    wait = Wait.FixedUpdate;
                }
                else if (current is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                }
                else if (current is AsyncOperation)
                {
                    wait = Wait.Operation;
                }
                else
                {
                    wait = Wait.NextFrame;
                }
                return;
            }
        }
    }
}
