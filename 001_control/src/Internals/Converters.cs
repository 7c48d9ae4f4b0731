/*
 * Value converters that decide, for each chat message, whether its avatar, timestamp, author name
 * and suggestion list are shown, and that also adjust the bound message template's grid layout as
 * a side effect. The bound value is the message and the converter parameter is the template, whose
 * Chat supplies the display settings and the Messages list. The avatar, timestamp and author name
 * converters find the message's position in that list and hide the element when the preceding
 * message has the same author, so a run of messages from one author shows its header once.
 */
using Syncfusion.Maui.Chat.Internals;
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Internals
{
    // Converter for setting IsVisible of OutgoingMessageAvatarView
    internal class OutgoingAvatarViewVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// A message whose previous message has an equal non-null Author yields false. For messages
		/// by authors A, A, B, the avatar shows on the first and third and is hidden on the second.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
                var outgoingTemplate = parameter as OutgoingMessageTemplate;
				var chat = outgoingTemplate.Chat;
				if (chat != null && chat.ShowOutgoingMessageAvatar)
				{
					var message = value as ITextMessage;
					var messageIndex = chat.Messages.IndexOf(message);
					// Index 0 has no predecessor, so the avatar shows there; a predecessor that is
					// not an ITextMessage also casts to null and starts a new run. A message not
					// in the list gives index -1, which Math.Max turns into a read of the first
					// message.
					var previousMsg = messageIndex == 0 ? null : chat.Messages[Math.Max(0, messageIndex - 1)] as ITextMessage;
			
					if (previousMsg != null && previousMsg.Author != null && previousMsg.Author.Equals(message.Author))
					{
						chat = null;
						message = null;
						previousMsg = null;
						outgoingTemplate = null;
						return false;
					}
					else
					{
						// With neither author name nor timestamp shown, the header row is hidden
						// and the avatar is moved to row 0 spanning both rows.
						if (!chat.ShowOutgoingMessageAuthorName && !chat.ShowOutgoingMessageTimestamp)
						{
							outgoingTemplate.authorAndTimestampView.IsVisible = false;
							Grid.SetRowSpan(outgoingTemplate.OutgoingMessageAvatarView, 2);
							Grid.SetRow(outgoingTemplate.OutgoingMessageAvatarView, 0);
						}
						message = null;
						previousMsg = null;
						outgoingTemplate = null;
						return chat.ShowOutgoingMessageAvatar;
					}
				}
				else
				{
					// When Chat is null or avatars are off, the message body is widened to span
					// two grid columns; a null Chat makes the result null.
					Grid.SetColumnSpan(outgoingTemplate.fullMessageView, 2);
					outgoingTemplate = null;
					return chat?.ShowOutgoingMessageAvatar;
				}
			}
			else
				return false;
		}

		/// <summary>
		/// Conversion is one-way; this returns false whatever it is given.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return false;
		}
	}

	// Converter for setting IsVisible of TimeStampLabel
	internal class TimestampVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Outgoing templates are recognised by type; any other parameter is treated as a
		/// BaseMessageTemplate for an incoming message and uses the incoming settings and format.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				var outGoingTemplate = parameter as OutgoingMessageTemplate;
                if (outGoingTemplate != null)
				{
					var chat = outGoingTemplate.Chat;
					if (chat != null && chat.ShowOutgoingMessageTimestamp)
					{
						var message = value as ITextMessage;
						var messageIndex = chat.Messages.IndexOf(message);
						var previousMsg = messageIndex == 0 ? null : chat.Messages[Math.Max(0, messageIndex - 1)] as ITextMessage;

						// Hidden only when the author matches and both times format to the same
						// string, so the format sets the grouping: with a minute-level format,
						// 10:05:10 and 10:05:50 share one timestamp, while 10:05:50 and 10:06:05
						// both show one.
						if (previousMsg != null && previousMsg.Author != null && previousMsg.Author.Equals(message.Author)
							&& previousMsg.DateTime.ToString(chat.OutgoingMessageTimestampFormat).Equals(message.DateTime.ToString(chat.OutgoingMessageTimestampFormat)))
						{
							chat = null;
							message = null;
							previousMsg = null;
							return false;
						}
						else
						{
							message = null;
							previousMsg = null;
							outGoingTemplate = null;
							return chat?.ShowOutgoingMessageTimestamp;
						}
					}
					else
					{
						return chat?.ShowOutgoingMessageTimestamp;
					}
				}
				else
				{
                    // Incoming branch, identical to the outgoing one but driven by
                    // ShowIncomingMessageTimestamp and IncomingMessageTimestampFormat.
                    var incomingTemplate = parameter as BaseMessageTemplate;
					var chat = incomingTemplate.Chat;
					if (chat != null && chat.ShowIncomingMessageTimestamp)
					{
						var message = value as ITextMessage;
						var messageIndex = chat.Messages.IndexOf(message);
						var previousMsg = messageIndex == 0 ? null : chat.Messages[Math.Max(0, messageIndex - 1)] as ITextMessage;

						if (previousMsg != null && previousMsg.Author != null && previousMsg.Author.Equals(message.Author)
							&& previousMsg.DateTime.ToString(chat.IncomingMessageTimestampFormat).Equals(message.DateTime.ToString(chat.IncomingMessageTimestampFormat)))
						{
							chat = null;
							message = null;
							previousMsg = null;
							return false;
						}
						else
						{
							message = null;
							previousMsg = null;
							incomingTemplate = null;
							return chat?.ShowIncomingMessageTimestamp;
						}
					}
					else
					{
						return chat?.ShowIncomingMessageTimestamp;
					}
				}
			}
			else
				return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return false;
		}
	}

	// Converter for setting IsVisible of AuthorName
	internal class AuthorNameVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Same author-run rule as the avatar converter, without any timestamp comparison, reading
		/// the outgoing or incoming setting according to the template's type.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{	
			if (value != null)
			{
			var outGoingTemplate = parameter as OutgoingMessageTemplate;
				if (outGoingTemplate != null)
				{
					var chat = outGoingTemplate.Chat;
					if (chat != null && chat.ShowOutgoingMessageAuthorName)
					{
						var message = value as ITextMessage;
						var messageIndex = chat.Messages.IndexOf(message);
						var previousMsg = messageIndex == 0 ? null : chat.Messages[Math.Max(0, messageIndex - 1)] as ITextMessage;

						if (previousMsg != null && previousMsg.Author != null && previousMsg.Author.Equals(message.Author))
						{
							chat = null;
							message = null;
							previousMsg = null;
							return false;
						}
						else
						{
							message = null;
							previousMsg = null;
							outGoingTemplate = null;
							return chat.ShowOutgoingMessageAuthorName;
						}
					}
					else
					{
						return chat?.ShowOutgoingMessageAuthorName;
					}				
				}
				else 
				{
                    var incomingTemplate = parameter as BaseMessageTemplate;
					var chat = incomingTemplate.Chat;
					if (chat != null && chat.ShowIncomingMessageAuthorName)
					{
						var message = value as ITextMessage;
						var messageIndex = chat.Messages.IndexOf(message);
						var previousMsg = messageIndex == 0 ? null : chat.Messages[Math.Max(0, messageIndex - 1)] as ITextMessage;

						if (previousMsg != null && previousMsg.Author != null && previousMsg.Author.Equals(message.Author))
						{
							chat = null;
							message = null;
							previousMsg = null;
							return false;
						}
						else
						{
							message = null;
							previousMsg = null;
							incomingTemplate = null;
							return chat.ShowIncomingMessageAuthorName;
						}
					}
					else
					{
						return chat?.ShowIncomingMessageAuthorName;
					}
				}
			}
			else
				return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return false;
		}
	}

	/// <summary>
	/// Shows a message's suggestions when it has at least one item and has not been hidden after a
	/// selection, and places the template's suggestionView in the grid according to orientation and
	/// whether incoming avatars are shown.
	/// </summary>
	internal class SuggestionViewVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value !=null)
			{
				var message = value as ITextMessage;
				var messageTemplate = parameter as BaseMessageTemplate;
				// Orientation of the scrolling container is copied from the message's suggestion
				// orientation before the column layout is chosen.
				if (!message.IsSuggestionViewHiddenAfterSelection && message.Suggestions.Items.Count > 0)
				{
					messageTemplate.suggestionView.Orientation = message.Suggestions.Orientation == SuggestionsOrientation.Horizontal ? ScrollOrientation.Horizontal: ScrollOrientation.Vertical;

					if (message.Suggestions.Orientation == SuggestionsOrientation.Horizontal)
					{
						
						// Horizontal suggestions cover columns 1 to 2 when an avatar is shown and
						// columns 0 to 2 otherwise; the span check skips a layout that is already
						// in place.
						if (messageTemplate.Chat.ShowIncomingMessageAvatar && Grid.GetColumnSpan(messageTemplate.suggestionView) != 2)
						{
							Grid.SetColumnSpan(messageTemplate.suggestionView, 2);
							Grid.SetColumn(messageTemplate.suggestionView, 1);
						}
						else if (!messageTemplate.Chat.ShowIncomingMessageAvatar && Grid.GetColumnSpan(messageTemplate.suggestionView) != 3)
						{
							Grid.SetColumnSpan(messageTemplate.suggestionView, 3);
							Grid.SetColumn(messageTemplate.suggestionView, 0);
						}
					}
					else
					{
						// Vertical suggestions get a narrower area, column 1 alone with an avatar
						// or columns 0 to 1 without.
						if (messageTemplate.Chat.ShowIncomingMessageAvatar && Grid.GetColumnSpan(messageTemplate.suggestionView) != 1)
						{
							Grid.SetColumn(messageTemplate.suggestionView, 1);
							Grid.SetColumnSpan(messageTemplate.suggestionView, 1);
						}
						else if (!messageTemplate.Chat.ShowIncomingMessageAvatar && Grid.GetColumnSpan(messageTemplate.suggestionView) != 2)
						{
							Grid.SetColumn(messageTemplate.suggestionView, 0);
							Grid.SetColumnSpan(messageTemplate.suggestionView, 2);
						}
						// Vertical lists are capped at a height of 190, however many items there
						// are.
						messageTemplate.suggestionView.MaximumHeightRequest = 190;
					}
					message = null;
					messageTemplate = null;
					return true;
				}
				else
				{
					message = null;
					messageTemplate = null;
					return false;
				}
			}
			else
				return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return false;
		}
	}

	/// <summary>
	/// Sets the StackLayout passed as the parameter to the message's suggestion orientation and
	/// returns that same value.
	/// </summary>
	internal class SuggestionViewOrientationConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				var message = value as ITextMessage;
				var layout = parameter as StackLayout;
				if (layout != null && message!=null)
				{
					// The assignment expression both updates the layout and supplies the converted
					// value.
					return layout.Orientation = message.Suggestions.Orientation == SuggestionsOrientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
				}
			}
			// A null value, a non-message value or a missing layout gives Horizontal and leaves
			// any layout untouched.
			return StackOrientation.Horizontal;
		}
		
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Conversion is one-way; Horizontal is returned regardless of input.
			return StackOrientation.Horizontal;
		}
	}
}
