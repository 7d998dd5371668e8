// Stands in for the Unity engine: MonoBehaviour (messages by name), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            MethodInfo m = Engine.FindMessage(GetType(), methodName, args.Length);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        internal override void DoAwake() { Engine.Send(this, "Awake"); }
        internal override void DoEnable() { Engine.Send(this, "OnEnable"); }
        internal override void DoDisable() { Engine.Send(this, "OnDisable"); }
        internal override void DoStart() { Engine.Send(this, "Start"); }
        internal override void DoUpdate() { Engine.Send(this, "Update"); }
        internal override void DoLateUpdate() { Engine.Send(this, "LateUpdate"); }
        internal override void DoDestroy() { Engine.Send(this, "OnDestroy"); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        double until;
        int stepFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.name = name;
            stack.Push(routine);
        }

        // Never twice in one frame; then as the yielded value says.
        internal bool Ready()
        {
            if (Time.frameCount <= stepFrame) return false;
            if (wait is WaitForSeconds) return Time.now >= until;
            if (wait is WWW) return ((WWW)wait).isDone;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            return true;
        }

        internal void Step()
        {
            stepFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(owner, name ?? top.GetType().Name, e); done = true; return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator) { stack.Push((IEnumerator)wait); continue; }
                if (wait is Coroutine && ((Coroutine)wait).done) continue;
                if (wait is WaitForSeconds) until = Time.now + ((WaitForSeconds)wait).seconds;
                return;
            }
        }
    }
}
