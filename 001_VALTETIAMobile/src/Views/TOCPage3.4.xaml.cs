using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace VALTETIA.Mobile.Views
{
    public partial class TOCPage3 : ContentPage
    {
        
        /// <summary>
        /// Builds the row template for the lesson list: a swipeable frame holding a four-column
        /// grid of divider line, lesson label and a topic/date stack. Column 3 is declared but
        /// never filled.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // The factory runs once per created cell, so every row gets its own controls and its
            // own bindings against that row's item.
            return new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell();

                var swipeView = new SwipeView();

                var swipeItems = new SwipeItems();
                var swipeItem = new SwipeItem();

                // Pink in light mode, dark in dark mode; the casts throw if a resource key holds a
                // value of another type.
                swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color) GetStaticResource("SystemPink"), (Color) GetStaticResource("SystemDark"));

                swipeItem.Text = ">>>";
                swipeItems.Add(swipeItem);
                // RightItems are revealed by swiping the row from right to left.
                swipeView.RightItems = swipeItems;

                var frame = new Frame
                {
                    Padding = new Thickness(6, 5, 6, 0),
                    Style = (Style) GetStaticResource("BaseFrame"),
                    BorderColor=Color.Transparent
                    
                       
                };

                var grid = new Grid()
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                // TouchEffect properties are attached properties, so they are set through
                // SetValue; a PressedScale of 1.1 enlarges the grid by ten percent while it is
                // pressed.
                grid.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.NativeAnimationProperty, true);
                grid.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.PressedScaleProperty, 1.1);

                var lesson = new Label()
                {
                    Style = (Style) GetStaticResource("LabelSmall"),
                    FontSize = 12,
                    Padding = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                // Column 1 puts the label to the right of the divider line in column 0, even
                // though it is added to the grid first.
                lesson.SetValue(Grid.ColumnProperty, 1);
                lesson.SetBinding(Label.TextProperty, new Binding("LessonLabel"));
                grid.Children.Add(lesson);

                var line1 = new BoxView()
                {
                    WidthRequest = 3
                };
                line1.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color) GetStaticResource("SystemPink"), (Color) GetStaticResource("SystemWhite"));
                line1.SetValue(Grid.ColumnProperty, 0);
                grid.Children.Add(line1);

                var topic = new Label()
                {
                    Style = (Style) GetStaticResource("LabelSmall"), FontSize = 13,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.Start
                };
                topic.SetBinding(Label.TextProperty, new Binding("Topic"));
               
                var datePassed = new Label()
            {
                Style = (Style) GetStaticResource("LabelMicro"),
                VerticalOptions = LayoutOptions.Start,
            };


            // The binding path is case-sensitive, so the item must expose a property named exactly
            // "lDate".
            datePassed.SetBinding(Label.TextProperty, new Binding("lDate"));

            var topicGrid = new Grid()
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                topicGrid.SetValue(Grid.ColumnProperty, 2);
                topicGrid.Children.Add(topic);

                // The topic keeps the default row 0, and the date sits beneath it.
                datePassed.SetValue(Grid.RowProperty, 1);

                topicGrid.Children.Add(datePassed);

                grid.Children.Add(topicGrid);


                frame.Content = grid;

                swipeView.Content = frame;

                viewCell.View = swipeView;

                return viewCell;
            });
        }

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application's resources,
        /// where the indexer throws if the key is missing.
        /// </summary>
        object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

    }
}
