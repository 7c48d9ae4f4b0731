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
        }
    }

    public class CachedImage : Microsoft.Maui.Controls.Image
    {
        public Microsoft.Maui.Controls.ImageSource LoadingPlaceholder { get; set; }
        public List<FFImageLoading.Work.ITransformation> Transformations { get; set; } = new();

        /// <summary>
        /// Never raised in this stub.
        /// </summary>
        public event EventHandler<CachedImageEvents.ErrorEventArgs> Error;
    }
}
