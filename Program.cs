// Plays the engine's part; Ctrl+D quits.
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
