/*
 * Shows the detail page for one strain record and lets the user bookmark, annotate, share and rate
 * it. The constructor resolves the Firebase database service, builds the view model that becomes
 * the page's BindingContext, then sizes the image and adds a description cell. Each time the page
 * appears, the view model's bookmark and rating check commands run. The save, bookmark and note
 * methods fetch the user's saved strains and match on Shortname to choose between adding and
 * deleting, or between editing the stored copy and editing the unsaved one.
 */
using CommunityToolkit.Mvvm.Messaging;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Utility;
using elvotor.Helpers;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Syncfusion.Maui.Inputs;

namespace elvotor;

public partial class StrainsTemplate : ContentPage
{
    /// <summary>
    /// Used directly by the save, bookmark and note methods; the view model is given its own
    /// resolved instance.
    /// </summary>
    private readonly FirebasDataBaseService _firebaseService;
    /// <summary>
    /// Also the BindingContext; its Strain property is the record every handler below reads.
    /// </summary>
    private readonly RaldeVex.ViewModel.Strains.StraingTemplateViewModel viewModel;

    public event EventHandler? CallbackEvent;

    double CurrentRating { get; set; }

    public StrainsTemplate(StrainsModel strain)
    {
        _firebaseService = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();
        // Must run before the setup calls, because they use the image and TableViewSection
        // elements declared in XAML.
        InitializeComponent();
        BindingContext = viewModel = new RaldeVex.ViewModel.Strains.StraingTemplateViewModel(strain, ServiceCollectionUtility.Resolve<FirebasDataBaseService>());

        SetupImageSize(strain);
        SetupDescription(strain);
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Both checks run on every appearance, so the page reflects changes made elsewhere, such
        // as on the note page.
        viewModel.CheckIsBookmarkedCommand.Execute(null);
        viewModel.CheckRatingCommand.Execute(null);
    }

