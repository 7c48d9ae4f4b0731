using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Internals
{
    // Converter for the text of the timestamp views: the message's time in the chat's incoming or outgoing timestamp format.
    internal class TimestampFormatConverter : IValueConverter
    {
        /// <summary>
        /// Finds the chat by walking up from the view passed as the converter parameter to the
        /// nearest message template. Without a chat, the property's default format applies. A
        /// non-message value gives an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not IMessage message)
            {
                return string.Empty;
            }

            var view = parameter as Element;
            var parent = view?.Parent;
            while (parent != null && parent is not BaseMessageTemplate && parent is not OutgoingMessageTemplate)
            {
                parent = parent.Parent;
            }

            var chat = (parent as BaseMessageTemplate)?.Chat ?? (parent as OutgoingMessageTemplate)?.Chat;
            string format;
            // The view type, not the author, picks the outgoing format.
            if (view is OutgoingMessageTimestampView)
            {
                format = chat?.OutgoingMessageTimestampFormat ?? (string)SfChat.OutgoingMessageTimestampFormatProperty.DefaultValue;
            }
            else
            {
                format = chat?.IncomingMessageTimestampFormat ?? (string)SfChat.IncomingMessageTimestampFormatProperty.DefaultValue;
            }

            // Uses the binding's culture when given, otherwise the current culture.
            return message.DateTime.ToString(format, culture ?? CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    // Converter for setting IsVisible of a suggestion's image: shown only when the suggestion has one.
    internal class SuggestionItemImageVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or a non-suggestion gives false.
            return (value as ISuggestion)?.Image != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }

    // Converter for setting IsVisible of a card's image: shown only when the card has one.
    internal class CardImageVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null value counts as an image.
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }

    // Converter for setting IsVisible of a card's subtitle: shown only when the card has one.
    internal class CardSubTitleVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, empty or non-string values hide the subtitle.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
