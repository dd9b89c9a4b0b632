#pragma warning disable CS0108, CS1957, CS0105, CS0436
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;
using Xamarin.CommunityToolkit.Effects;
namespace VALTETIA.Mobile.Views
{
    public partial class TOCPage : Xamarin.Forms.ContentPage
    {
        private sealed partial class TocItemTemplate
        {
            /// <summary>
            /// Builds one table-of-contents row per call, so each item gets its own view tree. The
            /// bindings resolve against the item's BindingContext, and every resource lookup must
            /// succeed here or the row fails to build.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var moreItem = new SwipeItem();
                // The light-theme color comes first and the dark-theme color second.
                moreItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, GetResource<Color>("SystemPurple"), GetResource<Color>("SystemDark"));
                moreItem.Text = ">>>";
                var swipeItems = new SwipeItems { moreItem };

                var swipeView = new SwipeView { RightItems = swipeItems };

                var frame = new Frame
                {
                    Padding = new Thickness(6, 5, 6, 0),
                    Style = GetResource<Style>("BaseFrame"),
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
                // Hides only the grid, not the swipe view or frame around it, so for a non-student
                // item the frame and swipe action still exist.
                grid.SetBinding(VisualElement.IsVisibleProperty, "IsStudent");
                grid.SetValue(TouchEffect.NativeAnimationProperty, true);
                grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

                var icon = new FontImageSource { FontFamily = "FAS" };
                icon.SetAppThemeColor(FontImageSource.ColorProperty, GetResource<Color>("SystemPurple"), GetResource<Color>("SystemWhite"));
                icon.Glyph = "\uF007";

                var image = new Image { HorizontalOptions = LayoutOptions.End };
                Grid.SetColumn(image, 0);
                // Spanning all three rows keeps the icon beside the topic, lesson and date lines
                // and centers it against them.
                Grid.SetRowSpan(image, 3);
                image.Source = icon;
                grid.Children.Add(image);

                var topicLabel = new Label();
                Grid.SetRow(topicLabel, 0);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, "Topic");
                topicLabel.VerticalOptions = LayoutOptions.Start;
                topicLabel.Padding = new Thickness(10, 0, 0, 0);
                topicLabel.Style = GetResource<Style>("LabelSmall");
                // Set after the style, so this size overrides any font size the style gives.
                topicLabel.FontSize = 13;
                topicLabel.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(topicLabel);

                var lessonLabel = new Label();
                Grid.SetRow(lessonLabel, 1);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                lessonLabel.Style = GetResource<Style>("LabelSmall");
                lessonLabel.Padding = new Thickness(10, 0, 0, 0);
                lessonLabel.FontSize = 12;
                lessonLabel.HorizontalOptions = LayoutOptions.Start;
                lessonLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(lessonLabel);

                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 2);
                Grid.SetColumn(dateLabel, 1);
                // The path is case-sensitive and must match the item's property name exactly as
                // written.
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                dateLabel.VerticalOptions = LayoutOptions.Start;
                dateLabel.Padding = new Thickness(10, 0, 0, 0);
                dateLabel.Style = GetResource<Style>("LabelMicro");
                grid.Children.Add(dateLabel);

                var stack = new StackLayout();
                // The grid's hidden state leaves this stack empty but still inside the frame.
                stack.Children.Add(grid);
                frame.Content = stack;
                swipeView.Content = frame;

                return new ViewCell { View = swipeView };
            }

            private static T GetResource<T>(string key)
            {
                // Throws KeyNotFoundException for a missing key and InvalidCastException for a
                // wrong type, so every key used above must exist in the application resources with
                // the requested type.
                return (T)Application.Current.Resources[key];
            }
        }
    }
}
