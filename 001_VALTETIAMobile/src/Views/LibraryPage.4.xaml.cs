using VALTETIA.Mobile.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace VALTETIA.Mobile.Views
{
    public partial class LibraryPage : ContentPage
    {
		private sealed partial class y
		{
			internal object LoadDataTemplate()
			{
				var swipeView = new SwipeView { IsVisible = true };

				var studentItem = new SwipeItem
				{
					IconImageSource = new FontImageSource { FontFamily = "FAS", Glyph = "\uF007" }
				};
				// The command lives on the collection view's BindingContext, not on the item, so
				// the binding reaches out through the named TOCCollectionView1 instead of the
				// item's own context.
				studentItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowStudentLessonPageCommand", source: FindReference("TOCCollectionView1")));
				// The item's Id is passed as the parameter, so both commands receive which lesson
				// was swiped.
				studentItem.SetBinding(MenuItem.CommandParameterProperty, "Id");
				studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemTeal"), (Color)FindResource("SystemDark"));

				var teacherItem = new SwipeItem
				{
					IconImageSource = new FontImageSource { FontFamily = "FAS", Glyph = "\uF51C" }
				};
				teacherItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowTeacherLessonPageCommand", source: FindReference("TOCCollectionView1")));
				teacherItem.SetBinding(MenuItem.CommandParameterProperty, "Id");
				teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemGreen"), (Color)FindResource("SystemDark"));

				// Both actions sit on the right, so they are revealed by swiping the entry towards
				// the left.
				swipeView.RightItems = new SwipeItems { studentItem, teacherItem };

				var frame = new Frame
				{
					Padding = new Thickness(6, 5, 6, 0),
					Style = (Style)FindResource("BaseFrame"),
					BorderColor = Color.Transparent
				};

				var grid = new Grid
				{
					RowDefinitions =
					{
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
				// Native animation plus a 1.1 press scale give touch feedback on the whole grid,
				// not on one label.
				TouchEffect.SetNativeAnimation(grid, true);
				TouchEffect.SetPressedScale(grid, 1.1);

				var bar = new BoxView { WidthRequest = 3 };
				Grid.SetColumn(bar, 0);
				// The bar spans all three rows so it runs the full height of topic, label and
				// date.
				Grid.SetRowSpan(bar, 3);
				bar.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("SystemGreen"), (Color)FindResource("SystemWhite"));
				grid.Children.Add(bar);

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
				dateLabel.SetBinding(Label.TextProperty, "lDate");
				grid.Children.Add(dateLabel);

				frame.Content = grid;
				swipeView.Content = frame;
				return swipeView;
			}

			private object FindReference(string name)
			{
				// Searches parentValues in order and returns the first element whose name scope
				// holds the name, so an inner scope wins over an outer one; null if none matches.
				foreach (var parent in parentValues)
				{
					if (parent is Element element)
					{
						var found = element.FindByName<object>(name);
						if (found != null)
							return found;
					}
				}
				return null;
			}

			private object FindResource(string key)
			{
				// Parent resources are checked before application resources, so a key defined
				// closer to the page overrides the app-wide one.
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
						return value;
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;
				// A missing key returns null; the (Color) and (Style) casts at the call sites
				// would then fail, so every key used above must be defined somewhere.
				return null;
			}
		}
    }
}
