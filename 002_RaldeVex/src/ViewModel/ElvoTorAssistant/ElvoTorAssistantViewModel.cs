/*
 * Drives a chat screen that opens with a greeting from the assistant. Each user message goes to
 * ChatService with a conversation thread id carried forward, and the reply is added as an
 * assistant message with the returned strain names shown as horizontal suggestion chips. Every
 * returned SuggestionObject is also kept in Suggestions. A later message whose text equals one of
 * those names, ignoring case, skips the service and opens a StrainsTemplate page for the first
 * match. ShowTypingIndicator is raised while the service call is pending and lowered on both
 * success and failure.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RaldeVex.Services.Navigation;
using RaldeVex.Utility;
using Syncfusion.Maui.Chat;
using elvotor.Model;
using elvotor.Services;
using elvotor;

namespace RaldeVex.ViewModel.ElvoTorAssistant
{
    public partial class ElvoTorAssistantViewModel : ObservableObject
    {
        /// <summary>
        /// Collects the suggestions from every reply and is never cleared here, so names offered in
        /// earlier replies still match in StrainInSuggestion.
        /// </summary>
        [ObservableProperty] private ObservableCollection<SuggestionObject> suggestions = new();
        [ObservableProperty] bool showTypingIndicator;

        private readonly ChatService chat;
        [ObservableProperty] string message = string.Empty;
        /// <summary>
        /// Empty before the first reply; each reply's threadId replaces it and is sent with the
        /// next message, so the service can continue the same conversation.
        /// </summary>
        private string threadId = string.Empty;

        /// <summary>
        /// Shared author instances: messages authored by Asssistant show the assistant's name and
        /// icon, and User is exposed as CurrentUser so the chat control renders that author's
        /// messages as the user's own.
        /// </summary>
        Author Asssistant =new() { Name = "ElvoTor AI", Avatar = "elvotoricon.png" }, User = new() { Avatar = "useravatar.png" };
        [ObservableProperty]
        ChatSuggestions chatSuggestions = new ChatSuggestions();
        [ObservableProperty]
        ObservableCollection<object> messages = new ObservableCollection<object>();
        [ObservableProperty]
        Author currentUser;
        [ObservableProperty]
        ChatTypingIndicator chatTypingIndicator;

        public ElvoTorAssistantViewModel()
        {
            chat = ServiceCollectionUtility.Resolve<ChatService>();
            InitChatbot();
        }

 
        /// <summary>
        /// Runs once from the constructor: it posts the greeting, sets the current user and builds
        /// a typing indicator tied to the assistant's image avatar, which stays hidden until a
        /// request is pending.
        /// </summary>
        void InitChatbot()
        {
            Messages.Add(new TextMessage
            {
                Author = Asssistant,
                Text = "Hi there! I’m your personal cannabis assistant.\nTell me what you're looking for—whether it’s help with sleep, pain relief, creativity, or just want to chill—and I’ll recommend the best strains for you. Just type how you’re feeling or what you need help with to get started!\n",
            });
            CurrentUser = User;
            ChatTypingIndicator = new ChatTypingIndicator();
            ChatTypingIndicator.Authors.Add(Asssistant);
            ChatTypingIndicator.AvatarViewType = AvatarViewType.Image;
            ChatTypingIndicator.Text = "ElvoTor AI is typing...";
            ShowTypingIndicator = false;
        }

        [RelayCommand]
        private async Task SendMessage(SendMessageEventArgs evt)
        {
            try
            {
               
                // A matching strain name is handled by navigation alone, so no request is sent and
                // the typing indicator never appears.
                if (await StrainInSuggestion(evt.Message.Text))
                {
                    return;
                }

                await Task.Delay(500);
                ShowTypingIndicator = true;
                var strainResponse = await chat.SendMessage(evt.Message.Text, threadId);
                // Stored on every successful call, including the first, which fills the initially
                // empty id.
                threadId = strainResponse.threadId;
                // Reset before the check so that a reply without suggestions does not reuse the
                // previous reply's chips.
                ChatSuggestions = new ChatSuggestions();
                if (strainResponse.suggestionObjects.Count > 0)
                {
                    foreach (SuggestionObject suggestion in strainResponse.suggestionObjects)
                    {
                        Suggestions.Add(suggestion);
                    }
                    ChatSuggestions = new ChatSuggestions();
                    // Only the name goes into each chip, and that same name is the text
                    // StrainInSuggestion later compares against.
                    ChatSuggestions.Items = new List<ISuggestion>(
                        strainResponse.suggestionObjects.Select(suggestion => new Suggestion
                        {
                            Text = suggestion.name,
                        }));
                    ChatSuggestions.Orientation = SuggestionsOrientation.Horizontal;
                }

                Messages.Add(new TextMessage
                {
                    Author = Asssistant,
                    Text = strainResponse.responseText,
                    DateTime = DateTime.Now,
                    Suggestions = ChatSuggestions
                });

      

                ShowTypingIndicator = false;
            }

            catch (Exception ex)
            {
                // Reached on any exception above; threadId is only updated after a successful
                // call, so the next message reuses the previous thread id.
                ShowTypingIndicator = false;
                Messages.Add(new TextMessage
                {
                    Author = Asssistant,
                    Text = "Sorry, I couldn't answer that right now. Please try again.",
                    DateTime = DateTime.Now
                });
            }
        }
        /// <summary>
        /// Returns true only when some stored suggestion's name equals the message ignoring case
        /// and the page push and cleanup finish; it returns false on no match or on any exception.
        /// For example, with "Blue Dream" stored, "blue dream" matches.
        /// </summary>
        public async Task<bool> StrainInSuggestion(string message)
        {
            try
            {
                bool suggestionExists = Suggestions.Any(s => s.name.Equals(message, StringComparison.OrdinalIgnoreCase) );
                if (!suggestionExists)
                    return false;

                // When several stored suggestions share the name, First takes the earliest added.
                // Each visibility flag is the string "true" or "false", depending on whether its
                // text is null or empty.
                var strainTemplate = new StrainsTemplate(
                    Suggestions
                        .Where(s => s.name.Equals(message, StringComparison.OrdinalIgnoreCase) )
                        .Select(strain => new StrainsModel
                        {
                            name2 = strain.name2,
                        conditions = strain.conditions,
                        conditionsisvisible = string.IsNullOrEmpty(strain.conditions)?"false":"true",
                        symptoms = strain.symptoms,
                        symptomsisvisible = string.IsNullOrEmpty(strain.symptoms) ? "false" : "true",
                        description1 = strain.description1,
                        description2 = strain.description2,
                        description3 = strain.description3,
                        description4 = strain.description4,
                        description5 = strain.description5,
                        description6 = strain.description6,
                        description7 = strain.description7,
                        description8 = strain.description8,
                        description9 = strain.description9,
                        descriptionsource = strain.descriptionsource,
                        effects = strain.effects,
                        effectsisvisible = string.IsNullOrEmpty(strain.effects) ? "false" : "true",
                        flavors = strain.flavors,
                        flavorsisvisible = string.IsNullOrEmpty(strain.flavors) ? "false" : "true",
                        generalInfo = strain.generalInfo,
                        image = strain.image,
                        seedinfo = strain.seedinfo,
                        Shortname = strain.name,
                        Shortnameraw = strain.name,
                        straininfo=strain.straininfo,
                        version = strain.version
                    })
                        .First()
                );
                await NavigationService.PushNavigation(strainTemplate);

                // Removes the last message only if it is a TextMessage whose text equals the
                // matched name, so the typed strain name does not stay in the transcript after
                // navigating.
                if (Messages.Last() is TextMessage item)
                {
                    if (item.Text.Equals(message, StringComparison.OrdinalIgnoreCase))
                    {
                        Messages.Remove(item);
                        OnPropertyChanged(nameof(Messages));
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
