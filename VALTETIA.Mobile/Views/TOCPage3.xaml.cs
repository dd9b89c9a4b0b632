/*
 * Builds the five lesson lists of a table-of-contents page and pushes a LessonPage when a
 * ContentsData row is selected. Every list gets a code-built cell: a 3-unit accent bar in column
 * 0, the bound LessonLabel in column 1, and Topic stacked over lDate in column 2, all inside a
 * Frame styled BaseFrame. The templates differ in accent color key, in where resources are looked
 * up, and in whether the card sits in a SwipeView with a ">>>" right item and a press-scale touch
 * effect. Each DataTemplate lambda runs once per cell the list creates, so every cell gets its own
 * helper object and view tree; only keyed resources are shared.
 */
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms.Internals;
using VALTETIA.SharedLibrary.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage3 : ContentPage
    {
        /// <summary>
        /// The lv* list fields exist only after InitializeComponent has loaded the XAML, so the
        /// template assignments must follow it; assigning first would dereference null fields.
        /// </summary>
        public TOCPage3()
        {
            InitializeComponent();
            // The lambda runs each time the list needs a new cell, building a new
            // LessonCellTemplate whose LoadDataTemplate returns the ViewCell; the accent key here
            // is SystemGreen.
            lvQuaterOne.ItemTemplate = new DataTemplate(() => new LessonCellTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate());
            // The page's own LoadDataTemplate already returns a DataTemplate, so it is assigned
            // directly rather than wrapped; accent key SystemPink.
            lvQuaterTwo.ItemTemplate = LoadDataTemplate();
            // Teal accent, with no SwipeView and no touch effect around the card.
            lvQuaterThree.ItemTemplate = new DataTemplate(() => new LessonCellTemplate2 { parentValues = new object[] { this }, root = this }.LoadDataTemplate());
            // Accent comes from the Primary resource, with no SwipeView and no touch effect.
            lvQuaterFour.ItemTemplate = new DataTemplate(() => new LessonTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate());
            // Purple accent; the youth template resolves keys through parentValues, so passing
            // this lets the page's Resources override application resources.
            lvYAYA.ItemTemplate = new DataTemplate(() => new YouthLessonTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate());
        }

        /// <summary>
        /// async void is required by the event signature, so any exception after the await is not
        /// returned to a caller.
        /// </summary>
        async void lvQuaterOne_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Also catches the second ItemSelected raised when the selection is reset to null
            // below: that event carries a null item, and the handler returns without navigating.
            if (!(e.SelectedItem is ContentsData item))
                return;

            // Selection is cleared only after the push completes, so the same row can be tapped
            // again on return and fires a fresh ItemSelected.
            await Navigation.PushAsync(new LessonPage(item));
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Forwards to the shared handler, so selection in this list navigates the same way.
        /// </summary>
        void lvQuarter3_ItemSelected(object sender, SelectedItemChangedEventArgs e) => lvQuaterOne_ItemSelected(sender, e);


        /// <summary>
        /// Builds the green swipeable card; resources come only from the application dictionary.
        /// </summary>
        private sealed class LessonCellTemplate
        {


            /// <summary>
            /// Carries the page reference set by the constructor lambda; this template's lookups do
            /// not consult it.
            /// </summary>
            internal object[] parentValues;


            internal TOCPage3 root;
            /// <summary>
            /// Indexes Application.Current.Resources directly, so a missing key fails at the
            /// indexer instead of falling back to the page.
            /// </summary>
            static object Resource(string key) => Application.Current.Resources[key];

            internal object LoadDataTemplate()
            {
                var swipeItem = new SwipeItem { Text = ">>>" };
                // SetAppThemeColor takes the light-theme value first and the dark-theme value
                // second: green in light mode, SystemDark in dark mode.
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
                // The binding resolves against the cell's BindingContext, which the ListView sets
                // to the row item; a missing property leaves the label empty rather than throwing.
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                // Grid position comes from this attached property, not from the order in which
                // children are added later, so the label lands in column 1 even though it is added
                // before the bar.
                Grid.SetColumn(lessonLabel, 1);

                var sideBar = new BoxView { WidthRequest = 3 };
                // In dark mode the bar turns SystemWhite, so it stays visible against a dark
                // frame.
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
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                Grid.SetRow(dateLabel, 1);

                // Two auto rows stack the bold topic above the smaller date label.
                var detailsGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // Placed in the outer card grid's column 2, to the right of the lesson label.
                Grid.SetColumn(detailsGrid, 2);
                detailsGrid.Children.Add(topicLabel);
                detailsGrid.Children.Add(dateLabel);

                // Auto widths size each column to its content, so the card is only as wide as the
                // bar, the lesson label and the text block need.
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
                // NativeAnimation and PressedScale 1.1 make the pressed card scale to 110 percent
                // of its size.
                cardGrid.SetValue(TouchEffect.NativeAnimationProperty, true);
                cardGrid.SetValue(TouchEffect.PressedScaleProperty, 1.1);
                cardGrid.Children.Add(lessonLabel);
                cardGrid.Children.Add(sideBar);
                cardGrid.Children.Add(detailsGrid);

                // Top padding of 5 with no bottom padding keeps consecutive cards close together
                // in the list.
                var frame = new Frame
                {
                    Padding = new Thickness(6, 5, 6, 0),
                    Style = (Style)Resource("BaseFrame"),
                    BorderColor = Color.Transparent,
                    Content = cardGrid
                };

                // The card is the SwipeView content, so swiping left reveals the ">>>" item on the
                // right edge.
                var swipeView = new SwipeView
                {
                    IsVisible = true,
                    RightItems = swipeItems,
                    Content = frame
                };

                return new ViewCell { View = swipeView };
            }
        }

        
        /// <summary>
        /// Instance method, so its lambda captures the page and GetStaticResource checks the page's
        /// Resources before the application's.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // Each invocation builds one cell tree from scratch; no view is reused across rows.
            return new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell();

                var swipeView = new SwipeView();

                var swipeItems = new SwipeItems();
                var swipeItem = new SwipeItem();

                // Pink in light mode and SystemDark in dark mode, matching the bar color set
                // further down.
                swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color) GetStaticResource("SystemPink"), (Color) GetStaticResource("SystemDark"));

                swipeItem.Text = ">>>";
                swipeItems.Add(swipeItem);
                swipeView.RightItems = swipeItems;

                var frame = new Frame
                {
                    Padding = new Thickness(6, 5, 6, 0),
                    Style = (Style) GetStaticResource("BaseFrame"),
                    BorderColor=Color.Transparent
                    
                       
                };

                // Same four auto columns as the green card; the bar, lesson label and text block
                // use columns 0 to 2.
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

                // Same press feedback as the green card: the grid scales to 1.1 while touched.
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
                // Setting Grid.ColumnProperty through SetValue is equivalent to Grid.SetColumn.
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


            datePassed.SetBinding(Label.TextProperty, new Binding("lDate"));

            // The text block nests a two-row grid so topic and date share column 2 of the outer
            // grid.
            var topicGrid = new Grid()
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                // The outer-grid column is set before the text block is added, though the attached
                // property would take effect either way.
                topicGrid.SetValue(Grid.ColumnProperty, 2);
                topicGrid.Children.Add(topic);

                // Row 1 puts the date under the topic; left at the default row 0 the two labels
                // would overlap.
                datePassed.SetValue(Grid.RowProperty, 1);

                topicGrid.Children.Add(datePassed);

                grid.Children.Add(topicGrid);


                // Nesting order is grid into frame, frame into swipe view, swipe view into the
                // cell.
                frame.Content = grid;

                swipeView.Content = frame;

                viewCell.View = swipeView;

                return viewCell;
            });
        }

        /// <summary>
        /// Looks a key up in the page's own Resources first, then in the application dictionary.
        /// </summary>
        object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // The application indexer has no fallback, so a key absent from both dictionaries
            // fails here.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the teal card as a plain Frame, with no SwipeView and no touch effect.
        /// </summary>
        private sealed class LessonCellTemplate2
        {
            internal object[] parentValues;
            internal TOCPage3 root;
            internal object LoadDataTemplate()
            {
                // `as Style` yields a null Style, and so the default look, when the resource
                // exists but is not a Style.
                var lessonLabel = new Label
                {
                    Style = Application.Current.Resources["LabelSmall"] as Style,
                    FontSize = 12,
                    Padding = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");

                var accentBar = new BoxView
                {
                    WidthRequest = 3
                };
                Grid.SetColumn(accentBar, 0);
                // Teal in light mode, SystemWhite in dark mode; the Color casts are unboxing casts
                // and fail on a missing or non-Color value.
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
                Grid.SetRow(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "lDate");

                // Adding children in the initializer still lets the date label's earlier
                // Grid.SetRow place it in row 1.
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

                // Three auto columns hold the bar, lesson label and text block, in column order 0,
                // 1, 2.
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

                // The Frame is the cell's root view, so this row cannot be swiped.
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

        /// <summary>
        /// Builds a non-swipeable card like the teal one, with the accent bar taken from the
        /// Primary resource.
        /// </summary>
        private sealed class LessonTemplate
        {
            internal object[] parentValues;
            internal TOCPage3 root;
            internal object LoadDataTemplate()
            {
                var frame = new Frame();
                frame.Padding = new Thickness(6, 5, 6, 0);
                frame.Style = (Style)Application.Current.Resources["BaseFrame"];
                frame.BorderColor = Color.Transparent;

                // Explicit collection objects here are equivalent to the collection initializers
                // the other templates use.
                var grid = new Grid { ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto } } };

                var lessonLabel = new Label();
                lessonLabel.SetValue(Grid.ColumnProperty, 1);
                lessonLabel.SetBinding(Label.TextProperty, new Binding { Path = "LessonLabel" });
                lessonLabel.Style = (Style)Application.Current.Resources["LabelSmall"];
                lessonLabel.FontSize = 12;
                lessonLabel.Padding = new Thickness(10, 0, 0, 0);
                lessonLabel.HorizontalOptions = LayoutOptions.Start;
                lessonLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(lessonLabel);

                var marker = new BoxView();
                marker.SetValue(Grid.ColumnProperty, 0);
                marker.WidthRequest = 3;

                // BoxView.BackgroundColorProperty is the inherited VisualElement property, so this
                // sets the same bar color the other templates set.
                marker.SetAppThemeColor(BoxView.BackgroundColorProperty,
                                       (Color)Application.Current.Resources["Primary"],
                                       (Color)Application.Current.Resources["SystemWhite"]);
                grid.Children.Add(marker);

                // The text block again uses two auto rows with the topic first and the date
                // second.
                var textGrid = new Grid { RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } } };
                textGrid.SetValue(Grid.ColumnProperty, 2);

                var topicLabel = new Label();
                topicLabel.SetBinding(Label.TextProperty, new Binding { Path = "Topic" });
                topicLabel.Style = (Style)Application.Current.Resources["LabelSmall"];
                topicLabel.FontSize = 13;
                topicLabel.FontAttributes = FontAttributes.Bold;
                topicLabel.VerticalOptions = LayoutOptions.Start;
                textGrid.Children.Add(topicLabel);

                var dateLabel = new Label();
                dateLabel.SetValue(Grid.RowProperty, 1);
                dateLabel.SetBinding(Label.TextProperty, new Binding { Path = "lDate" });
                dateLabel.Style = (Style)Application.Current.Resources["LabelMicro"];
                dateLabel.VerticalOptions = LayoutOptions.Start;
                textGrid.Children.Add(dateLabel);

                grid.Children.Add(textGrid);

                frame.Content = grid;

                // Returns the cell with the frame as its root and no SwipeView.
                return new ViewCell { View = frame };
            }
        }

        private sealed partial class YouthLessonTemplate
        {

            /// <summary>
            /// Searched in order by FindResource; the constructor passes just the page, so the
            /// page's Resources are checked before the application's.
            /// </summary>
            internal object[] parentValues;

            internal TOCPage3 root;
            /// <summary>
            /// Builds the purple swipeable card, resolving every key through FindResource.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var swipeItem = new SwipeItem { Text = ">>>" };
                // FindResource returns null for an unknown key, and unboxing null to Color throws
                // a NullReferenceException, so every color key must exist somewhere.
                swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemPurple"), (Color)FindResource("SystemDark"));

                var frame = new Frame
                {
                    Padding = new Thickness(6d, 5d, 6d, 0d),
                    Style = (Style)FindResource("BaseFrame"),
                    BorderColor = Color.Transparent
                };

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
                // The static TouchEffect setters are equivalent to the SetValue calls in the other
                // swipeable templates.
                TouchEffect.SetNativeAnimation(grid, true);
                TouchEffect.SetPressedScale(grid, 1.1d);

                var lessonLabel = new Label();
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                lessonLabel.Style = (Style)FindResource("LabelSmall");
                lessonLabel.FontSize = 12d;
                lessonLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
                lessonLabel.HorizontalOptions = LayoutOptions.Start;
                lessonLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(lessonLabel);

                var marker = new BoxView();
                Grid.SetColumn(marker, 0);
                marker.WidthRequest = 3d;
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

                // Wraps the card so a left swipe reveals the single purple ">>>" item.
                var swipeView = new SwipeView
                {
                    RightItems = new SwipeItems { swipeItem },
                    Content = frame
                };

                var cell = new ViewCell();
                // Gives each generated cell a fresh name scope of its own, separate from the
                // page's scope.
                NameScope.SetNameScope(cell, new NameScope());
                cell.View = swipeView;
                return cell;
            }

            /// <summary>
            /// Returns the first match from parentValues, then from the application dictionary,
            /// else null, and never throws for a missing key.
            /// </summary>
            private object FindResource(string key)
            {
                // A null parentValues skips straight to the application lookup.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Entries that are not VisualElements, or whose Resources is null, are
                        // passed over without error.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                // Checks Application.Current for null first, so a lookup with no running
                // application falls through to the null result.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                // A null result turns Style casts into no style, but Color casts fail, as the
                // calls above rely on.
                return null;
            }
        }
    }
}
