using Microsoft.Maui.Handlers;

namespace elvotor.Controls
{
    public class BorderlessEntry : Entry
    {
        static BorderlessEntry()
        {
            RemoveiOSBorder();
        }

        private static void RemoveiOSBorder()
        {
            EntryHandler.Mapper.AppendToMapping("iOSBorder", (handler, view) =>
            {
#if IOS || MACCATALYST
                                    if (view is not BorderlessEntry)
                                        return;

                                    // Remove iOS Border
                                    handler.PlatformView.BackgroundColor = UIKit.UIColor.Clear;
                                    handler.PlatformView.Layer.BorderWidth = 0;

                                    // Remove all paddings
                                    view.Margin = new Thickness(0, 0, 0, 0);
#endif
            });
        }
    }
}
