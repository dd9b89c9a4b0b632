using VALTETIA.SharedLibrary.Models;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace VALTETIA.Mobile.Views
{
    public partial class TOCPage2 : ContentPage
    {
        private sealed partial class LessonCellTemplate
        {
            /// <summary>
            /// Builds one cell per lesson: a SwipeView wrapping a themed Frame whose grid holds a
            /// side bar in column 0 and four stacked labels in column 1. Returns a ViewCell, so it
            /// suits a ListView item template.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var swipeItem = new SwipeItem
                {
                    Text = ">>>"
                };
                // First colour is used in light theme, second in dark, and it follows theme
                // changes at run time.
                swipeItem.SetOnAppTheme(SwipeItem.BackgroundColorProperty, Resource("SystemPurple"), Resource("SystemDark"));

                var swipeItems = new SwipeItems();
                swipeItems.Add(swipeItem);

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
                TouchEffect.SetNativeAnimation(grid, true);
                // Scales the whole card to 110% while it is pressed.
                TouchEffect.SetPressedScale(grid, 1.1);

                var sideBar = new BoxView
                {
                    WidthRequest = 3d
                };
                Grid.SetColumn(sideBar, 0);
                // Spans rows 0 to 2 only, so the bar runs beside label, topic and aim but stops
                // above the date row.
                Grid.SetRowSpan(sideBar, 3);
                sideBar.SetOnAppTheme(VisualElement.BackgroundColorProperty, Resource("SystemPurple"), Resource("SystemWhite"));
                grid.Children.Add(sideBar);

                var lessonLabel = new Label
                {
                    Style = (Style)Resource("LabelSmall"),
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    FontSize = 12d,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(lessonLabel, 0);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                grid.Children.Add(lessonLabel);

                var topicLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    Style = (Style)Resource("LabelSmall"),
                    FontSize = 13d,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetRow(topicLabel, 1);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, "Topic");
                grid.Children.Add(topicLabel);

                var aimLabel = new Label
                {
                    Style = (Style)Resource("LabelSmall"),
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    FontSize = 12d,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(aimLabel, 2);
                Grid.SetColumn(aimLabel, 1);
                aimLabel.SetBinding(Label.TextProperty, "LessonAim");
                grid.Children.Add(aimLabel);

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    Style = (Style)Resource("LabelMicro")
                };
                Grid.SetRow(dateLabel, 3);
                Grid.SetColumn(dateLabel, 1);
                // Binding paths are plain strings matched against the item's property names,
                // case-sensitively; a renamed or missing property leaves the label empty without
                // an error.
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                grid.Children.Add(dateLabel);

                var frame = new Frame
                {
                    Padding = new Thickness(6d, 5d, 6d, 0d),
                    Style = (Style)Resource("BaseFrame"),
                    BorderColor = Color.Transparent,
                    Content = grid
                };

                // Right items are revealed by swiping the card from right to left.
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

            /// <summary>
            /// Looks a key up only in the application-level dictionary, so page or control
            /// resources are not seen. Returns null when there is no running Application or the key
            /// is missing; the (Style) casts then give a null Style, and SetOnAppTheme receives
            /// null for that theme.
            /// </summary>
            private static object Resource(string key)
            {
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
                    return value;
                return null;
            }
        }
    }
}
