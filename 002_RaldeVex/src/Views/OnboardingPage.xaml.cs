/*
 * Builds a horizontal onboarding carousel of image-and-text slides and steps through them with a
 * button before handing the app over to the poll question page. The constructor sizes the carousel
 * from the main display, fills the slide collection (one slide or four, depending on its flag) and
 * binds the page to itself. The click handler moves one slide forward per press and, from the last
 * slide, replaces the application's main page.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using elvotor.Model;
using RaldeVex.AppConstants;
using RaldeVex.Resources;

namespace elvotor.Views
{
    public partial class OnboardingPage : ContentPage, INotifyPropertyChanged
    {
        private bool _firstScreen;
        private int _position;

        private bool SignInChecked { get; set; }

        private ObservableCollection<CarouselModel> imageCollection = new ObservableCollection<CarouselModel>();

        /// <summary>
        /// Raises a change notification only when the value actually changes. The first button
        /// press clears it.
        /// </summary>
        public bool FirstScreen
        {
            get => _firstScreen;
            set
            {
                if (_firstScreen != value)
                {
                    _firstScreen = value;
                    OnPropertyChanged(nameof(FirstScreen));
                }
            }
        }

        public ObservableCollection<CarouselModel> ImageCollection
        {
            get => imageCollection;
            set => imageCollection = value;
        }

        /// <summary>
        /// Unlike FirstScreen, this raises a change notification on every set, even when the value
        /// is the same.
        /// </summary>
        public int Position
        {
            get => _position;
            set
            {
                _position = value;
                OnPropertyChanged(nameof(Position));
            }
        }

        public OnboardingPage(bool onlyShowChat)
        {
            InitializeComponent();
            FirstScreen = true;
            NavigationPage.SetHasNavigationBar(this, false);
            // Converts pixels to device-independent units and then takes two thirds. For example,
            // a 1080-pixel-wide display at density 3 gives 1080 / 3 / 1.5 = 240.
            carousel.ItemWidth = (int)(DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density / 1.5);
            carousel.WidthRequest = (int)(DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density / 1.5);
            carousel.ItemHeight = (int)(DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density / 1.5);
            carousel.HeightRequest = (int)(DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density / 1.5);
            // Divides the raw pixel width, not the density-scaled width. For example, 1080 / 3 =
            // 360.
            int spasing = (int)(DeviceDisplay.MainDisplayInfo.Width / 3);
            carousel.SelectedItemOffset = spasing;
            carousel.Offset = spasing;
            // With the flag set, only the chat slide is shown. The last-slide check below then
            // triggers on the first press.
            if (onlyShowChat)
            {
                ImageCollection.Add(new CarouselModel("chat3_icon.png", AppResources.OnboardingFirstText));
            }
            else
            {
                ImageCollection.Add(new CarouselModel("chat3_icon.png", AppResources.OnboardingFirstText));
                ImageCollection.Add(new CarouselModel("search_icon.gif", AppResources.OnboardingFourthText));
                ImageCollection.Add(new CarouselModel("save_icon.gif", AppResources.OnboardingThirdText));
                ImageCollection.Add(new CarouselModel("medical_icon.gif", AppResources.OnboardingSecondText));
            }
            // Setting the context to the page itself lets the XAML bind directly to
            // ImageCollection, Position and FirstScreen.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            if (FirstScreen)
            {
                FirstScreen = false;
            }
            // With four slides, indices 0 through 2 advance and index 3 navigates. With one slide,
            // 0 is greater than -1, so the first press navigates.
            if (carousel.SelectedIndex < imageCollection.Count - 2)
            {
                carousel.SelectedIndex = carousel.SelectedIndex + 1;
            }
            else if (carousel.SelectedIndex == imageCollection.Count - 2)
            {
                carousel.SelectedIndex = carousel.SelectedIndex + 1;
            }
            else
            {
                // Replacing MainPage drops this page rather than pushing onto its stack.
                Application.Current.MainPage = new NavigationPage(new PollQuestionPage());
            }
        }
    }
}
