/*
 * Builds this page's lesson lists in code. The constructor attaches a YouthListViewModel as the
 * binding context and gives each of four collection views a DataTemplate whose factory creates
 * fresh views for every displayed item. The three TOC lists use nearly identical rows: an accent
 * bar plus topic, lesson and date labels inside a swipe view with "S" and "T" actions. These rows
 * differ mainly in accent colour (teal, pink, purple) and in which collection view their commands
 * bind through. Cart items use the nested LessonTemplate, which finds styles and named elements by
 * walking the parent objects it is given, while item bindings such as Topic, Id and lDate resolve
 * against each row's own item.
 */
using Lottie.Forms;
using VALTETIA.Mobile.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YouthPage : ContentPage
    {
        /// <summary>
        /// The same instance is assigned as BindingContext in the constructor; this field keeps a
        /// typed reference to the view model.
        /// </summary>
        YouthListViewModel _viewModel;
        public YouthPage()
        {
            // InitializeComponent must run first, because it creates the named collection views
            // from XAML. They are null before it, so the template assignments below would throw
            // without it.
            InitializeComponent();

            // The chained assignment stores the view model in the field and makes it the page's
            // binding context in one step. Child views, including the collection views, inherit it
            // unless the XAML gives them their own.
            BindingContext = _viewModel = new YouthListViewModel();
            // The toolbar item has the text "+" and is placed in the primary toolbar area.
            var toolbarItem = new ToolbarItem
            {
                Text = "+",
                Order = ToolbarItemOrder.Primary,
                Priority = 0
            };
            this.ToolbarItems.Add(toolbarItem);
            // Each time the list needs a new cart item view, a new LessonTemplate is created with
            // the page as its only parent. Its FindResource and FindReference therefore search
            // this page's resources and XAML name scope.
            CartsCollectionView.ItemTemplate = new DataTemplate(() => new LessonTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate());
            // The DataTemplate invokes this method once per item view it creates, so every row
            // owns its own swipe items, labels and bindings rather than sharing one view tree.
            TOCCollectionView2.ItemTemplate = new DataTemplate(CreateLessonSwipeView);
            // Same per-item factory pattern as the line above, producing the teal-accented rows
            // for the third TOC list.
            TOCCollectionView3.ItemTemplate = new DataTemplate(CreateLessonItemView);
            // CreateLessonItemTemplate returns the DataTemplate itself; the per-item factory
            // lambda lives inside it.
            TOCCollectionView4.ItemTemplate = CreateLessonItemTemplate();
        }

        /// <summary>
        /// Non-generic lookup used by CreateLessonItemView and CreateLessonItemTemplate; callers
        /// cast the returned object themselves.
        /// </summary>
        object GetResource(string key)
        {
            // Page-level keys shadow application-level ones. When the key is in neither
            // dictionary, the application dictionary's indexer throws instead of returning null,
            // so a missing style or colour key fails while the row is being built.
            return Resources != null && Resources.TryGetValue(key, out var value)
                ? value
                : Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds one TOC3 row: a SwipeView whose right-side items open the student ("S") or
        /// teacher ("T") lesson page for the row's Id. It wraps a frame holding a two-column grid
        /// with a teal accent bar and three stacked labels.
        /// </summary>
        View CreateLessonItemView()
        {
            var swipeView = new SwipeView { IsVisible = true };

            var studentItem = new SwipeItem();
            // The row's own BindingContext is its list item, so the command path is rooted at
            // TOCCollectionView3 instead, whose BindingContext supplies
            // ShowStudentLessonPageCommand.
            studentItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowStudentLessonPageCommand", source: TOCCollectionView3));
            // This binding has no source, so it resolves against the row's item and the command
            // receives that item's Id.
            studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
            // The first colour applies in the light theme and the second in dark. The casts unbox
            // the resources and throw if a resource is not a Color.
            studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)GetResource("SystemTeal"), (Color)GetResource("SystemDark"));
            studentItem.Text = "S";

            var teacherItem = new SwipeItem();
            teacherItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowTeacherLessonPageCommand", source: TOCCollectionView3));
            teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
            teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)GetResource("SystemGreen"), (Color)GetResource("SystemDark"));
            teacherItem.Text = "T";

            // Items are added student first, so "S" comes before "T" in the revealed action strip.
            var rightItems = new SwipeItems();
            rightItems.Add(studentItem);
            rightItems.Add(teacherItem);
            swipeView.RightItems = rightItems;

            // Padding is 6 left, 5 top, 6 right and none at the bottom. An explicitly set
            // BorderColor overrides any border colour the BaseFrame style sets, whatever the
            // initializer order.
            var frame = new Frame
            {
                Padding = new Thickness(6, 5, 6, 0),
                Style = (Style)GetResource("BaseFrame"),
                BorderColor = Color.Transparent
            };

            // Three Auto rows hold the topic, lesson label and date. Column 0 holds only the
            // accent bar and column 1 the text, both sized to their content.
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
            // On press the grid animates natively and scales to 1.1 times its size. No touch
            // command is attached, so pressing gives visual feedback while the swipe items carry
            // the actions.
            TouchEffect.SetNativeAnimation(grid, true);
            TouchEffect.SetPressedScale(grid, 1.1);

            // A 3-unit-wide bar in column 0 spans all three rows, drawing a vertical stripe beside
            // the labels. It is teal in the light theme and white in dark.
            var bar = new BoxView { WidthRequest = 3 };
            Grid.SetColumn(bar, 0);
            Grid.SetRowSpan(bar, 3);
            bar.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)GetResource("SystemTeal"), (Color)GetResource("SystemWhite"));
            grid.Children.Add(bar);

            // The 10-unit left padding separates the text from the accent bar. The explicit font
            // size of 13 overrides whatever size the LabelSmall style sets.
            var topicLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 0, 0, 0),
                Style = (Style)GetResource("LabelSmall"),
                FontSize = 13,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(topicLabel, 0);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));
            grid.Children.Add(topicLabel);

            var lessonLabel = new Label
            {
                Style = (Style)GetResource("LabelSmall"),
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
                Style = (Style)GetResource("LabelMicro")
            };
            Grid.SetRow(dateLabel, 2);
            Grid.SetColumn(dateLabel, 1);
            // Binding paths are case-sensitive, so the item must expose a property named exactly
            // lDate.
            dateLabel.SetBinding(Label.TextProperty, new Binding("lDate"));
            grid.Children.Add(dateLabel);

            // The views nest as swipe view, then frame, then grid.
            frame.Content = grid;
            swipeView.Content = frame;
            return swipeView;
        }


        /// <summary>
        /// Builds the same row layout as CreateLessonItemView, but for TOCCollectionView2 and with
        /// a pink accent bar. It uses the typed GetResource&lt;T&gt;, so no casts appear at the
        /// call sites.
        /// </summary>
        private View CreateLessonSwipeView()
        {
            var swipeItems = new SwipeItems();

            var studentItem = new SwipeItem { Text = "S" };
            // The command path is rooted at TOCCollectionView2; binding against the row item
            // directly would look for the command on the item.
            studentItem.SetBinding(MenuItem.CommandProperty,
                new Binding("BindingContext.ShowStudentLessonPageCommand", source: TOCCollectionView2));
            studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
            studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                GetResource<Color>("SystemTeal"), GetResource<Color>("SystemDark"));
            swipeItems.Add(studentItem);

            var teacherItem = new SwipeItem { Text = "T" };
            teacherItem.SetBinding(MenuItem.CommandProperty,
                new Binding("BindingContext.ShowTeacherLessonPageCommand", source: TOCCollectionView2));
            teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
            teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                GetResource<Color>("SystemGreen"), GetResource<Color>("SystemDark"));
            swipeItems.Add(teacherItem);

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
            // Setting the attached properties with SetValue is equivalent to the
            // TouchEffect.SetNativeAnimation and SetPressedScale calls used in the other row
            // builders.
            grid.SetValue(TouchEffect.NativeAnimationProperty, true);
            grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

            // The bar is pink in the light theme and white in dark; this is the visual difference
            // from the teal TOC3 rows.
            var marker = new BoxView { WidthRequest = 3d };
            Grid.SetColumn(marker, 0);
            Grid.SetRowSpan(marker, 3);
            marker.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                GetResource<Color>("SystemPink"), GetResource<Color>("SystemWhite"));
            grid.Children.Add(marker);

            var topicLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10d, 0d, 0d, 0d),
                Style = GetResource<Style>("LabelSmall"),
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(topicLabel, 0);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));
            grid.Children.Add(topicLabel);

            var lessonLabel = new Label
            {
                Style = GetResource<Style>("LabelSmall"),
                Padding = new Thickness(10d, 0d, 0d, 0d),
                FontSize = 12d,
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
                Padding = new Thickness(10d, 0d, 0d, 0d),
                Style = GetResource<Style>("LabelMicro")
            };
            Grid.SetRow(dateLabel, 2);
            Grid.SetColumn(dateLabel, 1);
            dateLabel.SetBinding(Label.TextProperty, new Binding("lDate"));
            grid.Children.Add(dateLabel);

            var frame = new Frame
            {
                Padding = new Thickness(6d, 5d, 6d, 0d),
                Style = GetResource<Style>("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = grid
            };

            return new SwipeView
            {
                IsVisible = true,
                RightItems = swipeItems,
                Content = frame
            };
        }

        /// <summary>
        /// Uses the same page-then-application lookup as the non-generic overload. The (T) cast
        /// unboxes value types such as Color, so a resource of the wrong type throws
        /// InvalidCastException, and a missing key throws from the application dictionary's
        /// indexer.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }



        /// <summary>
        /// Unlike the other two builders, this returns the template itself. Its lambda runs once
        /// per item, producing a TOC4 row with a purple accent whose commands bind through
        /// TOCCollectionView4.
        /// </summary>
        private DataTemplate CreateLessonItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var studentItem = new SwipeItem { Text = "S" };
                studentItem.SetBinding(MenuItem.CommandProperty,
                    new Binding("BindingContext.ShowStudentLessonPageCommand", source: TOCCollectionView4));
                studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)GetResource("SystemTeal"), (Color)GetResource("SystemDark"));

                var teacherItem = new SwipeItem { Text = "T" };
                teacherItem.SetBinding(MenuItem.CommandProperty,
                    new Binding("BindingContext.ShowTeacherLessonPageCommand", source: TOCCollectionView4));
                teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)GetResource("SystemGreen"), (Color)GetResource("SystemDark"));

                var swipeItems = new SwipeItems();
                swipeItems.Add(studentItem);
                swipeItems.Add(teacherItem);

                // Children are created before the grid and added in one block afterwards. The
                // Grid.Row and Grid.Column values set now still take effect when the children are
                // added.
                var accent = new BoxView { WidthRequest = 3d };
                Grid.SetColumn(accent, 0);
                Grid.SetRowSpan(accent, 3);
                accent.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)GetResource("SystemPurple"), (Color)GetResource("SystemWhite"));

                var topicLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    Style = (Style)GetResource("LabelSmall"),
                    FontSize = 13d,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetRow(topicLabel, 0);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));

                var lessonLabel = new Label
                {
                    Style = (Style)GetResource("LabelSmall"),
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    FontSize = 12d,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(lessonLabel, 1);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, new Binding("LessonLabel"));

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    Style = (Style)GetResource("LabelMicro")
                };
                Grid.SetRow(dateLabel, 2);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, new Binding("lDate"));

                // Assigns explicit collection objects instead of filling the existing ones; the
                // resulting rows and columns match the other builders.
                var grid = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                grid.SetValue(TouchEffect.NativeAnimationProperty, true);
                grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);
                // Add order sets drawing order, with earlier children drawn beneath later ones;
                // here the children occupy separate cells.
                grid.Children.Add(accent);
                grid.Children.Add(topicLabel);
                grid.Children.Add(lessonLabel);
                grid.Children.Add(dateLabel);

                var frame = new Frame
                {
                    Padding = new Thickness(6d, 5d, 6d, 0d),
                    Style = (Style)GetResource("BaseFrame"),
                    BorderColor = Color.Transparent,
                    Content = grid
                };

                return new SwipeView
                {
                    IsVisible = true,
                    RightItems = swipeItems,
                    Content = frame
                };
            });
        }

        private sealed partial class LessonTemplate
        {

            /// <summary>
            /// Objects searched, in order, for resources and named elements; the page constructor
            /// passes just the page itself.
            /// </summary>
            internal object[] parentValues;

            internal YouthPage root;
            /// <summary>
            /// Builds one cart item: a padded PancakeView holding a rounded Frame, which holds a
            /// grid with five Auto rows and three columns (Auto, Star, Auto). Row 0 has the
            /// lesson-number avatar at the left and a book animation at the right, row 1 the topic
            /// and row 4 the date. Rows 2 and 3 receive no children and, being Auto, take no height
            /// of their own.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new PancakeView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10)
                };

                var card = new Frame
                {
                    CornerRadius = 25f
                };
                // The colour values come from FindResource, which returns null instead of throwing
                // when a key is absent.
                card.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("SystemWhite"), FindResource("SystemDark"));

                // The Star middle column absorbs the width left after the two Auto side columns.
                // This lets the animation span columns 1 and 2 and sit at the right edge.
                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                var lessonAvatar = new AvatarView
                {
                    Size = 50,
                    HorizontalOptions = LayoutOptions.Start,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White
                };
                // The avatar text shows the item's LessonNo and its circle colour comes from
                // AvatarBGColor, both resolved against the cart item.
                lessonAvatar.SetBinding(AvatarView.TextProperty, "LessonNo");
                lessonAvatar.SetBinding(AvatarView.ColorProperty, "AvatarBGColor");
                Grid.SetColumn(lessonAvatar, 0);
                Grid.SetRow(lessonAvatar, 0);
                TouchEffect.SetNativeAnimation(lessonAvatar, true);
                TouchEffect.SetPressedScale(lessonAvatar, 1.5);
                // Pressing the avatar scales it to 1.5 and runs ShowSelectedLessonCommand from
                // CartsCollectionView's BindingContext, passing the item's Id. The collection view
                // is found through the page's name scope, because this class holds no direct
                // reference to it.
                lessonAvatar.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.ShowSelectedLessonCommand", source: FindReference("CartsCollectionView")));
                lessonAvatar.SetBinding(TouchEffect.CommandParameterProperty, "Id");
                grid.Children.Add(lessonAvatar);

                // The Lottie animation is loaded from an embedded resource in the app assembly.
                // AutoPlay starts it on load, and Reverse repeat mode plays it forward and then
                // backward.
                var bookAnimation = new AnimationView
                {
                    Animation = "resource://Resources.8617-open-book.json?assembly=valtetia.mobile",
                    AnimationSource = AnimationSource.EmbeddedResource,
                    AutoPlay = true,
                    RepeatMode = RepeatMode.Reverse,
                    WidthRequest = 50,
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(bookAnimation, 1);
                Grid.SetColumnSpan(bookAnimation, 2);
                Grid.SetRow(bookAnimation, 0);
                TouchEffect.SetNativeAnimation(bookAnimation, true);
                TouchEffect.SetPressedScale(bookAnimation, 1.5);
                // Uses the same command and parameter as the avatar, so pressing either element
                // selects the lesson.
                bookAnimation.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.ShowSelectedLessonCommand", source: FindReference("CartsCollectionView")));
                bookAnimation.SetBinding(TouchEffect.CommandParameterProperty, "Id");
                grid.Children.Add(bookAnimation);

                // The Micro named size gives the platform's smallest standard label font. Placed
                // in row 4 and spanning all three columns, the date sits under the rest of the
                // card.
                var dateLabel = new Label
                {
                    Padding = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(dateLabel, 0);
                Grid.SetRow(dateLabel, 4);
                Grid.SetColumnSpan(dateLabel, 3);
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                dateLabel.SetOnAppTheme<object>(Label.TextColorProperty, FindResource("TextForLight"), FindResource("TextForDark"));
                grid.Children.Add(dateLabel);

                // The negative vertical margin of 5 pulls the topic toward the neighbouring rows,
                // and MaxLines 3 cuts off longer topics.
                var topicLabel = new Label
                {
                    Margin = new Thickness(0, -5),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    MaxLines = 3
                };
                Grid.SetColumn(topicLabel, 0);
                Grid.SetRow(topicLabel, 1);
                Grid.SetColumnSpan(topicLabel, 3);
                topicLabel.SetBinding(Label.TextProperty, "Topic");
                topicLabel.SetOnAppTheme<object>(Label.TextColorProperty, FindResource("TextForLight"), FindResource("TextForDark"));
                grid.Children.Add(topicLabel);

                card.Content = grid;
                container.Content = card;
                return container;
            }

            /// <summary>
            /// Walks parentValues in order and returns the first matching resource from any
            /// VisualElement's dictionary, skipping parents that are not VisualElements. It then
            /// falls back to application resources and returns null when no dictionary has the key,
            /// where GetResource would throw.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }

                // The null-conditional covers the case where Application.Current has not been set.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                return null;
            }

            /// <summary>
            /// Searches the name scope attached to each parent for an element with the given x:Name
            /// and returns the first match. A XAML-loaded page carries such a scope after
            /// InitializeComponent; parents without one are skipped.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
                    {
                        var found = scope.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }

                // Reached when no parent's scope contains the name.
                return null;
            }
        }

        /// <summary>
        /// Builds a manual card: a StackLayout root whose Selected visual state keeps the
        /// background transparent. It holds a 300-high grid with a rounded picture, a
        /// flag-and-description line and a currency-and-price line.
        /// </summary>
        private sealed class ManualCardTemplate
        {
            internal object[] parentValues;
            internal YouthPage root;

            internal object LoadDataTemplate()
            {
                // The group is named CommonStates and the state Selected so the visual state
                // manager applies them when a CollectionView item is selected. The transparent
                // background means selection shows no highlight colour.
                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.Transparent
                });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(selectedState);

                var itemLayout = new StackLayout();
                // The states are attached to the template's root, which is the element whose state
                // the collection view changes on selection.
                VisualStateManager.GetVisualStateGroups(itemLayout).Add(commonStates);

                // With 16 units of padding on each side, 268 of the 300 units of height remain for
                // the rows. The Star row 1 takes whatever the three Auto rows leave.
                var cardGrid = new Grid
                {
                    Padding = new Thickness(16d),
                    HeightRequest = 300d
                };
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var pictureImage = new Image { Aspect = Aspect.AspectFit };
                pictureImage.SetBinding(Image.SourceProperty, "ManualUrl");

                // Fully qualified to the same PancakeView type named by the using directive; a
                // corner radius of 20 rounds the picture frame.
                var pictureFrame = new Xamarin.Forms.PancakeView.PancakeView
                {
                    CornerRadius = new CornerRadius(20d),
                    Margin = new Thickness(12d),
                    Content = pictureImage
                };
                Grid.SetRow(pictureFrame, 0);
                // The frame scales to 1.5 on press, with no command bound, so pressing gives
                // feedback only.
                pictureFrame.SetValue(TouchEffect.NativeAnimationProperty, true);
                pictureFrame.SetValue(TouchEffect.PressedScaleProperty, 1.5);
                cardGrid.Children.Add(pictureFrame);

                var titleGrid = new Grid
                {
                    Margin = new Thickness(10d, 0d)
                };
                Grid.SetRow(titleGrid, 1);
                // The fixed widths add up to 30 + 40 + 30 = 100 units. The 30×30 flag fills column
                // 0, and the description spans columns 1 and 2, giving it 70 units.
                titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30d) });
                titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40d) });
                titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30d) });

                var flagImage = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 30d,
                    WidthRequest = 30d,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(flagImage, 0);
                flagImage.SetBinding(Image.SourceProperty, "Flag");
                titleGrid.Children.Add(flagImage);

                var descriptionLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18d,
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                Grid.SetColumn(descriptionLabel, 1);
                Grid.SetColumnSpan(descriptionLabel, 2);
                descriptionLabel.SetBinding(Label.TextProperty, "Descrip");
                titleGrid.Children.Add(descriptionLabel);

                cardGrid.Children.Add(titleGrid);

                var priceGrid = new Grid
                {
                    Margin = new Thickness(10d, 0d)
                };
                Grid.SetRow(priceGrid, 2);
                // The fixed widths add up to 35 + 35 + 30 = 100 units. The currency takes the
                // first 35, and PriceStudentA spans the remaining 65.
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35d) });
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35d) });
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30d) });

                var currencyLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(currencyLabel, 0);
                currencyLabel.SetBinding(Label.TextProperty, "Currency");
                priceGrid.Children.Add(currencyLabel);

                var priceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(priceLabel, 1);
                Grid.SetColumnSpan(priceLabel, 2);
                priceLabel.SetBinding(Label.TextProperty, "PriceStudentA");
                priceGrid.Children.Add(priceLabel);

                cardGrid.Children.Add(priceGrid);

                // Row 3 of cardGrid receives no child, and the card grid is the StackLayout's only
                // child.
                itemLayout.Children.Add(cardGrid);
                return itemLayout;
            }
        }

        private sealed partial class cb
        {
            internal object[] parentValues;
            internal YouthPage root;
        }
    }
}
