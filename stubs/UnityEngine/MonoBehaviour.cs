// Stand-in for Unity's MonoBehaviour, its messages and coroutines (Coroutine, WaitForSeconds,
// WaitForFixedUpdate, AsyncOperation). The player's frame loop calls Step on each routine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        internal override void Wake()
        {
            if (awoken)
                return;
            awoken = true;
            Send("Awake");
        }

        // Calls a message such as Start or Update if the script has it; an exception is logged
        // and the frame goes on, as in Unity.
        internal void Send(string message)
        {
            MethodInfo method = Method(message);
            if (method == null)
                return;
            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // The script's method of that name that takes no arguments, whatever its access.
        MethodInfo Method(string name) =>
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) => Begin((IEnumerator)Method(methodName).Invoke(this, null), methodName);

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in routines)
                if (c.methodName == methodName)
                    c.done = true;
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            var c = new Coroutine { methodName = methodName };
            c.stack.Push(routine);
            routines.Add(c);
            c.Step();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal bool done;
        object waiting;
        float resumeAt;
        int steppedFrame = -1;

        // A routine goes on once a frame after the one it last ran in, when what it waits for is over.
        internal bool Ready => !done && steppedFrame != Time.frameCount && waiting switch
        {
            WaitForSeconds _ => Time.time >= resumeAt,
            AsyncOperation op => op.isDone,
            Coroutine inner => inner.done,
            _ => true,
        };

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            while (stack.Count > 0)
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
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waiting = top.Current;
                if (waiting is WaitForSeconds wait)
                    resumeAt = Time.time + wait.seconds;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
