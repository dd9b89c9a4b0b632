#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable RCS1036, RCS1213 // Remove unused member declaration.

using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VALTETIA.Mobile.Views
{
	/// <summary>
	/// Defines the <see cref="LibraryPage" />
	/// </summary>
	public partial class LibraryPage : ContentPage
	{
		private sealed partial class LessonItemTemplate
		{
			/// <summary>
			/// Builds one card per lesson: a SwipeView with student and teacher actions on the
			/// right, wrapping a framed grid of accent bar, topic, lesson label and date.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var swipeView = new SwipeView { IsVisible = true };
				// Resolved once per template load; if the name is not found, the source is null
				// and the command bindings on both swipe items have nothing to bind to.
				var tocCollectionView = FindByName("TOCCollectionView2");

				var rightItems = new SwipeItems();

				var studentItem = new SwipeItem();
				// The command lives on the collection view's BindingContext, not on the lesson
				// item, so the binding source is the named collection view while the parameter
				// below binds to the item's own Id.
				studentItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowStudentLessonPageCommand", source: tocCollectionView));
				studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
				// The first colour applies in the light theme and the second in the dark theme;
				// both actions share the dark colour.
				studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemTeal"), (Color)FindResource("SystemDark"));
				studentItem.Text = "S";
				rightItems.Add(studentItem);

				var teacherItem = new SwipeItem();
				teacherItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowTeacherLessonPageCommand", source: tocCollectionView));
				teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
				teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemGreen"), (Color)FindResource("SystemDark"));
				teacherItem.Text = "T";
				rightItems.Add(teacherItem);

				swipeView.RightItems = rightItems;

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
				TouchEffect.SetNativeAnimation(grid, true);
				TouchEffect.SetPressedScale(grid, 1.1d);

				var accentBar = new BoxView { WidthRequest = 3d };
				Grid.SetColumn(accentBar, 0);
				// Spans all three text rows so the bar runs the full height of the card.
				Grid.SetRowSpan(accentBar, 3);
				accentBar.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("SystemPink"), (Color)FindResource("SystemWhite"));
				grid.Children.Add(accentBar);

				var topicLabel = new Label();
				Grid.SetRow(topicLabel, 0);
				Grid.SetColumn(topicLabel, 1);
				topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));
				topicLabel.VerticalOptions = LayoutOptions.Start;
				topicLabel.Padding = new Thickness(10, 0, 0, 0);
				topicLabel.Style = (Style)FindResource("LabelSmall");
				topicLabel.FontSize = 13d;
				topicLabel.FontAttributes = FontAttributes.Bold;
				grid.Children.Add(topicLabel);

				var lessonLabel = new Label();
				Grid.SetRow(lessonLabel, 1);
				Grid.SetColumn(lessonLabel, 1);
				lessonLabel.SetBinding(Label.TextProperty, new Binding("LessonLabel"));
				lessonLabel.Style = (Style)FindResource("LabelSmall");
				lessonLabel.Padding = new Thickness(10, 0, 0, 0);
				lessonLabel.FontSize = 12d;
				lessonLabel.HorizontalOptions = LayoutOptions.Start;
				lessonLabel.VerticalOptions = LayoutOptions.Start;
				grid.Children.Add(lessonLabel);

				var dateLabel = new Label();
				Grid.SetRow(dateLabel, 2);
				Grid.SetColumn(dateLabel, 1);
				// The binding path is case-sensitive and must match the item's property name
				// exactly.
				dateLabel.SetBinding(Label.TextProperty, new Binding("lDate"));
				dateLabel.VerticalOptions = LayoutOptions.Start;
				dateLabel.Padding = new Thickness(10, 0, 0, 0);
				dateLabel.Style = (Style)FindResource("LabelMicro");
				grid.Children.Add(dateLabel);

				frame.Content = grid;
				swipeView.Content = frame;
				return swipeView;
			}

			/// <summary>
			/// Walks parentValues in order and returns the first match from any ancestor's name
			/// scope, so a nearer scope that defines the same name wins; null when no scope has it.
			/// </summary>
			private object FindByName(string name)
			{
				foreach (var parent in parentValues)
				{
					if (parent is BindableObject bindable
						&& NameScope.GetNameScope(bindable) is INameScope scope
						&& scope.FindByName(name) is object found)
					{
						return found;
					}
				}

				return null;
			}

			/// <summary>
			/// Looks in each ancestor's Resources first, then falls back to the application's
			/// dictionary; returns null if the key exists nowhere, which makes the (Color) and
			/// (Style) casts at the call sites throw.
			/// </summary>
			private object FindResource(string key)
			{
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element
						&& element.Resources != null
						&& element.Resources.TryGetValue(key, out var value))
					{
						return value;
					}
				}

				return Application.Current.Resources.TryGetValue(key, out var appValue) ? appValue : null;
			}
		}
	}
}
#pragma warning restore IDE1006 // Naming Styles
#pragma warning restore RCS1036, RCS1213 // Remove unused member declaration.
