/*
 * Hosts a chat page for the ElvoTor assistant on the Syncfusion MAUI chat control. The constructor
 * builds the view, creates one view model and makes it the binding context, then styles the chat
 * editor's placeholder. The suggestion-selected handler keeps the chat's suggestion list visible
 * after the user picks an item.
 */
using System.Diagnostics;
using System.Web;
using Newtonsoft.Json;
using Syncfusion.Maui.Chat;
using elvotor.Model;
using RaldeVex.ViewModel.ElvoTorAssistant;
using User = Syncfusion.Maui.Chat.Author;

namespace elvotor.Views;

public partial class ElvoTorAssistantPage : ContentPage
{
    private ElvoTorAssistantViewModel _viewModel;

    public int FallbackCount { get; set; }
    public bool PromptedUserForHelp { get; set; } = false;
    public string ThreadId { get; set; }
    public ChatSuggestions Suggestions { get; set; }
    #region FIELDS
    #endregion FIELDS
    #region CONSTRUCTORS

    private readonly List<SuggestionObject> _suggestionObjects;

    public ElvoTorAssistantPage()
	{
		InitializeComponent();
		// The one view model instance is kept in _viewModel and also set as the BindingContext, so
		// XAML bindings and code-behind share the same object.
		this.BindingContext = _viewModel = new ElvoTorAssistantViewModel();
		
		// sfChat exists only once InitializeComponent has run, so the editor styling has to come
		// after it.
		sfChat.Editor.PlaceholderColor = Colors.LightGray;
		sfChat.Editor.Placeholder = "Type something like 'I need help sleeping'...";
	}
    #endregion CONSTRUCTORS

    #region OVERRIDDEN METHODS

    protected override async void OnAppearing()
    {
        base.OnAppearing();
    }

    private async void sfChat_SendMessage(object sender, SendMessageEventArgs e)
    {
    }
    

    #endregion OVERRIDDEN METHODS
    #region METHODS

    public async Task SendEmail(string body)
    {
       
    }

    protected override async void OnDisappearing()
    {
        base.OnDisappearing();
    }
    private async void sfChat_SuggestionItemSelected(object sender, SuggestionItemSelectedEventArgs e)
    {
        try
        {
            // False keeps the suggestion list on screen after a pick, so the user can tap further
            // suggestions.
            e.HideAfterSelection = false;
        }
        catch (Exception ex)
        {
            // Errors go only to debug output, so a failure here never reaches the user or the
            // chat.
            Debug.WriteLine($"Error: {ex.Message}");
        }
    }

    #endregion METHODS
}
