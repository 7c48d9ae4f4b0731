/*
 * Builds a page entirely in code: a bold caption, an image loaded from an embedded assembly
 * resource, and a caption naming that resource, stacked top-centered below 20 units of top
 * padding.
 */
using Microsoft.Maui.Controls;

namespace elvotor.ViewModel
{
  public class EmbeddedImages : ContentPage {
    public EmbeddedImages() {
      // AspectFit scales the image to fit its bounds while keeping its proportions.
      var imgSrc = new Image {Source = ImageSource.FromResource("essentialoilsapp.Images.Homepage.guide.png"), Aspect = Aspect.AspectFit};

      var stackLayout = new StackLayout();
      stackLayout.Children.Add(new Label { Text ="ImageSource.FromResource", 
          FontSize = 14, FontAttributes = FontAttributes.Bold});
      stackLayout.Children.Add(imgSrc);
      stackLayout.Children.Add(new Label { Text ="essentialoilsapp.Images.Homepage.guide.png embedded resource"});

      stackLayout.Padding = new Thickness(0, 20, 0, 0);
      stackLayout.VerticalOptions = LayoutOptions.Start;
      stackLayout.HorizontalOptions = LayoutOptions.Center;

      Content = stackLayout;
    }
  }
}
