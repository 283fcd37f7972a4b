// Stand-in for the Unity engine: MonoBehaviour and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeTime;
        internal long resumeFrame;
        internal bool endOfFrame;
        internal bool finished;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Simulation.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Simulation.FindMessage(GetType(), methodName, 0).Invoke(this, null);
            return Simulation.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Simulation.StopCoroutines(this, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.finished = true;
            }
        }

        public void StopAllCoroutines()
        {
            Simulation.StopCoroutines(this, null);
        }
    }
}
