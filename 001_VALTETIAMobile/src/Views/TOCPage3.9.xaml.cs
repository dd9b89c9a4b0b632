using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VALTETIA.Mobile.Views
{
    public partial class TOCPage3
    {
        private sealed partial class bx
        {
            internal object LoadDataTemplate()
            {
                var swipeItem = new SwipeItem { Text = ">>>" };
                // The swipe background follows the theme too: SystemPurple in light mode,
                // SystemDark in dark mode.
                swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemPurple"), (Color)FindResource("SystemDark"));

                var frame = new Frame
                {
                    Padding = new Thickness(6d, 5d, 6d, 0d),
                    Style = (Style)FindResource("BaseFrame"),
                    BorderColor = Color.Transparent
                };

                // All four columns are Auto, so each one is only as wide as its content. Column 3
                // has no child and adds no width.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // Pressing the row grows it to 110% of its size, using the platform's own touch
                // animation where there is one.
                TouchEffect.SetNativeAnimation(grid, true);
                TouchEffect.SetPressedScale(grid, 1.1d);

                var lessonLabel = new Label();
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                lessonLabel.Style = (Style)FindResource("LabelSmall");
                lessonLabel.FontSize = 12d;
                // The 10-unit left padding keeps the label clear of the marker bar.
                lessonLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
                lessonLabel.HorizontalOptions = LayoutOptions.Start;
                lessonLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(lessonLabel);

                var marker = new BoxView();
                Grid.SetColumn(marker, 0);
                marker.WidthRequest = 3d;
                // Light theme uses SystemPurple and dark theme uses SystemWhite, so the 3-unit bar
                // in column 0 stays visible on either background.
                marker.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("SystemPurple"), (Color)FindResource("SystemWhite"));
                grid.Children.Add(marker);

                var textGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // Topic sits in row 0 and the date in row 1, stacked to the right of the lesson
                // label.
                Grid.SetColumn(textGrid, 2);

                var topicLabel = new Label();
                topicLabel.SetBinding(Label.TextProperty, "Topic");
                topicLabel.VerticalOptions = LayoutOptions.Start;
                topicLabel.Style = (Style)FindResource("LabelSmall");
                topicLabel.FontSize = 13d;
                topicLabel.FontAttributes = FontAttributes.Bold;
                textGrid.Children.Add(topicLabel);

                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                dateLabel.VerticalOptions = LayoutOptions.Start;
                dateLabel.Style = (Style)FindResource("LabelMicro");
                textGrid.Children.Add(dateLabel);

                grid.Children.Add(textGrid);
                frame.Content = grid;

                var swipeView = new SwipeView
                {
                    RightItems = new SwipeItems { swipeItem },
                    Content = frame
                };

                var cell = new ViewCell();
                // Gives each cell its own name scope, so every row made from this template keeps
                // its names apart from other rows.
                NameScope.SetNameScope(cell, new NameScope());
                cell.View = swipeView;
                return cell;
            }

            /// <summary>
            /// Searches parentValues in order, so the first element whose own Resources hold the
            /// key wins; application resources are only a fallback. Returns null when neither has
            /// the key, which makes the (Color) casts above throw and the (Style) casts yield null.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                return null;
            }
        }
    }
}
