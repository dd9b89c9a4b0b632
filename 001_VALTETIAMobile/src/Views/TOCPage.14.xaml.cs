using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
	public partial class TOCPage
	{
		private sealed partial class bj
		{
			internal object LoadDataTemplate()
			{
				var frame = new Frame
				{
					Padding = new Thickness(6d, 5d, 6d, 0d)
				};
				frame.Style = (Style)FindResource("BaseFrame");
				frame.BorderColor = Color.Transparent;

				var grid = new Grid
				{
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};
				// Binding IsVisible on the grid hides every detail row for non-teachers while the
				// frame and its padding still render.
				grid.SetBinding(VisualElement.IsVisibleProperty, "IsTeacher");

				var accentBar = new BoxView();
				Grid.SetColumn(accentBar, 0);
				// The bar spans only the first three rows, so the date row sits beside no accent.
				Grid.SetRowSpan(accentBar, 3);
				accentBar.WidthRequest = 3d;
				object darkColor = FindResource("SystemWhite");
				object lightColor = FindResource("Primary");
				// SetOnAppTheme takes the light value first and the dark value second, so Primary
				// shows in light theme and SystemWhite in dark, whatever the local names say.
				accentBar.SetOnAppTheme(VisualElement.BackgroundColorProperty, lightColor, darkColor);
				grid.Children.Add(accentBar);

				var lessonLabel = new Label();
				Grid.SetRow(lessonLabel, 0);
				Grid.SetColumn(lessonLabel, 1);
				lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
				// Explicit FontSize and FontAttributes are set after the style and override its
				// values for this label.
				lessonLabel.Style = (Style)FindResource("LabelSmall");
				lessonLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
				lessonLabel.FontSize = 12d;
				lessonLabel.FontAttributes = FontAttributes.Bold;
				lessonLabel.HorizontalOptions = LayoutOptions.Start;
				lessonLabel.VerticalOptions = LayoutOptions.Start;
				grid.Children.Add(lessonLabel);

				var topicLabel = new Label();
				Grid.SetRow(topicLabel, 1);
				Grid.SetColumn(topicLabel, 1);
				topicLabel.SetBinding(Label.TextProperty, "Topic");
				topicLabel.VerticalOptions = LayoutOptions.Start;
				topicLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
				topicLabel.Style = (Style)FindResource("LabelSmall");
				topicLabel.FontSize = 13d;
				topicLabel.FontAttributes = FontAttributes.Bold;
				grid.Children.Add(topicLabel);

				var aimLabel = new Label();
				Grid.SetRow(aimLabel, 2);
				Grid.SetColumn(aimLabel, 1);
				aimLabel.SetBinding(Label.TextProperty, "LessonAim");
				aimLabel.Style = (Style)FindResource("LabelSmall");
				aimLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
				aimLabel.FontSize = 12d;
				aimLabel.HorizontalOptions = LayoutOptions.Start;
				aimLabel.VerticalOptions = LayoutOptions.Start;
				grid.Children.Add(aimLabel);

				var dateLabel = new Label();
				Grid.SetRow(dateLabel, 3);
				Grid.SetColumn(dateLabel, 1);
				dateLabel.SetBinding(Label.TextProperty, "lDate");
				dateLabel.VerticalOptions = LayoutOptions.Start;
				dateLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
				dateLabel.Style = (Style)FindResource("LabelMicro");
				grid.Children.Add(dateLabel);

				frame.Content = grid;

				var stack = new StackLayout();
				stack.Children.Add(frame);

				// ListView templates must return a Cell, so the frame is wrapped in a StackLayout
				// inside a ViewCell.
				var cell = new ViewCell();
				cell.View = stack;
				return cell;
			}

			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						// Resources are checked only on providers that already created them, so
						// reading them does not force an empty dictionary into being; the first
						// parent holding the key wins.
						if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out object value))
							return value;
					}
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
					return appValue;
				// A missing key fails loudly here instead of yielding null, which the Style casts
				// would silently accept.
				throw new XamlParseException($"StaticResource not found for key {key}");
			}
		}
	}
}
