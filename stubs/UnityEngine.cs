// A plain stand-in for the Unity engine, a host program that is not rebuilt here: only the members
// that src/server.cs and the start call.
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
        // Steps the routine on a background thread, sleeping as each WaitForSeconds asks.
        public void StartCoroutine(IEnumerator routine)
        {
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

        // Calls a message method such as Start by name, as the engine does, private or not.
        public void SendMessage(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(this, null);
        }
    }
}