    private void SetupImageSize(StrainsModel strain)
    {
        // A version 5 record or a missing image gets the placeholder. Otherwise only iOS gets a
        // fixed height: with a main page width of 400, maxWidth is 160 and the height becomes 180.
        if (strain.version != 5 && strain.image is not null)
        {
            double maxWidth = Application.Current.MainPage.Width / 2.5;
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                image.HeightRequest = maxWidth + 20;
            }
        }
        else
        {
            image.Source = "defaultnoimage.png";
        }
    }

    private void SetupDescription(StrainsModel strain)
    {
        var descriptionList = new List<string>();
        // The nine description fields are kept in their numbered order.
        descriptionList.Add(strain.description1);
        descriptionList.Add(strain.description2);
        descriptionList.Add(strain.description3);
        descriptionList.Add(strain.description4);
        descriptionList.Add(strain.description5);
        descriptionList.Add(strain.description6);
        descriptionList.Add(strain.description7);
        descriptionList.Add(strain.description8);
        descriptionList.Add(strain.description9);

        var description = string.Empty;

        foreach (var item in descriptionList)
        {
            // Null or empty parts are skipped, and each kept part ends in two newlines, so "A" and
            // "B" become "A", blank line, "B", blank line.
            if (!string.IsNullOrEmpty(item))
                description += item + Environment.NewLine + Environment.NewLine;
        }

        // When all nine parts are empty, no description cell is added.
        if (!string.IsNullOrEmpty(description))
        {
            var stacklayout = new StackLayout
            {
                BackgroundColor = Colors.White,
                Padding = new Thickness(20, 10, 20, 20)
            };

            var labelheader = new Label
            {
                Text = "Description",
                FontSize = 17,
                BackgroundColor = Colors.White,
                TextColor = Colors.Black
            };
            var descriptionlabel = new Label
            {
                TextColor = Colors.Grey,
                Text = description,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Colors.White,
                FontSize = 15,
            };

            stacklayout.Children.Add(labelheader);
            stacklayout.Children.Add(descriptionlabel);

            // Added after the cells already declared in XAML.
            TableViewSection.Add(new ViewCell { View = stacklayout });
        }
    }


    private async void SaveStrain()
    {
        StrainsModel bindingcontext = viewModel.Strain;

        // The icon flips before the lookup, and each branch below then sets the final icon.
        save.Source = save.Source.ToString().Contains("saveicon.png") ?
            "saveicon_filled.png" : "saveicon.png";

        List<StrainsModel> strainlist = await _firebaseService.GetStrainsAsync();

        try
        {
            // The first saved record with the same Shortname is deleted, so saving an already
            // saved strain removes it.
            if (strainlist.Exists(x => x.Shortname == bindingcontext.Shortname))
            {
                save.Source = "saveicon.png";
                await _firebaseService.DeleteStrainAsync((strainlist.Find(x => x.Shortname == bindingcontext.Shortname)));
            }
            else
            {
                RatingManager.ShowRatingCheck();
                save.Source = "saveicon_filled.png";

                // A newly saved strain always starts with a rating score of 0.
                bindingcontext.ratingscore = 0;

                if (!AppConstants.Constants.InAppPurchased)
                {
                    // The saved list is fetched again for the count. At or above the free limit,
                    // Cancel returns before posting, while Upgrade continues to the post.
                    if ((await _firebaseService.GetStrainsAsync()).Count >= AppConstants.Constants.FreeUsesLimit)
                    {
                        if (!await DisplayAlert("Limit Reached", "If you’d like to save more Strains, please upgrade to save unlimited Strains and Notes.", "Upgrade", "Cancel"))
                        {
                            return;
                        }
                    }
                }

                await _firebaseService.PostSavedStrainAsync(bindingcontext);
            }
        }
        catch
        {
            // Any exception from the delete or post path ends here with a single generic alert.
            await DisplayAlert("Error", "There was an issue saving the strain. Please try again later. If the error continues, delete the app and reinstall", "Ok");
        }

    }

    /// <summary>
    /// Sets the icon from whether the strain is saved, and returns true in both cases.
    /// </summary>
    private async Task<bool> CheckIsBookmarked()
    {
        StrainsModel bindingcontext = viewModel.Strain;
        List<StrainsModel> strainlist = await _firebaseService.GetStrainsAsync();
        if (strainlist.Exists(x => x.Shortname == bindingcontext.Shortname))
        {
            save.Source = "saveicon_filled.png";
        }
        else
        {
            save.Source = "saveicon.png";
        }

        return true;
    }

    private async void SaveNote(object sender, EventArgs e)
    {
        try
        {
            StrainsModel bindingcontext = viewModel.Strain;
            List<StrainsModel> strainlist = await _firebaseService.GetStrainsAsync();

            var notepage = new MyNoteEdit(bindingcontext);

            // A saved strain opens its stored record, so notes edit the saved version. Otherwise
            // the page edits the unsaved strain from the view model.
            if (strainlist.Exists(x => x.Shortname == bindingcontext.Shortname))
            {
                notepage.BindingContext = strainlist.Find(x => x.Shortname == bindingcontext.Shortname);
                await Navigation.PushAsync(notepage);
            }
            else
            {
                notepage.BindingContext = bindingcontext;
                await Navigation.PushAsync(notepage);
            }
        }
        catch
        {
            await DisplayAlert("Notes", "There was an issue loading the notes page. Please try again later.", "Ok");
        }
    }

    private async void Share_Clicked()
    {
        StrainsModel strain = viewModel.Strain;
        string appOpenUrl = PlatformHelper.AppStoreLink;

        // The share text names the strain by Shortname and attaches the platform's store link.
        ShareTextRequest request = new ShareTextRequest
        {
            Uri = appOpenUrl,
            Text = "Check out the strain " + strain.Shortname + " on ElvoTor!",
            Title = strain.Shortname
        };

        await Share.RequestAsync(request);
    }

    private async void PreviewImage()
    {
    }

    private void Handle_Error(object sender, FFImageLoading.Maui.CachedImageEvents.ErrorEventArgs e)
    {
        double maxWidth = Application.Current.MainPage.Width / 2.5;
        // On a failed load, the height shrinks to maxWidth minus 40. With a main page width of
        // 400, that is 160 − 40 = 120.
        image.HeightRequest = maxWidth - 40;
        image.Source = "defaultnoimage.png";
        Device.BeginInvokeOnMainThread(() =>
        {
            image.Aspect = Aspect.AspectFit;
        });
    }

    private async void Handle_RatingChanged(object sender, Syncfusion.Maui.Inputs.ValueChangedEventArgs e)
    {
        // Each rating change waits one second before running the command, so several quick changes
        // each run it once after their own delay.
        await Task.Delay(1000);

        viewModel.RatingChangedCommand.Execute(null);
    }
}
