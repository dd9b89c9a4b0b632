using VALTETIA.Mobile.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VALTETIA.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TOCPage : ContentPage
{
	/// <summary>
	/// Looks in the page's own resources first, then the application's, so a page-level entry with
	/// the same key overrides the app-wide one.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
		{
			return value;
		}
		// Throws KeyNotFoundException if the key exists in neither dictionary; the Color and Style
		// casts at the call sites assume each key is defined.
		return Application.Current.Resources[key];
	}

	/// <summary>
	/// Builds a fresh cell each time, suitable as a list item template.
	/// </summary>
	private ViewCell CreateTocItemCell()
	{
		var swipeItem = new SwipeItem
		{
			Text = ">>>"
		};
		// The first colour applies in the light theme and the second in the dark theme, and it
		// switches automatically when the theme changes.
		swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemPink"), (Color)FindResource("SystemDark"));

		var swipeItems = new SwipeItems();
		swipeItems.Add(swipeItem);

		var grid = new Grid
		{
			RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto"),
			ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto")
		};
		// The binding makes the whole row visible only when the bound item's IsStudent is true.
		grid.SetBinding(VisualElement.IsVisibleProperty, "IsStudent");
		grid.SetValue(TouchEffect.NativeAnimationProperty, true);
		grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

		var iconSource = new FontImageSource
		{
			FontFamily = "FAS",
			Glyph = "\uF007"
		};
		iconSource.SetAppThemeColor(FontImageSource.ColorProperty, (Color)FindResource("SystemPink"), (Color)FindResource("SystemWhite"));

		var icon = new Image
		{
			HorizontalOptions = LayoutOptions.End,
			Source = iconSource
		};
		Grid.SetColumn(icon, 0);
		// The icon spans all three rows so the three labels stack beside it in column 1.
		Grid.SetRowSpan(icon, 3);
		grid.Children.Add(icon);

		var topicLabel = new Label
		{
			VerticalOptions = LayoutOptions.Start,
			Padding = new Thickness(10, 0, 0, 0),
			Style = (Style)FindResource("LabelSmall"),
			FontSize = 13,
			FontAttributes = FontAttributes.Bold
		};
		Grid.SetRow(topicLabel, 0);
		Grid.SetColumn(topicLabel, 1);
		topicLabel.SetBinding(Label.TextProperty, "Topic");
		grid.Children.Add(topicLabel);

		var lessonLabel = new Label
		{
			Style = (Style)FindResource("LabelSmall"),
			Padding = new Thickness(10, 0, 0, 0),
			FontSize = 12,
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Start
		};
		Grid.SetRow(lessonLabel, 1);
		Grid.SetColumn(lessonLabel, 1);
		lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
		grid.Children.Add(lessonLabel);

		var dateLabel = new Label
		{
			VerticalOptions = LayoutOptions.Start,
			Padding = new Thickness(10, 0, 0, 0),
			Style = (Style)FindResource("LabelMicro")
		};
		Grid.SetRow(dateLabel, 2);
		Grid.SetColumn(dateLabel, 1);
		// The binding path is case-sensitive, so the bound item must expose a property named
		// exactly "lDate".
		dateLabel.SetBinding(Label.TextProperty, "lDate");
		grid.Children.Add(dateLabel);

		var stack = new StackLayout();
		stack.Children.Add(grid);

		var frame = new Frame
		{
			Padding = new Thickness(6, 5, 6, 0),
			Style = (Style)FindResource("BaseFrame"),
			BorderColor = Color.Transparent,
			Content = stack
		};

		var swipeView = new SwipeView
		{
			RightItems = swipeItems,
			Content = frame
		};

		return new ViewCell
		{
			View = swipeView
		};
	}
}
