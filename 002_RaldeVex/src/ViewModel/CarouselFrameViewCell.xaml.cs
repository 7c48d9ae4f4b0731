/*
 * List cell whose frame width is set at construction to a fixed fraction of the screen width.
 */
using RaldeVex.AppConstants;

namespace elvotor.ViewModel;

public partial class CarouselFrameViewCell : ViewCell
{
	public CarouselFrameViewCell()
	{
		InitializeComponent();
		SetFrameSize();	
	}

	private void SetFrameSize()
	{
		// Pixels divided by density give device-independent units, e.g. 1080 px at density 3 gives
		// 360, and 360 / 3.25 ≈ 110.8.
		frame.WidthRequest = ((DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density) / 3.25);
	}
}
