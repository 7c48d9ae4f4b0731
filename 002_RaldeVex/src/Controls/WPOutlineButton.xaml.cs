/*
 * Wraps an image, a label and a border, defined in the XAML part, in a Grid, and exposes their
 * source, text, colours and fill as bindable properties. Each CLR property reads and writes
 * through GetValue and SetValue. Each static propertyChanged callback casts the bindable back to
 * this control and copies the new value into the matching named child. The callbacks reach those
 * children, so InitializeComponent in the constructor must run before any value is set. A default
 * value never fires its callback, so a child keeps its XAML value until a different value is
 * assigned.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace elvotor.Controls;

public partial class WPOutlineButton : Grid
{
	/// <summary>
	/// Registered under the name "Source" to match the CLR property below, so XAML and bindings can
	/// use Source for the icon image.
	/// </summary>
	public static readonly BindableProperty ButtonIconProperty =
		BindableProperty.Create(
			propertyName: "Source",
			returnType: typeof(ImageSource),
			declaringType: typeof(WPOutlineButton),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: HandleButtonIconPropertyChanged);

	/// <summary>
	/// Defaults to TwoWay binding, but only the setter path updates ButtonLabel; text changed on
	/// the label itself is not copied back here.
	/// </summary>
	public static readonly BindableProperty ButtonTextProperty =
		BindableProperty.Create(
			propertyName: "Text",
			returnType: typeof(string),
			declaringType: typeof(WPOutlineButton),
			defaultValue: string.Empty,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: HandleTextPropertyChanged);

	/// <summary>
	/// A default of "#141414" differs from the black used for the stroke, so a button with no
	/// colours set has a near-black label inside a black outline on white.
	/// </summary>
	public static readonly BindableProperty ButtonTextColorProperty =
		BindableProperty.Create(
			propertyName: "TextColor",
			returnType: typeof(Color),
			declaringType: typeof(WPOutlineButton),
			defaultValue: Color.FromArgb("#141414"),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: HandleTextColorPropertyChanged);

	public static readonly BindableProperty ButtonStrokeColorProperty =
		BindableProperty.Create(
			propertyName: "StrokeColor",
			returnType: typeof(Color),
			declaringType: typeof(WPOutlineButton),
			defaultValue: Colors.Black,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: HandleStrokeColorPropertyChanged);

	public static readonly BindableProperty ButtonBackgroundColorProperty =
		BindableProperty.Create(
			propertyName: "BorderBackgroundColor",
			returnType: typeof(Color),
			declaringType: typeof(WPOutlineButton),
			defaultValue: Colors.White,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: HandleBackgroundColorPropertyChanged);

	/// <summary>
	/// InitializeComponent creates ButtonLabel, ButtonIcon and ButtonBorder, which every
	/// propertyChanged callback below dereferences.
	/// </summary>
	public WPOutlineButton()
	{
		InitializeComponent();
	}

	public ImageSource Source
	{
		get => (ImageSource)GetValue(ButtonIconProperty);
		set
		{
			SetValue(ButtonIconProperty, value);
		}
	}

	public string Text
	{
		get => (string)GetValue(ButtonTextProperty);
		set
		{
			SetValue(ButtonTextProperty, value);
			OnPropertyChanged(nameof(ButtonTextProperty));
		}
	}

	/// <summary>
	/// The cast lets null through, so binding a null Text clears the label rather than throwing.
	/// </summary>
	static void HandleTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((WPOutlineButton)bindable).ButtonLabel.Text = (string)newValue;
	}

	static void HandleButtonIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((WPOutlineButton)bindable).ButtonIcon.Source = (ImageSource)newValue;
	}

	public Color TextColor
	{
		get => (Color)GetValue(ButtonTextColorProperty);
		set
		{
			SetValue(ButtonTextColorProperty, value);
			OnPropertyChanged(nameof(ButtonTextColorProperty));
		}
	}

	static void HandleTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((WPOutlineButton)bindable).ButtonLabel.TextColor = (Color)newValue;
	}

	public Color StrokeColor
	{
		get => (Color)GetValue(ButtonStrokeColorProperty);
		set
		{
			SetValue(ButtonStrokeColorProperty, value);
			OnPropertyChanged(nameof(ButtonStrokeColorProperty));
		}
	}

	/// <summary>
	/// Stroke takes a Brush, so the Color is converted implicitly to a solid brush; a null colour
	/// yields no brush.
	/// </summary>
	static void HandleStrokeColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((WPOutlineButton)bindable).ButtonBorder.Stroke = (Color)newValue;
	}

	public Color BorderBackgroundColor
	{
		get => (Color)GetValue(ButtonBackgroundColorProperty);
		set
		{
			SetValue(ButtonBackgroundColorProperty, value);
			OnPropertyChanged(nameof(ButtonBackgroundColorProperty));
		}
	}

	/// <summary>
	/// Writes the fill of ButtonBorder, not of the Grid, so the colour stays inside the outline.
	/// </summary>
	static void HandleBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((WPOutlineButton)bindable).ButtonBorder.BackgroundColor = (Color)newValue;
	}
}
