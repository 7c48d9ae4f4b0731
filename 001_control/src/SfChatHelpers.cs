/*
 * Stateless extension and factory helpers for the chat control's views. GetBorderShape turns the
 * chat's MessageShape, the message sender and the list's flow direction into a bubble corner
 * radius. GetDesiredParent walks up the element tree to an ancestor of a requested type.
 * ShouldApplyBackgroundFromResources checks whether a style keyed by message type, found in page,
 * navigation or application resources, sets BackgroundColor. GetPickerPopup returns a
 * preconfigured SfPopup that the caller fills and shows.
 */
using System;
using System.Linq;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.Picker;

namespace Syncfusion.Maui.Chat
{
	/// <summary>
	/// Helper class for Syncfusion.Maui.Chat.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ApiDesign", "RS0016:Add public types and members to the declared API", Justification = "<Pending>")]
	internal static class SfChatHelpers
	{
        /// <summary>
        /// Get design for the corner.
        /// </summary>
        /// <param name="chat">Current <see cref="SfChat"/>.</param>
        /// <param name="messageSender">Indicates whether user send the message or someone sent the user.</param>
        /// <param name="size">Size of the design.</param>
        /// <returns>Design for the corner.</returns>
        internal static Microsoft.Maui.CornerRadius GetBorderShape(this SfChat chat, string messageSender, double size = 8)
        {
            // CornerRadius takes top-left, top-right, bottom-left, bottom-right, so the single 0
            // picks the bubble's pointed corner; with size 8, outgoing left-to-right gives
            // (8,8,8,0), a square bottom-right corner.
            if (chat.MessageShape == MessageShape.TearDrop)
            {
                // The comparison is case-sensitive, so any sender other than exactly "Outgoing" is
                // drawn as incoming; messageSender must not be null.
                if (messageSender.Equals("Outgoing"))
                {
                    return chat.ChatListView.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft ? new Microsoft.Maui.CornerRadius(0, size, size, size) : new Microsoft.Maui.CornerRadius(size, size, size, 0);
                }
                else
                {
                    // Incoming left-to-right squares the top-left corner, and right-to-left
                    // squares the bottom-right one.
                    return chat.ChatListView.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft ? new Microsoft.Maui.CornerRadius(size, size, size, 0) : new Microsoft.Maui.CornerRadius(0, size, size, size);
                }
            }
            else if (chat.MessageShape == MessageShape.RoundedRectangle)
            {
                return new Microsoft.Maui.CornerRadius(size);
            }
            else if (chat.MessageShape == MessageShape.DualTearDrop)
            {
                // DualTearDrop ignores sender and flow direction and always squares the top-left
                // and bottom-right corners.
                return new Microsoft.Maui.CornerRadius(0, size, size, 0);
            }

            // Any other shape value yields fully square corners.
            return new Microsoft.Maui.CornerRadius(0);
        }

        /// <summary>
        /// Get the parent view.
        /// </summary>
        internal static Microsoft.Maui.Controls.View? GetDesiredParent(this Microsoft.Maui.Controls.View childView, Type typeOfParent)
        {
            var parent = childView.Parent;
            // The loop stops on an ancestor whose exact type matches, or, after each step up, on
            // one whose direct base type matches; the first parent's base type is never tested.
            while (parent != null && parent.GetType() != typeOfParent) 
            {
                parent = parent.Parent;
                if (parent?.GetType().BaseType == typeOfParent)
                {
                    break;
                }
            }

            // Returns null when no ancestor matches or the match is not a View.
            return parent as Microsoft.Maui.Controls.View;
        }

        /// <summary>
        /// Determines whether background color should be applied from resources.
        /// </summary>
        /// <param name="typeOfMessage">The type of message.</param>
        /// <returns>
        /// A value indicating whether background color should be applied from resources.
        /// </returns>
        internal static bool ShouldApplyBackgroundFromResources(string typeOfMessage)
        {
            // Only the page of the application's first window is consulted.
            if (Microsoft.Maui.IPlatformApplication.Current?.Application is Microsoft.Maui.Controls.Application app &&
                app.Windows[0] is Microsoft.Maui.Controls.Window window &&
                window.Page is Microsoft.Maui.Controls.Page page)
            {
                // Lookup order: the page's own resources, then the current page of a
                // NavigationPage, then the application; once a key is found at one level, a style
                // without a BackgroundColor setter returns false without checking later levels.
                if (page.Resources.ContainsKey(typeOfMessage))
                {
                    if (page.Resources[typeOfMessage] is Microsoft.Maui.Controls.Style style &&
                        style.Setters.Any(x => x.Property.PropertyName == Microsoft.Maui.Controls.View.BackgroundColorProperty.PropertyName))
                    {
                        return true;
                    }
                }
                else if (page.GetType() == typeof(Microsoft.Maui.Controls.NavigationPage))
                {
                    // The exact type check means a subclass of NavigationPage goes to the
                    // application lookup instead of its current page.
                    if (page is Microsoft.Maui.Controls.NavigationPage navPage && navPage.CurrentPage.Resources.ContainsKey(typeOfMessage))
                    {
                        if (navPage.CurrentPage.Resources[typeOfMessage] is Microsoft.Maui.Controls.Style style &&
                            style.Setters.Any(x => x.Property.PropertyName == Microsoft.Maui.Controls.View.BackgroundColorProperty.PropertyName))
                        {
                            return true;
                        }
                    }
                    else if (app.Resources.ContainsKey(typeOfMessage))
                    {
                        if (app.Resources[typeOfMessage] is Microsoft.Maui.Controls.Style style &&
                            style.Setters.Any(x => x.Property.PropertyName == Microsoft.Maui.Controls.View.BackgroundColorProperty.PropertyName))
                        {
                            return true;
                        }
                    }
                }
                else if (app.Resources.ContainsKey(typeOfMessage))
                {
                    if (app.Resources[typeOfMessage] is Microsoft.Maui.Controls.Style style &&
                        style.Setters.Any(x => x.Property.PropertyName == Microsoft.Maui.Controls.View.BackgroundColorProperty.PropertyName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        internal static SfPopup GetPickerPopup(Microsoft.Maui.Controls.View? relativeView = null)
        {
            // The popup has no header, sizes itself to its content both ways and aligns below
            // relativeView when one is given; the caller supplies content and opens it.
            var popup = new SfPopup();
            popup.ShowHeader = false;
            popup.AutoSizeMode = PopupAutoSizeMode.Both;
            popup.RelativeView = null != relativeView ? relativeView : null;
            popup.RelativePosition = PopupRelativePosition.AlignBottom;
            popup.ShowOverlayAlways = false;
            popup.PopupStyle.CornerRadius = 16;
            popup.PopupStyle.HasShadow = true;
            return popup;
        }
    }
}
