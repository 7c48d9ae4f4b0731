// Stands in for Syncfusion.Maui.Core's SfContentView and SfAvatarView: plain content views (no drawing).
namespace Syncfusion.Maui.Core
{
    public class SfContentView : ContentView
    {
    }

    public enum ContentType { Default, Initials, AvatarCharacter, Custom, Group }

    /// <summary>An avatar: the image of its <see cref="ImageSource"/>.</summary>
    public class SfAvatarView : SfContentView
    {
        public static readonly BindableProperty ContentTypeProperty = BindableProperty.Create(nameof(ContentType), typeof(ContentType), typeof(SfAvatarView), ContentType.Default);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView), null);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SfAvatarView), default(CornerRadius));
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(SfAvatarView), null);
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SfAvatarView), 1d);

        /// <summary>
        /// This stub shows only the image. ContentType, CornerRadius, Stroke and StrokeThickness
        /// are stored, but nothing here reads them, whereas Syncfusion's avatar can show initials
        /// or built-in characters in a stroked, rounded frame.
        /// </summary>
        public SfAvatarView()
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
            Content = image;
        }

        public ContentType ContentType { get => (ContentType)GetValue(ContentTypeProperty); set => SetValue(ContentTypeProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
    }
}
