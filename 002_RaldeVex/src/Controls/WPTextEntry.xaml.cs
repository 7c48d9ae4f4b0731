/*
 * Wraps an Entry in a StackLayout and exposes its placeholder, text and password masking as
 * bindable properties, each forwarded to TypeAreaEntry by a static callback. Text also flows back:
 * EntryText_TextChanged copies the entry's new text into Text, whose callback writes it into the
 * entry again. That round trip stops because an unchanged bindable value fires no callback and an
 * Entry raises no TextChanged when given identical text. EntryText_Focused relays focus through
 * TextFieldFocused.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace elvotor.Controls;

public partial class WPTextEntry : StackLayout
{
	#region BindableProperties
	public static readonly BindableProperty PlaceHolderProperty =
	BindableProperty.Create(
		propertyName: "PlaceHolder",
		returnType: typeof(string),
		declaringType: typeof(WPTextEntry),
		defaultValue: string.Empty,
		defaultBindingMode: BindingMode.OneWay,
		propertyChanged: HandlePlaceHolderPropertyChanged);

	public static readonly BindableProperty TextProperty =
		BindableProperty.Create(
			propertyName: "Text",
			returnType: typeof(string),
			declaringType: typeof(WPTextEntry),
			defaultValue: string.Empty,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: HandleTextPropertyChanged);

	public static readonly BindableProperty IsPasswordProperty =
		BindableProperty.Create(
			propertyName: nameof(IsPassword),
			returnType: typeof(bool),
			declaringType: typeof(WPTextEntry),
			defaultValue: false,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: IsPasswordPropertyChanged);
	#endregion

	/// <summary>
	/// Raised with the inner entry as sender and the original FocusEventArgs as arguments.
	/// </summary>
	public event EventHandler TextFieldFocused;

	public WPTextEntry()
	{
		InitializeComponent();
	}

	public string PlaceHolder
	{
		get => (string)GetValue(PlaceHolderProperty);
		set
		{
			SetValue(PlaceHolderProperty, value);
		}
	}

	public string Text
	{
		get => (string)GetValue(TextProperty);
		set
		{
			SetValue(TextProperty, value);
			OnPropertyChanged(nameof(TextProperty));
		}
	}

	public bool IsPassword
	{
		get => (bool)GetValue(IsPasswordProperty);
		set
		{
			SetValue(IsPasswordProperty, value);
		}
	}

	static void IsPasswordPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((WPTextEntry)bindable).TypeAreaEntry.IsPassword = (bool)newValue;
	}

	static void HandleTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((WPTextEntry)bindable).TypeAreaEntry.Text = (string)newValue;
	}

	static void HandlePlaceHolderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((WPTextEntry)bindable).TypeAreaEntry.Placeholder = (string)newValue;
	}

	/// <summary>
	/// Typing "ab" after "a" sets Text to "ab", and the callback then assigns "ab" to an entry that
	/// already holds it, so no second event fires.
	/// </summary>
	void EntryText_TextChanged(object sender, TextChangedEventArgs e)
	{
		Text = e.NewTextValue;
	}

	void EntryText_Focused(object sender, FocusEventArgs e)
	{
		// The null-conditional call makes a focus event with no subscribers a no-op.
		TextFieldFocused?.Invoke(sender, e);
	}
}
