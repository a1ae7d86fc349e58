// Plays the engine's part: creates the server component, starts it, and quits it when standard
// input ends (Ctrl+D).
using System;

static class Program
{
    static void Main()
    {
        var component = new server();
        component.SendMessage("Start");
        Console.In.ReadToEnd();
        component.SendMessage("OnApplicationQuit");
    }
}
