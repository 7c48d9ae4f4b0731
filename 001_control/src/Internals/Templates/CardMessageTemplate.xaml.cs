/*
 * Shows an incoming chat message whose content is a set of cards, each built in code with an
 * image, a title, a subtitle, a description and generated buttons. SetStyle styles the message
 * bubble, resets the grid columns, installs the per-card template on cardStackView and binds the
 * container's visibility to an inverted flag on the current BindingContext. Each card's colors and
 * fonts bind to Chat.ChatStyle, and its content binds to the card item. Taps on a card or a button
 * walk fixed Parent chains to find the message, card and grid, then report them through
 * Chat.RaiseCardTapped.
 */
using System;
using System.CodeDom.Compiler;

using Syncfusion.Maui.Chat.Helpers;

using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Class that defines the CardMessageTemplate
    /// </summary>
    public partial class CardMessageTemplate : BaseMessageTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CardMessageTemplate"/> class.
        /// Constructor for <see cref="CardMessageTemplate"/>.
        /// </summary>
        public CardMessageTemplate()
        {
            InitializeComponent();
            // Screen readers announce the container with this fixed text rather than with any
            // message content.
            Microsoft.Maui.Controls.SemanticProperties.SetDescription(cardMessageContainer, "Cards");
        }

        /// <inheritdoc/>
        protected override void SetStyle()
        {
            // Base styling runs first, so the settings below replace any of the same properties it
            // set.
            base.SetStyle();
            actualMessageBorder.IsVisible = true;

            // The bubble's corner radius comes from the helper, which is given the chat, the
            // "Incoming" key and 8.
            textMessageBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(Chat, "Incoming", 8) };

            // The background binding is applied only when the helper says resources should not
            // supply it; otherwise the resource value is left in place.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(GetType().ToString()))
            {
                // A binding, rather than a copied value, lets later changes to
                // IncomingMessageBackground on ChatStyle repaint the bubble.
                textMessageBorder.SetBinding(Microsoft.Maui.Controls.VisualElement.BackgroundProperty, new Microsoft.Maui.Controls.Binding("IncomingMessageBackground", source: Chat.ChatStyle));
            }

            IncomingMessageTextView.SetStyle(Chat);
            // The right margin is 20% of the list width plus 48, read once when SetStyle runs; a
            // width of 352 gives (352 + 48) * 0.2 = 80. Before layout MAUI reports Width as -1,
            // which gives (-1 + 48) * 0.2 = 9.4.
            textMessageBorder.Margin = new Thickness(0, 0, (Chat.ChatListView.Width + 48) * 0.2, 0);
            mainGrid.ColumnDefinitions.Clear();
            // The first column sizes to its content and the second takes the remaining width.
            mainGrid.ColumnDefinitions = new Microsoft.Maui.Controls.ColumnDefinitionCollection
                    {
                        new Microsoft.Maui.Controls.ColumnDefinition()
                        {
                            Width = GridLength.Auto
                        },
                        new Microsoft.Maui.Controls.ColumnDefinition()
                        {
                            Width = GridLength.Star
                        }
                    };
            DefineCardTemplate();
            // The source is the BindingContext object present when SetStyle runs. The binding
            // follows that object, not later context changes, and shows the cards only while the
            // flag is false.
            cardMessageContainer.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new Microsoft.Maui.Controls.Binding("IsMessageContentHiddenAfterSelection", converter: new Internals.InverseBoolConverter(), source: BindingContext));
        }
    
        private void DefineCardTemplate()
        {
            // The factory runs once per card item and builds a separate visual tree each time.
            // Style bindings name ChatStyle as their explicit source, so they ignore the item
            // context. Bindings without a source, such as Title or Image, resolve against the card
            // item.
            Microsoft.Maui.Controls.DataTemplate _cardTemplate = new Microsoft.Maui.Controls.DataTemplate(() =>
            {
                SfBorder _cardBorder = new SfBorder()
                {
                    StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 12 },
                };
                _cardBorder.StrokeThickness = 1;
                // The bottom padding of 24 leaves more room under the buttons than the 8 used on
                // the other sides.
                _cardBorder.Padding = new Thickness(8, 8, 8, 24);
                _cardBorder.SetBinding(Microsoft.Maui.Controls.Border.StrokeProperty, new Microsoft.Maui.Controls.Binding("CardStroke", source: (this.Chat).ChatStyle));
                _cardBorder.SetBinding(Microsoft.Maui.Controls.VisualElement.BackgroundProperty, new Microsoft.Maui.Controls.Binding("CardBackground", source: (this.Chat).ChatStyle));
                SfBorder _imageBorder = new SfBorder()
                {
                    StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 8 },
                    Stroke = Colors.Transparent,
                    HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Start,
                };
                // A fixed 284 by 148 box with AspectFill crops larger images instead of stretching
                // them. The width matches the card grid's WidthRequest.
                SfImage _cardImage = new SfImage()
                {
                    HeightRequest = 148,
                    WidthRequest = 284,
                    Aspect = Aspect.AspectFill,
                };
                _imageBorder.Content = _cardImage;
                _cardImage.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, new Microsoft.Maui.Controls.Binding("Image"));
                // The converter controls only the image's visibility; the surrounding border has
                // no visibility binding of its own.
                _cardImage.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new Microsoft.Maui.Controls.Binding("Image", converter: new CardImageVisibilityConverter()));

                SfLabel _titleLabel = new SfLabel()
                {
                    CharacterSpacing = 0.1,
                    LineHeight = Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.WinUI ? 1.6 : 1.2,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Margin = new Thickness(4, 16, 0, 0),
                };
                _titleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("CardTitleTextColor", source: (this.Chat).ChatStyle));
                _titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontSizeProperty, new Microsoft.Maui.Controls.Binding("CardTitleFontSize", source: (this.Chat).ChatStyle));
                _titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontFamilyProperty, new Microsoft.Maui.Controls.Binding("CardTitleFontFamily", source: (this.Chat).ChatStyle));
                _titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, new Microsoft.Maui.Controls.Binding("CardTitleFontAttributes", source: (this.Chat).ChatStyle));
                _titleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Microsoft.Maui.Controls.Binding("Title"));

                SfLabel _subtitleLabel = new SfLabel()
                {
                    CharacterSpacing = 0.25,
                    LineHeight = Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.WinUI ? 1.6 : 1.2,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Margin = new Thickness(4, 6, 0, 0),
                };
                _subtitleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("CardSubtitleTextColor", source: (this.Chat).ChatStyle));
                _subtitleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontSizeProperty, new Microsoft.Maui.Controls.Binding("CardSubtitleFontSize", source: (this.Chat).ChatStyle));
                _subtitleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontFamilyProperty, new Microsoft.Maui.Controls.Binding("CardSubtitleFontFamily", source: (this.Chat).ChatStyle));
                _subtitleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, new Microsoft.Maui.Controls.Binding("CardSubtitleFontAttributes", source: (this.Chat).ChatStyle));
                _subtitleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Microsoft.Maui.Controls.Binding("Subtitle"));
                // The subtitle can be hidden through its converter, while the description has no
                // visibility binding and always occupies its row.
                _subtitleLabel.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new Microsoft.Maui.Controls.Binding("Subtitle", converter: new CardSubTitleVisibilityConverter()));

                SfLabel _descriptionLabel = new SfLabel()
                {
                    CharacterSpacing = 0.25,
                    LineHeight = Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.WinUI ? 1.6 : 1.2,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Margin = new Thickness(4, 8, 0, 0),
                };
                _descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("CardDescriptionTextColor", source: (this.Chat).ChatStyle));
                _descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.FontSizeProperty, new Microsoft.Maui.Controls.Binding("CardDescriptionFontSize", source: (this.Chat).ChatStyle));
                _descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.FontFamilyProperty, new Microsoft.Maui.Controls.Binding("CardDescriptionFontFamily", source: (this.Chat).ChatStyle));
                _descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, new Microsoft.Maui.Controls.Binding("CardDescriptionFontAttributes", source: (this.Chat).ChatStyle));
                _descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Microsoft.Maui.Controls.Binding("Description"));

                // Buttons are generated from this nested template, and each button's
                // BindingContext is its CardButton item. Title here therefore resolves against the
                // button, not the card.
                Microsoft.Maui.Controls.DataTemplate _cardButtonTemplate = new Microsoft.Maui.Controls.DataTemplate(() =>
                {
                    CardButtonView _cardButtonView = new CardButtonView() { Padding = 0 };
                    SfBorder _cardButton = new SfBorder()
                    {
                        StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 20 },
                        WidthRequest = 240,
                        HeightRequest = 40,
                        StrokeThickness = 1
                    };
                    _cardButton.SetBinding(Microsoft.Maui.Controls.VisualElement.BackgroundProperty, new Microsoft.Maui.Controls.Binding("CardButtonBackground", source: (this.Chat).ChatStyle));
                    _cardButton.SetBinding(Microsoft.Maui.Controls.Border.StrokeProperty, new Microsoft.Maui.Controls.Binding("CardButtonStroke", source: (this.Chat).ChatStyle));

                    SfLabel _buttonTextLabel = new SfLabel()
                    {
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        CharacterSpacing = 0.1,
                        LineHeight = Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.WinUI ? 1.6 : 1.2,
                    };
                    _cardButton.Content = _buttonTextLabel;
                    _buttonTextLabel.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("CardButtonTextColor", source: (this.Chat).ChatStyle));
                    _buttonTextLabel.SetBinding(Microsoft.Maui.Controls.Label.FontSizeProperty, new Microsoft.Maui.Controls.Binding("CardButtonFontSize", source: (this.Chat).ChatStyle));
                    _buttonTextLabel.SetBinding(Microsoft.Maui.Controls.Label.FontFamilyProperty, new Microsoft.Maui.Controls.Binding("CardButtonFontFamily", source: (this.Chat).ChatStyle));
                    _buttonTextLabel.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, new Microsoft.Maui.Controls.Binding("CardButtonFontAttributes", source: (this.Chat).ChatStyle));
                    _buttonTextLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Microsoft.Maui.Controls.Binding("Title"));
                    _cardButtonView.Content = _cardButton;
                    var _tapGesture = new Microsoft.Maui.Controls.TapGestureRecognizer();
                    // Every generated button view gets its own recognizer, all wired to
                    // OnCardbuttonClicked.
                    _tapGesture.Tapped += OnCardbuttonClicked;
                    _cardButtonView.GestureRecognizers.Add(_tapGesture);
                    return _cardButtonView;
                });

                var _cardButtonStack = new CardButtonStack()
                {
                    Margin = new Thickness(0, 16, 0, 0),
                };
                // The stack creates one button view per item through the template above.
                Microsoft.Maui.Controls.BindableLayout.SetItemTemplate(_cardButtonStack, _cardButtonTemplate);

                // Image, title and subtitle rows size to content, the description row takes the
                // leftover height, and the button row sizes to content.
                SfGrid _cardGrid = new SfGrid()
                {
                    RowDefinitions = new Microsoft.Maui.Controls.RowDefinitionCollection
                    {
                        new Microsoft.Maui.Controls.RowDefinition(){ Height = GridLength.Auto },
                        new Microsoft.Maui.Controls.RowDefinition(){ Height = GridLength.Auto },
                        new Microsoft.Maui.Controls.RowDefinition(){ Height = GridLength.Auto },
                        new Microsoft.Maui.Controls.RowDefinition(){ Height = GridLength.Star },
                        new Microsoft.Maui.Controls.RowDefinition(){ Height = GridLength.Auto },
                    },
                    WidthRequest = 284
                };
                _cardGrid.Children.Add(_imageBorder);
                _cardGrid.Children.Add(_titleLabel);
                _cardGrid.Children.Add(_subtitleLabel);
                _cardGrid.Children.Add(_descriptionLabel);
                _cardGrid.Children.Add(_cardButtonStack);
                Microsoft.Maui.Controls.Grid.SetRow(_imageBorder, 0);
                Microsoft.Maui.Controls.Grid.SetRow(_titleLabel, 1);
                Microsoft.Maui.Controls.Grid.SetRow(_subtitleLabel, 2);
                Microsoft.Maui.Controls.Grid.SetRow(_descriptionLabel, 3);
                Microsoft.Maui.Controls.Grid.SetRow(_cardButtonStack, 4);
                _cardBorder.Content = _cardGrid;
                var tapGesture = new Microsoft.Maui.Controls.TapGestureRecognizer();
                tapGesture.Tapped += CardTapped;
                // A tap on the card's border reports the card with no button.
                _cardBorder.GestureRecognizers.Add(tapGesture);
                return _cardBorder;
            });

            // Each item of cardStackView's source becomes one bordered card from the template
            // above.
            Microsoft.Maui.Controls.BindableLayout.SetItemTemplate(cardStackView, _cardTemplate);
        }

        private void OnCardbuttonClicked(object? sender, EventArgs e)
        {
            // The Parent depths rely on the nesting built in DefineCardTemplate. The button view's
            // parent is the button stack, then the card grid, then the card border, then
            // cardStackView, and the fifth step reaches the element whose BindingContext should be
            // the ICardMessage. Adding or removing a wrapper layer changes which element each
            // chain reaches.
            var cardMessage = ((sender as CardButtonView)?.Parent.Parent.Parent.Parent.Parent.BindingContext as ICardMessage);
            // One step beyond the message holder is cast to SfGrid; the cast gives null if that
            // element is a different type.
            var controlGrid = (sender as CardButtonView)?.Parent.Parent.Parent.Parent.Parent.Parent as SfGrid;
            // Two steps up reach the card grid, which inherits the card's BindingContext, while
            // the button view's own context is the tapped CardButton.
            Chat.RaiseCardTapped(cardMessage, (sender as CardButtonView)?.Parent.Parent.BindingContext as Card, (sender as CardButtonView)?.BindingContext as CardButton, controlGrid);
            cardMessage = null;
            controlGrid = null;
        }

        private void CardTapped(object? sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            // The handler is attached only to card borders, so the cast succeeds there and the
            // border is then used without further null checks.
            var border = sender as SfBorder;
            // The border's parent is cardStackView, and the message is read from its
            // BindingContext.
            var cardMessage = (border!.Parent.BindingContext as ICardMessage);
            // Three steps up gives the same element the button path reaches with six.
            var controlGrid = (border!.Parent.Parent.Parent as SfGrid);
            // Passing null as the button tells the receiver that the whole card was tapped rather
            // than one of its buttons.
            Chat.RaiseCardTapped(cardMessage, border.BindingContext as Card, null, controlGrid);
            cardMessage = null;
            controlGrid = null;
        }
    }
}
