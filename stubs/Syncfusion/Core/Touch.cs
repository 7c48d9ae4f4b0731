// Stands in for Syncfusion.Maui.Core.Internals' touch listener: views keep their listeners; the console raises no pointer actions.
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.Core.Internals
{
    public enum PointerDeviceType { Touch, Mouse, Stylus }

    public enum PointerActions { Pressed, Moved, Released, Cancelled, Entered, Exited }

    public class PointerEventArgs : EventArgs
    {
        public PointerEventArgs(long pointerId, PointerActions action, PointerDeviceType deviceType, Point touchPoint)
        {
            Id = pointerId;
            Action = action;
            PointerDeviceType = deviceType;
            TouchPoint = touchPoint;
        }

        public long Id { get; }
        public PointerActions Action { get; }
        public PointerDeviceType PointerDeviceType { get; }
        public Point TouchPoint { get; }
    }

    public interface ITouchListener
    {
        void OnTouch(PointerEventArgs e);
    }

    public static class TouchListenerExtension
    {
        static readonly ConditionalWeakTable<BindableObject, List<ITouchListener>> listeners = new();

        /// <summary>
        /// This stub only stores listeners and never calls OnTouch, unlike Syncfusion, which
        /// forwards pointer input to them.
        /// </summary>
        public static void AddTouchListener(this BindableObject target, ITouchListener listener) =>
            listeners.GetOrCreateValue(target).Add(listener);
    }
}
