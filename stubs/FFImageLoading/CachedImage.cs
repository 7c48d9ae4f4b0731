// Stand-in for FFImageLoading.Maui: CachedImage is a plain Image (no download or cache), CircleTransformation a marker.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
        public string Key => "CircleTransformation";
    }
}

namespace FFImageLoading.Maui
{
    public static class CachedImageEvents
    {
        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(Exception exception) => Exception = exception;
            public Exception Exception { get; }
        }
    }

    public class CachedImage : Microsoft.Maui.Controls.Image
    {
        public Microsoft.Maui.Controls.ImageSource LoadingPlaceholder { get; set; }
        public Microsoft.Maui.Controls.ImageSource ErrorPlaceholder { get; set; }
        public List<FFImageLoading.Work.ITransformation> Transformations { get; set; } = new();

        public event EventHandler<CachedImageEvents.ErrorEventArgs> Error;

        protected void OnError(Exception exception) => Error?.Invoke(this, new CachedImageEvents.ErrorEventArgs(exception));
    }
}
