/*
 * Builds the library screen in code. The screen has a header with two pickers and a refresh icon,
 * a busy indicator, and four stacked lists, one per quarter. Every binding resolves against a
 * LibraryPageViewModel set as the page's binding context. Each list's rows come from a nested
 * template class whose factory receives the page, so the template can find the page's named lists
 * and the theme resources. Swiping a row offers student and teacher commands reached through the
 * list, with the row's Id as parameter, while tapping a row runs the student command from one
 * shared selection handler.
 */
using System;
using System.Linq;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Data;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibraryPage : ContentPage
    {
        /// <summary>
        /// Hold the four quarter lists. InitializeComponent creates them and registers each in the
        /// page's name scope under its own field name, which is how the row templates find them.
        /// </summary>
        private CollectionView TOCCollectionView1;
        private CollectionView TOCCollectionView2;
        private CollectionView TOCCollectionView3;
        private CollectionView TOCCollectionView4;

        /// <summary>
        /// The whole visual tree and the view model are created by the InitializeComponent method
        /// below.
        /// </summary>
        public LibraryPage()
        {
            // Must finish before any row is built, because the row templates resolve the list
            // names it registers; it also gives only the Q1 list the empty view holding the
            // translated ONLY_PURC_MAT message.
            InitializeComponent();
        }

        /// <summary>
        /// Reads a key from the application-level dictionary only; the indexer throws if the key is
        /// absent, and the Color casts at the call sites throw if the stored value is of another
        /// type.
        /// </summary>
        private static object Resource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Gives a picker's title and selected text the light- or dark-theme color from the app
        /// resources, switching when the system theme changes.
        /// </summary>
        private static void SetThemeTextColors(Picker picker)
        {
            // The title is what the picker shows before a value is selected; the text color
            // applies once one is.
            picker.SetAppThemeColor(Picker.TitleColorProperty, (Color)Resource("TextForLight"), (Color)Resource("TextForDark"));
            picker.SetAppThemeColor(Picker.TextColorProperty, (Color)Resource("TextForLight"), (Color)Resource("TextForDark"));
        }

        /// <summary>
        /// Binds the page title to the view model's Title, then creates that view model as the
        /// BindingContext, which every child inherits. The header columns are Auto, Star, Star,
        /// Auto and Auto. The icon sits in column 0, the language and year pickers split the
        /// remaining width equally in columns 1 and 2, column 3 holds nothing, and the refresh icon
        /// sits in column 4. Picker SelectedItem bindings are two-way by default, so a choice
        /// writes SelectedLanguage or SelectedCYear back. The busy indicator binds both IsRunning
        /// and IsVisible to IsBusy, so it takes no space when idle.
        /// </summary>
        private void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("Title"));
            BindingContext = new LibraryPageViewModel();

            var rootLayout = new StackLayout
            {
                Style = (Style)Resource("BaseStackLayout")
            };

            var headerGrid = new Grid
            {
                Padding = new Thickness(20, 10, 20, 10),
                HeightRequest = 360
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var libraryIconSource = new FontImageSource
            {
                FontFamily = "FAS",
                Glyph = "\uF1AB"
            };
            libraryIconSource.SetAppThemeColor(FontImageSource.ColorProperty, (Color)Resource("SystemGreen"), (Color)Resource("SystemWhite"));
            var libraryIcon = new Image
            {
                HeightRequest = 60,
                Source = libraryIconSource
            };
            Grid.SetRow(libraryIcon, 0);
            Grid.SetColumn(libraryIcon, 0);
            headerGrid.Children.Add(libraryIcon);

            var languagePicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("LanguageLabel")
            };
            Grid.SetColumn(languagePicker, 1);
            languagePicker.SetBinding(Picker.TitleProperty, new Binding("DisplayLanguage"));
            languagePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("PaidLanguages"));
            languagePicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedLanguage"));
            SetThemeTextColors(languagePicker);
            headerGrid.Children.Add(languagePicker);

            var yearPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("CYear")
            };
            Grid.SetColumn(yearPicker, 2);
            yearPicker.SetBinding(Picker.TitleProperty, new Binding("DisplayCYear"));
            yearPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("PaidCalYear"));
            yearPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedCYear"));
            SetThemeTextColors(yearPicker);
            headerGrid.Children.Add(yearPicker);

            var refreshIcon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 60,
                Source = new FontImageSource
                {
                    FontFamily = "FAS",
                    Color = (Color)Resource("SystemGreen"),
                    Glyph = "\uF021"
                }
            };
            Grid.SetRow(refreshIcon, 0);
            Grid.SetColumn(refreshIcon, 4);
            refreshIcon.SetValue(TouchEffect.NativeAnimationProperty, true);
            refreshIcon.SetValue(TouchEffect.PressedScaleProperty, 1.5);
            refreshIcon.SetBinding(TouchEffect.CommandProperty, new Binding("RefreshDisplayCommand"));
            headerGrid.Children.Add(refreshIcon);

            rootLayout.Children.Add(headerGrid);

            var busyIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            busyIndicator.SetBinding(IsVisibleProperty, new Binding("IsBusy"));
            rootLayout.Children.Add(busyIndicator);

            rootLayout.Children.Add(new BoxView { HeightRequest = 2 });

            var quartersLayout = new StackLayout();

            var emptyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)Resource("SystemRed"),
                Padding = new Thickness(5, 0),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            emptyLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "ONLY_PURC_MAT" }).ProvideValue(null));
            var emptyLayout = new StackLayout();
            emptyLayout.Children.Add(emptyLabel);

            TOCCollectionView1 = CreateQuarterView("Q1");
            TOCCollectionView1.EmptyView = emptyLayout;
            TOCCollectionView1.ItemTemplate = new DataTemplate(LoadQuarter1ItemTemplate);
            quartersLayout.Children.Add(TOCCollectionView1);

            TOCCollectionView2 = CreateQuarterView("Q2");
            TOCCollectionView2.ItemTemplate = new DataTemplate(LoadQuarter2ItemTemplate);
            quartersLayout.Children.Add(TOCCollectionView2);

            TOCCollectionView3 = CreateQuarterView("Q3");
            TOCCollectionView3.ItemTemplate = new DataTemplate(LoadQuarter3ItemTemplate);
            quartersLayout.Children.Add(TOCCollectionView3);

            TOCCollectionView4 = CreateQuarterView("Q4");
            TOCCollectionView4.ItemTemplate = new DataTemplate(LoadQuarter4ItemTemplate);
            quartersLayout.Children.Add(TOCCollectionView4);

            rootLayout.Children.Add(new ScrollView { Content = quartersLayout });

            // The quarter templates find their lists by name, as a XAML page would register them.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("TOCCollectionView1", TOCCollectionView1);
            nameScope.RegisterName("TOCCollectionView2", TOCCollectionView2);
            nameScope.RegisterName("TOCCollectionView3", TOCCollectionView3);
            nameScope.RegisterName("TOCCollectionView4", TOCCollectionView4);

            Content = rootLayout;
        }

        /// <summary>
        /// Creates one quarter list whose ItemsSource binds to the view-model property named by
        /// itemsPath; for example, "Q2" gives the second list the view model's Q2 collection.
        /// </summary>
        private CollectionView CreateQuarterView(string itemsPath)
        {
            // A vertical layout with zero spacing stacks rows edge to edge, and with grouping off
            // the collection is shown flat.
            var collectionView = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                IsGrouped = false,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 0 }
            };
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(itemsPath));
            // Every list made here shares this handler, so inside it the sender, not the handler's
            // name, tells which list was tapped.
            collectionView.SelectionChanged += TOCCollectionView1_SelectionChanged;
            return collectionView;
        }

        private void lvQuaterOne_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        /// <summary>
        /// Runs the view model's student command with the tapped row's Id, then clears the
        /// selection on whichever list raised the event.
        /// </summary>
        async void TOCCollectionView1_SelectionChanged(System.Object sender, Xamarin.Forms.SelectionChangedEventArgs e)
        {
            // CurrentSelection is empty after the reset below, so FirstOrDefault gives null; a
            // selected item that is not a ContentsData also becomes null through the as cast.
            var tappedItem = e.CurrentSelection.FirstOrDefault() as ContentsData;
            if (tappedItem is null)
            {
                // Clearing SelectedItem raises SelectionChanged again with an empty selection, and
                // returning here keeps that second call from running the command.
                return;
            }

            // The selection is reset after opening the lesson so picking the same entry again
            // still fires this event; the lesson opens through the purchase check.
            ((LibraryPageViewModel)BindingContext).ShowStudentLessonPageCommand.Execute(tappedItem.Id);
            ((CollectionView)sender).SelectedItem = null;
        }

        /// <summary>
        /// A DataTemplate calls its factory once for each row it builds. The factory passes the
        /// page as the only parent value, so name and resource lookups search the page. Q1 uses
        /// LessonItemTemplate1, Q2 uses LessonItemTemplate, and Q3 and Q4 use their numbered
        /// classes.
        /// </summary>
        private object LoadQuarter1ItemTemplate() => new LessonItemTemplate1 { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        private object LoadQuarter2ItemTemplate() => new LessonItemTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        private object LoadQuarter3ItemTemplate() => new LessonItemTemplate3 { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        private object LoadQuarter4ItemTemplate() => new LessonItemTemplate4 { parentValues = new object[] { this }, root = this }.LoadDataTemplate();

        private sealed partial class LessonItemTemplate1
        {
            /// <summary>
            /// Objects searched in order when the template resolves a name or a resource; the
            /// page's factory supplies just the page itself.
            /// </summary>
            internal object[] parentValues;
            internal LibraryPage root;
            /// <summary>
            /// Builds one Q1 row: a SwipeView whose right-hand items open the student or teacher
            /// lesson, wrapping a framed grid with a colored bar and three text lines bound to the
            /// row's item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var swipeView = new SwipeView { IsVisible = true };

                // The swipe item shows a glyph from the FAS icon font instead of text.
                var studentItem = new SwipeItem
                {
                    IconImageSource = new FontImageSource { FontFamily = "FAS", Glyph = "\uF007" }
                };
                // The command comes from the view model through the named list's inherited
                // BindingContext, because the row's own BindingContext is its item, not the view
                // model.
                studentItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowStudentLessonPageCommand", source: FindReference("TOCCollectionView1")));
                // The parameter binds to the row item's Id, the same value the tap handler passes
                // to the student command.
                studentItem.SetBinding(MenuItem.CommandParameterProperty, "Id");
                // Each Color cast unboxes the looked-up resource, so a key found nowhere gives
                // null and the cast throws while the row is built.
                studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemTeal"), (Color)FindResource("SystemDark"));

                var teacherItem = new SwipeItem
                {
                    IconImageSource = new FontImageSource { FontFamily = "FAS", Glyph = "\uF51C" }
                };
                teacherItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowTeacherLessonPageCommand", source: FindReference("TOCCollectionView1")));
                teacherItem.SetBinding(MenuItem.CommandParameterProperty, "Id");
                teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemGreen"), (Color)FindResource("SystemDark"));

                // Right items are revealed by swiping the row from right to left, student first,
                // then teacher.
                swipeView.RightItems = new SwipeItems { studentItem, teacherItem };

                // The BaseFrame style applies first, and the transparent border color set
                // alongside it hides the frame's outline.
                var frame = new Frame
                {
                    Padding = new Thickness(6, 5, 6, 0),
                    Style = (Style)FindResource("BaseFrame"),
                    BorderColor = Color.Transparent
                };

                // Column 0 holds the bar across all three rows, and column 1 holds the topic,
                // lesson and date labels in rows 0, 1 and 2. Both columns are Auto, so the grid is
                // only as wide as the bar plus the widest label.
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
                // While pressed, the touch effect scales the whole row grid to 1.1 using the
                // platform's native animation.
                TouchEffect.SetNativeAnimation(grid, true);
                TouchEffect.SetPressedScale(grid, 1.1);

                var bar = new BoxView { WidthRequest = 3 };
                Grid.SetColumn(bar, 0);
                Grid.SetRowSpan(bar, 3);
                // The bar's light-theme color marks the quarter, green for Q1, and turns white in
                // the dark theme.
                bar.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("SystemGreen"), (Color)FindResource("SystemWhite"));
                grid.Children.Add(bar);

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
                // These text bindings name no source, so they read Topic, LessonLabel and lDate
                // from the row's item.
                topicLabel.SetBinding(Label.TextProperty, "Topic");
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
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                grid.Children.Add(lessonLabel);

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Style = (Style)FindResource("LabelMicro")
                };
                Grid.SetRow(dateLabel, 2);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                grid.Children.Add(dateLabel);

                frame.Content = grid;
                swipeView.Content = frame;
                // The swipe view, holding the frame that holds the grid, is the object the
                // DataTemplate uses as the row.
                return swipeView;
            }

            /// <summary>
            /// Returns the first non-null match for the name among the parent values that are
            /// elements, or null when none has it.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is Element element)
                    {
                        var found = element.FindByName<object>(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// Searches each parent's own Resources first and falls back to the application
            /// dictionary, returning null when neither has the key.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Resources is checked for null before TryGetValue, so a parent without a
                    // dictionary is skipped.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Checking Application.Current lets the lookup return null instead of throwing
                // when no application instance exists.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }

        private sealed partial class LessonItemTemplate
        {
            /// <summary>
            /// Filled by the Q2 factory with the page, searched the same way as in the Q1 template.
            /// </summary>
            internal object[] parentValues;
            internal LibraryPage root;
            /// <summary>
            /// Builds a Q2 row with the same layout as the Q1 template, but its swipe items show
            /// the texts S and T instead of font icons, and its bar uses SystemPink.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var swipeView = new SwipeView { IsVisible = true };
                // The list is looked up once and reused as the source of both command bindings
                // below.
                var tocCollectionView = FindByName("TOCCollectionView2");

                var rightItems = new SwipeItems();

                var studentItem = new SwipeItem();
                studentItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowStudentLessonPageCommand", source: tocCollectionView));
                studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemTeal"), (Color)FindResource("SystemDark"));
                // S labels the student action and T the teacher action.
                studentItem.Text = "S";
                rightItems.Add(studentItem);

                var teacherItem = new SwipeItem();
                teacherItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowTeacherLessonPageCommand", source: tocCollectionView));
                teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemGreen"), (Color)FindResource("SystemDark"));
                teacherItem.Text = "T";
                rightItems.Add(teacherItem);

                // As in Q1, the student item comes first among the right-hand items.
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
                Grid.SetRowSpan(accentBar, 3);
                // Pink in the light theme and white in the dark theme set this quarter apart from
                // the others.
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
            /// Reads the name scope attached directly to each parent; InitializeComponent attaches
            /// the page's scope and registers the lists, so the page yields TOCCollectionView2.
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
            /// Same search order as the Q1 template: each parent's Resources, then the application
            /// dictionary.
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

                // Application.Current is not checked here, so the fallback assumes an application
                // is running.
                return Application.Current.Resources.TryGetValue(key, out var appValue) ? appValue : null;
            }
        }


        private sealed partial class LessonItemTemplate3 {
            internal object[] parentValues;
            internal LibraryPage root;

            /// <summary>
            /// Builds a Q3 row with the shared layout and S/T swipe texts; its bar uses SystemTeal.
            /// </summary>
            internal object LoadDataTemplate() {
                var collectionView = FindByName("TOCCollectionView3");

                var studentItem = new SwipeItem();
                studentItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowStudentLessonPageCommand", source: collectionView));
                studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                // SetOnAppTheme with object takes the raw dictionary values, skipping the Color
                // cast the other templates use.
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

                // The swipe view is created after its items and receives them in one assignment.
                var swipeView = new SwipeView();
                swipeView.IsVisible = true;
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
                // Setting the TouchEffect properties with SetValue has the same effect as the
                // static setters used in the Q1 and Q2 templates.
                grid.SetValue(TouchEffect.NativeAnimationProperty, true);
                grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

                var marker = new BoxView();
                Grid.SetColumn(marker, 0);
                Grid.SetRowSpan(marker, 3);
                marker.WidthRequest = 3d;
                // The bar uses the same teal as the student swipe item, with white in the dark
                // theme.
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
            /// Returns null at once when parentValues is null; otherwise it checks the scope
            /// attached to each bindable parent, as the Q2 template does.
            /// </summary>
            private object FindByName(string name) {
                if (parentValues == null)
                    return null;
                foreach (var value in parentValues) {
                    if (value is BindableObject bindable) {
                        var scope = NameScope.GetNameScope(bindable);
                        // A parent with no attached scope gives null here and is passed over.
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// Same search order as the other templates, with guards for a null parentValues and a
            /// missing Application.Current.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var value in parentValues) {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                            return resource;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;
                return null;
            }
        }

        private sealed partial class LessonItemTemplate4
        {
            internal object[] parentValues;
            internal LibraryPage root;
            /// <summary>
            /// Builds a Q4 row with the shared layout and S/T swipe texts; its bar uses
            /// SystemPurple.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var swipeView = new SwipeView();
                // Gives the row its own name scope. The lookups below go through parentValues, not
                // the row, so they still search the page's scope.
                NameScope.SetNameScope(swipeView, new NameScope());
                swipeView.IsVisible = true;

                var studentItem = new SwipeItem();
                // The list is looked up separately for each of the two command bindings.
                studentItem.SetBinding(MenuItem.CommandProperty,
                    new Binding("BindingContext.ShowStudentLessonPageCommand", source: FindByName("TOCCollectionView4")));
                studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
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
                grid.SetValue(TouchEffect.NativeAnimationProperty, true);
                grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

                var accentBar = new BoxView { WidthRequest = 3 };
                Grid.SetColumn(accentBar, 0);
                Grid.SetRowSpan(accentBar, 3);
                // Purple in the light theme and white in the dark theme mark the fourth quarter.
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

            /// <summary>
            /// Same lookup as the Q2 template, written with a null-conditional so a parent without
            /// a scope is passed over.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable
                        && NameScope.GetNameScope(bindable)?.FindByName(name) is object found)
                        return found;
                }
                return null;
            }

            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element
                        && element.Resources != null
                        && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // The final fallback uses the indexer without checking Application.Current, so a
                // key found nowhere throws instead of returning null.
                return Application.Current.Resources[key];
            }
        }
    }
}
