using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VALTETIA.Mobile.Views {

    public partial class LibraryPage : global::Xamarin.Forms.ContentPage {

        private sealed partial class aa {

            internal object LoadDataTemplate() {
                var collectionView = FindByName("TOCCollectionView3");

                var studentItem = new SwipeItem();
                // Item bindings resolve against the lesson, so the command path is rooted at the
                // collection view, whose BindingContext is the page's view model.
                studentItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowStudentLessonPageCommand", source: collectionView));
                // The parameter has no source, so it comes from the lesson bound to this card;
                // both actions pass the same Id and differ only in the command.
                studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                // The first value applies in the light theme and the second in the dark theme, so
                // both actions share one dark colour.
                studentItem.SetOnAppTheme<object>(SwipeItem.BackgroundColorProperty, FindResource("SystemTeal"), FindResource("SystemDark"));
                studentItem.Text = "S";

                var teacherItem = new SwipeItem();
                teacherItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowTeacherLessonPageCommand", source: collectionView));
                teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                teacherItem.SetOnAppTheme<object>(SwipeItem.BackgroundColorProperty, FindResource("SystemGreen"), FindResource("SystemDark"));
                teacherItem.Text = "T";

                var swipeItems = new SwipeItems();
                swipeItems.Add(studentItem);
                swipeItems.Add(teacherItem);

                var swipeView = new SwipeView();
                swipeView.IsVisible = true;
                // Right items are revealed by swiping the card towards the left.
                swipeView.RightItems = swipeItems;

                var frame = new Frame();
                frame.Padding = new Thickness(6, 5, 6, 0);
                frame.Style = (Style)FindResource("BaseFrame");
                frame.BorderColor = Color.Transparent;

                var grid = new Grid();
                grid.RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                };
                grid.ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                };
                // The touch effect is set on the grid, so the press animation scales the card
                // content inside the frame.
                grid.SetValue(TouchEffect.NativeAnimationProperty, true);
                grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

                var marker = new BoxView();
                Grid.SetColumn(marker, 0);
                // Spanning all three rows draws the marker as one vertical bar beside the topic,
                // lesson and date.
                Grid.SetRowSpan(marker, 3);
                marker.WidthRequest = 3d;
                marker.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("SystemTeal"), FindResource("SystemWhite"));
                grid.Children.Add(marker);

                var topicLabel = new Label();
                Grid.SetRow(topicLabel, 0);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));
                topicLabel.VerticalOptions = LayoutOptions.Start;
                topicLabel.Padding = new Thickness(10, 0, 0, 0);
                topicLabel.Style = (Style)FindResource("LabelSmall");
                topicLabel.FontSize = 13;
                topicLabel.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(topicLabel);

                var lessonLabel = new Label();
                Grid.SetRow(lessonLabel, 1);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, new Binding("LessonLabel"));
                lessonLabel.Style = (Style)FindResource("LabelSmall");
                lessonLabel.Padding = new Thickness(10, 0, 0, 0);
                lessonLabel.FontSize = 12;
                lessonLabel.HorizontalOptions = LayoutOptions.Start;
                lessonLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(lessonLabel);

                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 2);
                Grid.SetColumn(dateLabel, 1);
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
            /// Scopes are searched in the order of parentValues and the first match wins; null is
            /// returned when there are no parent values or no scope knows the name.
            /// </summary>
            private object FindByName(string name) {
                if (parentValues == null)
                    return null;
                foreach (var value in parentValues) {
                    if (value is BindableObject bindable) {
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// Element resources in parentValues are tried first, in that order, before the
            /// application dictionary. A missing key yields null, which the Style casts pass
            /// through unchanged.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var value in parentValues) {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                            return resource;
                    }
                }
                // Application.Current can be null before the app is created, so it is checked
                // before its resources are read.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;
                return null;
            }
        }
    }
}
