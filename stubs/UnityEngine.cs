// A plain stand-in for the Unity engine: only the members that src/server.cs and the start call.
using System;
using System.Collections;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity steps coroutines on the main thread once per frame; this stub runs each on its
            // own background thread.
            new Thread(() =>
            {
                while (routine.MoveNext())
                {
                    var wait = routine.Current as WaitForSeconds;
                    if (wait != null)
                        Thread.Sleep(TimeSpan.FromSeconds(wait.seconds));
                }
            }) { IsBackground = true }.Start();
        }

        public void SendMessage(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(this, null);
        }
    }
}
