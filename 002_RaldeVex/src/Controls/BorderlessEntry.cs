using Microsoft.Maui.Handlers;

namespace elvotor.Controls
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
            RemoveiOSBorder();
        }

        private void RemoveiOSBorder()
        {
            EntryHandler.Mapper.AppendToMapping("iOSBorder", (handler, view) =>
            {
#if IOS || MACCATALYST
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
