using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VALTETIA.Mobile.Views
{
    public partial class LibraryPage : ContentPage
    {
        private sealed partial class LessonItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var swipeView = new SwipeView();
                // Gives each generated row its own name scope, so named elements in one row cannot
                // clash with those in another.
                NameScope.SetNameScope(swipeView, new NameScope());
                swipeView.IsVisible = true;

                var studentItem = new SwipeItem();
                // The command lives on the page's view model and is reached through the named
                // collection view's BindingContext. The parameter, though, binds to the row item's
                // Id, so both swipe actions pass the lesson's identity.
                studentItem.SetBinding(MenuItem.CommandProperty,
                    new Binding("BindingContext.ShowStudentLessonPageCommand", source: FindByName("TOCCollectionView4")));
                studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                // In light theme the two actions get different colours. In dark theme both use
                // SystemDark, and only the "S" and "T" text tells them apart.
                studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)FindResource("SystemTeal"), (Color)FindResource("SystemDark"));
                studentItem.Text = "S";

                var teacherItem = new SwipeItem();
                teacherItem.SetBinding(MenuItem.CommandProperty,
                    new Binding("BindingContext.ShowTeacherLessonPageCommand", source: FindByName("TOCCollectionView4")));
                teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)FindResource("SystemGreen"), (Color)FindResource("SystemDark"));
                teacherItem.Text = "T";

                var swipeItems = new SwipeItems();
                swipeItems.Add(studentItem);
                swipeItems.Add(teacherItem);
                // Adding items in this order puts student before teacher in the revealed tray.
                swipeView.RightItems = swipeItems;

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
                // NativeAnimation and a PressedScale above 1 make the whole row grow slightly when
                // pressed.
                grid.SetValue(TouchEffect.NativeAnimationProperty, true);
                grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

                var accentBar = new BoxView { WidthRequest = 3 };
                Grid.SetColumn(accentBar, 0);
                // Spanning all three rows lets the 3-unit bar run the full height beside the
                // topic, label and date.
                Grid.SetRowSpan(accentBar, 3);
                accentBar.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindResource("SystemPurple"), (Color)FindResource("SystemWhite"));
                grid.Children.Add(accentBar);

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
                topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));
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
                lessonLabel.SetBinding(Label.TextProperty, new Binding("LessonLabel"));
                grid.Children.Add(lessonLabel);

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Style = (Style)FindResource("LabelMicro")
                };
                Grid.SetRow(dateLabel, 2);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, new Binding("lDate"));
                grid.Children.Add(dateLabel);

                frame.Content = grid;
                swipeView.Content = frame;
                return swipeView;
            }

            private object FindByName(string name)
            {
                // Walks the ancestors in parentValues order, so the nearest name scope that knows
                // the name wins. A scope lookup that finds nothing does not stop the search.
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable
                        && NameScope.GetNameScope(bindable)?.FindByName(name) is object found)
                        return found;
                }
                // No ancestor scope holds the name. A Binding given a null source falls back to
                // the item's BindingContext, so the command path would then resolve against the
                // row item.
                return null;
            }

            private object FindResource(string key)
            {
                // Resources set on an ancestor win over application resources, and the nearest
                // ancestor goes first.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element
                        && element.Resources != null
                        && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Last resort. The indexer throws KeyNotFoundException for a key no scope defines,
                // so every key used here must exist at app level or on an ancestor.
                return Application.Current.Resources[key];
            }
        }
    }
}
