// Stands in for MAUI Essentials' DeviceDisplay: the stand-in phone's screen (1080 x 2400 pixels at density 2.75).
namespace Microsoft.Maui.Devices
{
    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density) { Width = width; Height = height; Density = density; }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2400, 2.75);
    }
}
