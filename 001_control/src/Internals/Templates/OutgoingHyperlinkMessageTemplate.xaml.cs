/*
 * Builds a link preview inside an outgoing hyperlink bubble. Whenever the binding context becomes
 * a hyperlink message, the page at its URL is downloaded, and regular expressions pull the title,
 * description and og:image out of the HTML. Those values fill the preview labels and image;
 * otherwise the preview panel is hidden and that message's list row is refreshed. SetStyle binds
 * the bubble and preview colours to the chat's style object, and a tap opens the URL with the
 * platform launcher.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text.RegularExpressions;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the visual structure template for an outgoing hyperlink message bubble.
    /// </summary>
    public partial class OutgoingHyperlinkMessageTemplate : OutgoingMessageTemplate
    {
        /// <summary>
        /// Initializes a new instance of the OutgoingHyperlinkMessageTemplate class.
        /// </summary>
        public OutgoingHyperlinkMessageTemplate()
        {
            this.InitializeComponent();
            // Each time the template is given a new message, this handler starts a new metadata
            // fetch.
            this.BindingContextChanged += OnHyperlinkBindingContextChanged;
        }

        /// <inheritdoc />
        protected override void SetStyle()
        {
            base.SetStyle();
            this.outgoingActualMessageBorder.IsVisible = true;
            // The corner radius comes from the chat helper for the outgoing side, with 8 passed as
            // its value.
            this.outgoingtextMessageBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
            {
                CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Outgoing", 8),
            };

            // The container background is bound to the style only when the helper says it should
            // not come from resources.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.outgoingtextMessageContainer.SetBinding(Microsoft.Maui.Controls.VisualElement.BackgroundProperty, new Binding("OutgoingMessageBackground", BindingMode.Default, null, null, null, this.Chat.ChatStyle));
            }

            this.OutgoingMessageTextView.SetStyle(this.Chat);
            this.hyperlinkText.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Binding("OutgoingHyperlinkColor", BindingMode.Default, null, null, null, this.Chat.ChatStyle));
            this.linkDetailsBorder.SetBinding(Microsoft.Maui.Controls.VisualElement.BackgroundProperty, new Binding("HyperlinkDescriptionBackground", BindingMode.Default, null, null, null, this.Chat.ChatStyle));
            this.linkTitle.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Binding("HyperlinkMetaTitleTextColor", BindingMode.Default, null, null, null, this.Chat.ChatStyle));
            this.linkContent.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Binding("HyperlinkDescriptionTextColor", BindingMode.Default, null, null, null, this.Chat.ChatStyle));
        }

        /// <summary>
        /// Contexts that are not IHyperlinkMessage leave the preview as it is.
        /// </summary>
        private async void OnHyperlinkBindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext is IHyperlinkMessage message)
            {
                await GetMetaTagValuesAsync(message);
            }
        }

        private async Task GetMetaTagValuesAsync(IHyperlinkMessage message)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var response = await client.GetAsync(message.Url);
                    // The binding context can change while the request is awaited; results for the
                    // old message are then dropped so they don't overwrite the new message's
                    // preview.
                    if (this.BindingContext != message)
                    {
                        return;
                    }

                    if (response.IsSuccessStatusCode)
                    {
                        string responseFromServer = await response.Content.ReadAsStringAsync();

                        // Parsing runs on worker threads, and ConfigureAwait(true) resumes on the
                        // captured context for the label assignments. The title is assigned first,
                        // so the description fallback reads the new title.
                        this.linkTitle.Text = await Task.Run(() => this.GetLinkTitle(responseFromServer)).ConfigureAwait(true);
                        this.linkContent.Text = await Task.Run(() => this.GetDescription(responseFromServer)).ConfigureAwait(true);
                        this.linkImage.Source = await Task.Run(() => this.GetLinkImage(responseFromServer)).ConfigureAwait(true);

                        // Null here means no title tag was found and the label held no earlier
                        // text.
                        if (this.linkTitle.Text == null)
                        {
                            this.HideLinkDetails(message);
                        }
                        else
                        {
                            this.linkDetailsBorder.IsVisible = true;
                        }
                    }
                    else
                    {
                        System.Console.WriteLine($"HTTP request failed with status code: {response.StatusCode}");
                        this.HideLinkDetails(message);
                    }
                }
            }
            catch (Exception)
            {
                if (this.BindingContext == message)
                {
                    this.HideLinkDetails(message);
                }
            }
        }

        private void HideLinkDetails(IHyperlinkMessage message)
        {
            this.linkDetailsBorder.IsVisible = false;
            // The message's display index is used as both start and end, so only its row is
            // refreshed after the panel is hidden.
            int linkStartIndex = this.Chat.ChatListView.DataSource.DisplayItems.IndexOf(message);
            this.Chat.ChatListView.RefreshItem(linkStartIndex, linkStartIndex, false);
        }

        private string GetDescription(string htmlCode)
        {
            // The attribute order is fixed: name or property, then content. For example, <meta
            // name="description" content="News today"> gives group 2 = "News today". If there is
            // no match, the title label is read on the main thread, because this method runs on a
            // worker thread.
            Regex descRegex = new Regex("<meta (?:name|property)=\"(description|og:description)\" content=\"(.*?)\"", RegexOptions.IgnoreCase);
            Match match = descRegex.Match(htmlCode);
            if (match.Success)
                return match.Groups[2].Value;
            else
                return MainThread.InvokeOnMainThreadAsync(() => this.linkTitle.Text).Result;
        }

        private string GetLinkTitle(string htmlCode)
        {
            // Singleline lets the title span line breaks, and the lazy match stops at the first
            // closing tag. With no match, the label's current text is kept and the label is made
            // visible.
            var regex = new Regex("<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match match = regex.Match(htmlCode);
            if (match.Success)
                return match.Groups[1].Value;
            else
            {
                return MainThread.InvokeOnMainThreadAsync(() =>
                {
                    this.linkTitle.IsVisible = true;
                    return this.linkTitle.Text;
                }).Result;
            }
        }

        private Microsoft.Maui.Controls.ImageSource GetLinkImage(string htmlCode)
        {
            // Only absolute image URLs pass TryCreate; a relative or missing og:image gives null
            // and no image.
            Regex urlRegex = new Regex("<meta property=\"og:image\".*? content=\"(.*?)\"", RegexOptions.IgnoreCase);
            Match match = urlRegex.Match(htmlCode);
            if (match.Success && Uri.TryCreate(match.Groups[1].Value, UriKind.Absolute, out Uri imageUri))
                return Microsoft.Maui.Controls.ImageSource.FromUri(imageUri);
            else
                return null;
        }

        private void OnMessageHyperLinkTapped(object sender, TappedEventArgs e)
        {
            // The bound message's Url is parsed as a Uri and handed to the launcher, and the call
            // is not awaited.
            IHyperlinkMessage message = this.BindingContext as IHyperlinkMessage;
            Launcher.OpenAsync(new Uri(message.Url));
        }
    }
}
