using StandIn.Device;

namespace ChatExample
{
    /// <summary>
    /// The chat example: an app whose page holds one SfChat, shown on the console device.
    /// Commands come one a line on standard input (tap H, type H TEXT, send H, swipe H, hold H, doubletap H, show, quit).
    /// </summary>
    public class App : Application
    {
        public App()
        {
            this.MainPage = new ChatPage(new ChatViewModel());
        }

        public static void Main()
        {
            UiLoop.Main.Attach();
            new ConsoleDevice(new App()).Run(Console.In, Console.Out);
        }
    }
}
