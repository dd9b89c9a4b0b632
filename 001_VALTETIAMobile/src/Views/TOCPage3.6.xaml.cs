using Xamarin.Forms;

namespace VALTETIA.Mobile.Views
{
    public partial class TOCPage3 : ContentPage
    {
        /// <summary>
        /// Builds one lesson card per call, so cells never share view instances. Visual order is
        /// set by column indexes, not by the order of Children: accent bar, then lesson label, then
        /// topic and date.
        /// </summary>
        private sealed class LessonCellTemplate
        {
            internal object LoadDataTemplate()
            {
                var lessonLabel = new Label
                {
                    Style = Application.Current.Resources["LabelSmall"] as Style,
                    FontSize = 12,
                    Padding = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                // Column 1 puts the label after the accent bar even though it is added to the grid
                // first.
                Grid.SetColumn(lessonLabel, 1);
                // Binding paths are case-sensitive strings and must match the item's property
                // names. A mismatch leaves the text empty without raising an error.
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");

                var accentBar = new BoxView
                {
                    WidthRequest = 3
                };
                Grid.SetColumn(accentBar, 0);
                // Teal in the light theme, white in the dark theme. The Color casts throw if
                // either resource is missing or is not a Color.
                accentBar.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)Application.Current.Resources["SystemTeal"],
                    (Color)Application.Current.Resources["SystemWhite"]);

                var topicLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Style = Application.Current.Resources["LabelSmall"] as Style,
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                topicLabel.SetBinding(Label.TextProperty, "Topic");

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Style = Application.Current.Resources["LabelMicro"] as Style
                };
                // Row 1 puts the date under the topic, which stays in the default row 0.
                Grid.SetRow(dateLabel, 1);
                // The path "lDate" must keep this exact casing.
                dateLabel.SetBinding(Label.TextProperty, "lDate");

                var topicGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Children =
                    {
                        topicLabel,
                        dateLabel
                    }
                };
                Grid.SetColumn(topicGrid, 2);

                var lessonLayoutGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Children =
                    {
                        lessonLabel,
                        accentBar,
                        topicGrid
                    }
                };

                // A bottom padding of 0 lets adjacent cards sit close together.
                var viewCell = new ViewCell
                {
                    View = new Frame
                    {
                        Padding = new Thickness(6, 5, 6, 0),
                        Style = Application.Current.Resources["BaseFrame"] as Style,
                        BorderColor = Color.Transparent,
                        Content = lessonLayoutGrid
                    }
                };

                return viewCell;
            }
        }
    }
}
