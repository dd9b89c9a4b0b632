using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Models;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\TOCPage3.xaml")]
    public partial class TOCPage3 : ContentPage
    {
        TOCPageViewModel3 viewModel;
        public TOCPage3()
        {
            // The view model is assigned before InitializeComponent so that bindings in the XAML
            // resolve against it on first load.
            BindingContext = viewModel = new TOCPageViewModel3();
            InitializeComponent();
    }

        private sealed class LessonCellTemplate
        {
            /// <summary>
            /// Throws KeyNotFoundException if the key is missing from application resources, and
            /// the casts around it throw if the entry has a different type.
            /// </summary>
            static object Resource(string key) => Application.Current.Resources[key];

            /// <summary>
            /// Builds a fresh cell tree on each call, so cells never share views; the bindings
            /// resolve against each item's own BindingContext.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var swipeItem = new SwipeItem { Text = ">>>" };
                // The swipe action is green in the light theme and uses the dark colour in the
                // dark theme.
                swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)Resource("SystemGreen"),
                    (Color)Resource("SystemDark"));

                var swipeItems = new SwipeItems();
                swipeItems.Add(swipeItem);

                var lessonLabel = new Label
                {
                    Style = (Style)Resource("LabelSmall"),
                    Padding = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                // The lesson label is added before the side bar but sits in column 1, so the bar
                // still draws to its left.
                Grid.SetColumn(lessonLabel, 1);

                var sideBar = new BoxView { WidthRequest = 3 };
                sideBar.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)Resource("SystemGreen"),
                    (Color)Resource("SystemWhite"));
                Grid.SetColumn(sideBar, 0);

                var topicLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Style = (Style)Resource("LabelSmall"),
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                topicLabel.SetBinding(Label.TextProperty, "Topic");

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Style = (Style)Resource("LabelMicro")
                };
                // The binding path is case-sensitive and must match the item's property name
                // exactly.
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                Grid.SetRow(dateLabel, 1);

                var detailsGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                Grid.SetColumn(detailsGrid, 2);
                detailsGrid.Children.Add(topicLabel);
                detailsGrid.Children.Add(dateLabel);

                // Four Auto columns: bar, label, details; the fourth is empty, so cards size to
                // content rather than filling the row.
                var cardGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // TouchEffect settings on a plain Grid have no effect until the effect is
                // attached; NativeAnimation = true uses the platform press animation, and a
                // pressed scale of 1.1 grows the card by 10% while it is held.
                cardGrid.SetValue(TouchEffect.NativeAnimationProperty, true);
                cardGrid.SetValue(TouchEffect.PressedScaleProperty, 1.1);
                cardGrid.Children.Add(lessonLabel);
                cardGrid.Children.Add(sideBar);
                cardGrid.Children.Add(detailsGrid);

                var frame = new Frame
                {
                    Padding = new Thickness(6, 5, 6, 0),
                    Style = (Style)Resource("BaseFrame"),
                    BorderColor = Color.Transparent,
                    Content = cardGrid
                };

                var swipeView = new SwipeView
                {
                    IsVisible = true,
                    RightItems = swipeItems,
                    Content = frame
                };

                return new ViewCell { View = swipeView };
            }
        }
    }
}
