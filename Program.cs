// Plays the engine's part: starts the server, quits it when stdin ends (Ctrl+D), then lives on 6 s.
static class Program
{
    static void Main()
    {
        var component = new server();
        component.SendMessage("Start");
        System.Console.In.ReadToEnd();
        component.SendMessage("OnApplicationQuit");
        System.Threading.Thread.Sleep(6000);
    }
}
