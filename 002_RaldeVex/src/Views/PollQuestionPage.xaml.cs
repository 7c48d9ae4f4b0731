using elvotor.Enum;
using elvotor.Helpers;
using RaldeVex;
using RaldeVex.AppConstants;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Services.Navigation;
using RaldeVex.Utility;

namespace elvotor.Views
{
    // The first-run question: how the user uses cannabis. The answer's index in CannabisUses.Values is kept and later posted from the dashboard.
    public partial class PollQuestionPage : ContentPage
    {
        public PollQuestionPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            for (var i = 0; i < CannabisUses.Values.Length; i++)
            {
                var option = i;
                var button = new Button
                {
                    Text = CannabisUses.Values[i],
                    BackgroundColor = Constants.ColorAccent,
                    TextColor = Colors.White,
                };
                button.Clicked += (sender, e) => OptionSelected(option);
                OptionsLayout.Children.Add(button);
            }
        }

        void OptionSelected(int option)
        {
            StorageHelper.SaveLocalVariable(Constants.PollQuestionOptionSelected, option);

            // On as App goes on the next start.
            if (ServiceCollectionUtility.Resolve<FirebaseAuthenticatorService>().IsSignedIn())
                NavigationService.ReplaceCurrentMainPage(new AppShell());
            else
                NavigationService.ReplaceCurrentMainPage(new NavigationPage(new SignInPage()));
        }
    }
}
