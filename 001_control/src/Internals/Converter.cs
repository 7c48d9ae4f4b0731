/*
 * Three value converters for binding message views. InverseBoolConverter negates booleans.
 * TextMessageViewVisibilityConverter shows a text view only when the message has text.
 * AvatarViewVisibilityConverter decides whether an incoming avatar appears by comparing the
 * message's author with the author of the message before it in the chat's Messages list. As a side
 * effect, it also rearranges the template's grid rows and columns. The converters share no state;
 * the avatar converter relies on the binding's ConverterParameter being a BaseMessageTemplate.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the converter to make negation of given boolean value.
    /// </summary>
    internal class InverseBoolConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a real bool is negated; any other value, including null, falls through to the
            // default below.
            if (value is bool)
            {
                return !(bool)value;
            }
            
            // A non-bool input is treated as false, so its inverse is true and a bound view stays
            // visible or enabled.
            return true;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Back-conversion returns the value unchanged rather than negating it again.
            return value;
        }
    }

    /// <summary>
    /// Represents the converter to get visibility of text message view.
    /// </summary>
    internal class TextMessageViewVisibilityConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                var message = value as ITextMessage;
                // Both null and "" count as no text, so the text view is hidden for messages that
                // have no text.
                if (string.IsNullOrEmpty(message.Text))
                {
                    message = null;
                    return false;
                }
                else
                {
                    message = null;
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }

    /// <summary>
    /// Represents the converter to get visibility of avatar view.
    /// </summary>
    internal class AvatarViewVisibilityConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The template supplies both the owning chat and the layout parts rearranged
                // below.
                var messageTemplate = parameter as BaseMessageTemplate;
                SfChat chat = messageTemplate.Chat;
                var currentMessage = value as ITextMessage;
                if (chat is not null && chat.ShowIncomingMessageAvatar && chat.Messages is not null)
                {
                    int currentIndex = chat.Messages.IndexOf(currentMessage);
                    // The first message (index 0) has no predecessor, so it always starts a new
                    // author run and can show an avatar.
                    ITextMessage? previousMessage = (currentIndex == 0) ? null : chat.Messages?[Math.Max(0, currentIndex - 1)] as ITextMessage;
                    // Consecutive messages from an equal author show the avatar only once, on the
                    // first message of the run.
                    if (previousMessage is not null && previousMessage.Author is not null && previousMessage.Author.Equals(currentMessage.Author))
                    {
                        chat = null;
                        currentMessage = null;
                        previousMessage = null;
                        messageTemplate = null;
                        return false;
                    }
                    else
                    {
                        // With no author name or timestamp row, the avatar takes rows 0 and 1 so
                        // it is not left beside an empty row.
                        if (!(chat.ShowIncomingMessageTimestamp || chat.ShowIncomingMessageAuthorName))
                        {
                            messageTemplate.authorAndTimestampView.IsVisible = false;
                            Grid.SetRowSpan(messageTemplate.IncomingMessageAvatarView, 2);
                            Grid.SetRow(messageTemplate.IncomingMessageAvatarView, 0);
                        }
                        
                        currentMessage = null;
                        previousMessage = null;
                        messageTemplate = null;
                        return chat.ShowIncomingMessageAvatar;
                    }
                }
                else 
                {
                    // The avatar is off or there is no chat or message list, so the message view
                    // spans both columns starting at column 0, taking the avatar's column.
                    Grid.SetColumnSpan(messageTemplate.fullMessageView, 2);
                    Grid.SetColumn(messageTemplate.fullMessageView, 0);
                    messageTemplate = null;
                    currentMessage = null;
                    // Yields null when the template has no chat, otherwise that chat's avatar
                    // setting.
                    return chat?.ShowIncomingMessageAvatar;
                }
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        { 
            return false;
        }
    }
}
