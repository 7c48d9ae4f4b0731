// Stands in for Syncfusion.Maui.Core.Internals' touch listener: views hand pointer actions to their listeners.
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

        bool IsTouchHandled => false;
    }

    public static class TouchListenerExtension
    {
        static readonly ConditionalWeakTable<BindableObject, List<ITouchListener>> listeners = new();

        public static void AddTouchListener(this BindableObject target, ITouchListener listener) =>
            listeners.GetOrCreateValue(target).Add(listener);

        public static void RemoveTouchListener(this BindableObject target, ITouchListener listener)
        {
            if (listeners.TryGetValue(target, out var list))
                list.Remove(listener);
        }

        /// <summary>Hands a pointer action on <paramref name="target"/> to its listeners (the device's touch handler does this).</summary>
        public static void RaiseTouch(this BindableObject target, PointerEventArgs e)
        {
            if (listeners.TryGetValue(target, out var list))
                foreach (var listener in list.ToList())
                    listener.OnTouch(e);
        }
    }
}
