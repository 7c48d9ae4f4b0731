// Stand-in for CommunityToolkit.Maui's StatusBarBehavior: keeps the colour the page asks for (no status bar here).
namespace CommunityToolkit.Maui.Behaviors
{
    public class StatusBarBehavior : Microsoft.Maui.Controls.Behavior<Microsoft.Maui.Controls.Page>
    {
        public Microsoft.Maui.Graphics.Color StatusBarColor { get; set; }
    }
}
