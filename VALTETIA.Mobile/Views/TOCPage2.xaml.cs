/*
 * Builds, in code, the item templates for five lesson lists on a page whose BindingContext is a
 * TOCViewModel, and handles taps on lessons. Each template is a four-row grid with a coloured side
 * bar and labels bound to LessonLabel, Topic, LessonAim and lDate; most are wrapped in a frame and
 * a swipe view. A CollectionView tap opens LessonPage. A ListView tap first checks registration
 * and payment through the UserCookie service. It then either opens LessonPage2 and saves the view
 * model's manual contents, or sends the user to login, to payment, or to an alert. Style and
 * colour keys are looked up in the page's resources first, then in the application's.
 */
using System;
using Xamarin.CommunityToolkit.Effects;
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VALTETIA.SharedLibrary.Data;
using VALTETIA.Mobile.Services;
using System.Linq;
using Xamarin.Essentials;
using VALTETIA.Mobile.Models;

namespace VALTETIA.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TOCPage2 : ContentPage
	{
		/// <summary>
		/// The view model taken from the BindingContext in the constructor; the item-selected
		/// handler reads its ManualContents when a paid lesson has not been downloaded yet.
		/// </summary>
		TOCViewModel vm;
		/// <summary>
		/// Preference service, resolved once in the constructor; it answers every registration,
		/// payment, download and email question the item-selected handler asks.
		/// </summary>
		UserCookie _preferenceService;
		public TOCPage2()
		{
			// Must run before BindingContext is read below, so that whatever context the XAML sets
			// is already in place when it is cast.
			InitializeComponent();

			_preferenceService = DependencyService.Get<UserCookie>();

			// A hard cast: if the XAML sets a BindingContext of another type, the constructor
			// throws here. If it sets none, vm stays null.
			vm = (TOCViewModel)BindingContext;
			// The first three lists use the page's own factory methods, so their cells can read
			// the page's Resources directly.
			lvQuaterOne.ItemTemplate = new DataTemplate(CreateLessonCell);
			lvQuaterTwo.ItemTemplate = new DataTemplate(CreateLessonCell2);
			lvQuaterThree.ItemTemplate = new DataTemplate(CreateLessonCell3);
			// Each cell gets a fresh LessonCellTemplate whose parentValues holds this page, so
			// that its FindResource can search the page's resources before the application's.
			lvQuaterFour.ItemTemplate = new DataTemplate(() => new LessonCellTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate());
			// LessonCellTemplate2 receives the page too, but its Resource helper only searches
			// application resources.
			lvYAYA.ItemTemplate = new DataTemplate(() => new LessonCellTemplate2 { parentValues = new object[] { this }, root = this }.LoadDataTemplate());
        }
        
		/// <summary>
		/// Pushes a LessonPage for the tapped ContentsData and then clears the selection so the
		/// same item can be tapped again.
		/// </summary>
		async void TOCCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

			// Items that are not ContentsData cast to null and are ignored, just like an empty
			// selection.
			var selectedToc = e.CurrentSelection.FirstOrDefault() as ContentsData;

			// Clearing SelectedItem at the end raises SelectionChanged again with an empty
			// selection; this check makes that second call return without navigating.
			if (selectedToc == null)
			{
				return;
			}

			// Navigate to the lesson page
			await Navigation.PushAsync(new LessonPage(selectedToc));

	// Important! Deselect the previously selected item        
		((CollectionView)sender).SelectedItem = null;
	}
        

		/// <summary>
		/// Handles a ListView tap. Unregistered users go to registration. Paid content opens
		/// LessonPage2 and, on first open, saves the manual contents locally. Unpaid content leads
		/// to login, to payment, or to an alert.
		/// </summary>
		private async void lvQuaterOne_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// IsBusy acts as a re-entry guard. Clearing SelectedItem inside the try raises
			// ItemSelected again synchronously, and that nested call returns here because IsBusy
			// is still true.
			if (this.IsBusy == true)
			{
				return;
			}

			// Every exit from the try, including the early returns, passes through finally, which
			// resets IsBusy.
			try
			{

				if (this.IsBusy == false)
					this.IsBusy = true;

				// Registration is checked before the item is looked at, so even a null selection
				// sends an unregistered user to the registration route.
				if (!_preferenceService.IsRegistered())
				{
                    await Shell.Current.GoToAsync("/registration");
					return;
				}
				// A null or non-ContentsData item returns without clearing the ListView selection.
				var content = e.SelectedItem as ContentsData;
				if (content == null)
				{
					return;
				}
				else
				{
					// Caller is set to "t" before the content is handed to LessonPage2 or
					// PaymentPage.
					content.Caller = "t";

					// The same Languages value and flag are passed to IsPaid and IsDownloaded
					// below, so payment and download state are keyed the same way.
					if (_preferenceService.IsPaid(content.Languages, true) == true)
					{
						// The save below runs only after this push completes, so the lesson page
						// is already showing while the contents are stored.
						await Navigation.PushAsync(new LessonPage2(content));
						((ListView)sender).SelectedItem = null;
						// The download step runs only while the flagged download state is false;
						// once it is set, later taps skip it.
						if(_preferenceService.IsDownloaded(content.Languages, true) == false)
						{
							// Uses the view model's ManualContents, not the tapped item. Nothing
							// is saved when that list is null.
							var contents = vm.ManualContents;
							// Save returns a count. The download flags are set only when it is
							// greater than zero, so a save that stores nothing leaves the item to
							// be tried again on the next tap.
							if (contents != null && await App.Database.Save(contents, content.Languages, content.CYear) > 0)
							{
								// Two download markers are set for the language: one with the flag
								// and one without. Each matches an IsDownloaded/SetDownload
								// overload used elsewhere.
								_preferenceService.SetDownload(content.Languages, true);
								_preferenceService.SetDownload(content.Languages);
							}
						}
					}
					else
					{

						// The stored email is needed both to know who is buying and to fill the
						// payment model. A null, empty or whitespace value is treated as not
						// logged in.
						var toc = _preferenceService.GetEmail();
						if (string.IsNullOrWhiteSpace(toc))
						{
							// Uses an absolute Shell route, which replaces the navigation stack
							// rather than pushing onto it.
							await Shell.Current.GoToAsync("//LoginPage");
						}
						else
						{
							// TReadyfS decides whether this content can be bought at all. When it
							// is false, the user only sees the "not ready for sales" alert.
							if (content.TReadyfS)
							{
								// Purchase is attempted only with full internet access. Restricted
								// or portal-limited connections take the no-internet alert.
								if (Connectivity.NetworkAccess == NetworkAccess.Internet)
								{
									// The payment model carries the stored email and the teacher
									// price. For example, with PriceTeacher 2500 and a stored
									// email, the model gets that email and amount 2500.
									PaystackModel pm = new PaystackModel();
									content.Category = "t";
									decimal price = content.PriceTeacher;
									pm.email = toc;
									pm.amount = price;
									// Pushed on the application's MainPage navigation, not on this
									// page's Navigation.
									await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage(content, pm));
								}
								else
								{
									await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!, internet required to make purchase!", "OK");
								}
							}
							else
							{
								await Application.Current.MainPage.DisplayAlert("Info!", $"Sorry, {content.LanguageLabel} teacher's manual not ready for sales!", "OK");
							}
						}
						((ListView)sender).SelectedItem = null;
					}
				}
			}
			finally
			{
				// Runs on every path, including exceptions from navigation or the database, so the
				// guard never stays set.
				this.IsBusy = false;
			}
		}

        /// <summary>
        /// Looks in the page's own ResourceDictionary first, then falls back to the application's
        /// indexer, which throws KeyNotFoundException when the key is in neither.
        /// </summary>
        private object Resource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Cell factory for the first list: a green-accented swipeable frame with a touch effect.
        /// The swipe item has only text and no command or handler attached.
        /// </summary>
        private ViewCell CreateLessonCell()
        {
            var swipeItem = new SwipeItem
            {
                Text = ">>>"
            };
            // The first colour applies in the light theme and the second in the dark theme. The
            // (Color) cast throws if the resource is not a Color.
            swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                (Color)Resource("SystemGreen"),
                (Color)Resource("SystemDark"));

            var swipeItems = new SwipeItems();
            swipeItems.Add(swipeItem);

            // Four Auto rows hold the lesson label, topic, aim and date. Column 0 holds the side
            // bar and column 1 holds the labels.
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
            // With the touch effect, the grid grows to 1.1 times its size while pressed, so a
            // 300-wide row shows at 330 during the press.
            TouchEffect.SetNativeAnimation(grid, true);
            TouchEffect.SetPressedScale(grid, 1.1);

            var sideBar = new BoxView
            {
                WidthRequest = 3
            };
            // The bar takes SystemGreen in light theme and SystemWhite in dark theme, while the
            // swipe item uses SystemDark in dark theme.
            sideBar.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)Resource("SystemGreen"),
                (Color)Resource("SystemWhite"));
            Grid.SetColumn(sideBar, 0);
            // The bar spans rows 0 to 2 only, so the date in row 3 sits below the end of the bar.
            Grid.SetRowSpan(sideBar, 3);
            grid.Children.Add(sideBar);

            // The 10-unit left padding on each label keeps text clear of the 3-wide bar in the
            // neighbouring column.
            var lessonLabel = new Label
            {
                Style = (Style)Resource("LabelSmall"),
                Padding = new Thickness(10, 0, 0, 0),
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            // Bindings are resolved against each row's item, not against the page's view model.
            lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
            Grid.SetRow(lessonLabel, 0);
            Grid.SetColumn(lessonLabel, 1);
            grid.Children.Add(lessonLabel);

            var topicLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 0, 0, 0),
                Style = (Style)Resource("LabelSmall"),
                FontSize = 13,
                FontAttributes = FontAttributes.Bold
            };
            topicLabel.SetBinding(Label.TextProperty, "Topic");
            Grid.SetRow(topicLabel, 1);
            Grid.SetColumn(topicLabel, 1);
            grid.Children.Add(topicLabel);

            var aimLabel = new Label
            {
                Style = (Style)Resource("LabelSmall"),
                Padding = new Thickness(10, 0, 0, 0),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            aimLabel.SetBinding(Label.TextProperty, "LessonAim");
            Grid.SetRow(aimLabel, 2);
            Grid.SetColumn(aimLabel, 1);
            grid.Children.Add(aimLabel);

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 0, 0, 0),
                Style = (Style)Resource("LabelMicro")
            };
            dateLabel.SetBinding(Label.TextProperty, "lDate");
            Grid.SetRow(dateLabel, 3);
            Grid.SetColumn(dateLabel, 1);
            grid.Children.Add(dateLabel);

            // Bottom padding is 0, so the date row sits at the frame's lower edge.
            var frame = new Frame
            {
                Padding = new Thickness(6, 5, 6, 0),
                Style = (Style)Resource("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = grid
            };

            // Only RightItems are set, so the ">>>" item is revealed by swiping the row toward the
            // left.
            var swipeView = new SwipeView
            {
                IsVisible = true,
                RightItems = swipeItems,
                Content = frame
            };

            return new ViewCell
            {
                View = swipeView
            };
        }


        /// <summary>
        /// Same lookup order and same exception on a missing key as Resource, used by the second
        /// list's factory.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Same layout as CreateLessonCell, but with a pink accent for the swipe item and side bar.
        /// </summary>
        private ViewCell CreateLessonCell2()
        {
            var swipeItem = new SwipeItem { Text = ">>>" };
            // SetOnAppTheme takes the raw resource objects without a Color cast, so a resource of
            // the wrong type is only rejected when the property is set.
            swipeItem.SetOnAppTheme(SwipeItem.BackgroundColorProperty, GetResource("SystemPink"), GetResource("SystemDark"));

            var swipeItems = new SwipeItems();
            swipeItems.Add(swipeItem);

            // The type converters parse "Auto,Auto,Auto,Auto" and "Auto,Auto" into the same four
            // Auto rows and two Auto columns the other factories build directly.
            var grid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,Auto"),
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto")
            };
            TouchEffect.SetNativeAnimation(grid, true);
            TouchEffect.SetPressedScale(grid, 1.1);

            var sideBar = new BoxView { WidthRequest = 3d };
            Grid.SetColumn(sideBar, 0);
            Grid.SetRowSpan(sideBar, 3);
            // Pink in light theme and white in dark theme, matching the swipe item's light colour.
            sideBar.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetResource("SystemPink"), GetResource("SystemWhite"));
            grid.Children.Add(sideBar);

            var lessonLabel = new Label
            {
                Style = (Style)GetResource("LabelSmall"),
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
                Style = (Style)GetResource("LabelSmall"),
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(topicLabel, 1);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, "Topic");
            grid.Children.Add(topicLabel);

            var aimLabel = new Label
            {
                Style = (Style)GetResource("LabelSmall"),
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
                Style = (Style)GetResource("LabelMicro")
            };
            Grid.SetRow(dateLabel, 3);
            Grid.SetColumn(dateLabel, 1);
            dateLabel.SetBinding(Label.TextProperty, "lDate");
            grid.Children.Add(dateLabel);

            // Same frame padding and style as the other cells, so rows from every list line up in
            // height and inset.
            var frame = new Frame
            {
                Padding = new Thickness(6d, 5d, 6d, 0d),
                Style = (Style)GetResource("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = grid
            };

            // IsVisible is left at its default here, unlike the explicit true in the first
            // factory.
            var swipeView = new SwipeView
            {
                RightItems = swipeItems,
                Content = frame
            };

            return new ViewCell { View = swipeView };
        }

        /// <summary>
        /// Cell factory for the third list: teal accent, with no swipe view and no touch effect, so
        /// rows neither swipe nor scale when pressed.
        /// </summary>
        private ViewCell CreateLessonCell3()
        {
            var grid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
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

            var accentBar = new BoxView { WidthRequest = 3d };
            Grid.SetColumn(accentBar, 0);
            Grid.SetRowSpan(accentBar, 3);
            // The light-theme colour is SystemTeal and the dark-theme colour is SystemWhite; both
            // casts throw if the resource is not a Color.
            accentBar.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)FindResource("SystemTeal"),
                (Color)FindResource("SystemWhite"));
            grid.Children.Add(accentBar);

            var lessonLabel = new Label
            {
                Style = (Style)FindResource("LabelSmall"),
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
                Style = (Style)FindResource("LabelSmall"),
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(topicLabel, 1);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, "Topic");
            grid.Children.Add(topicLabel);

            var aimLabel = new Label
            {
                Style = (Style)FindResource("LabelSmall"),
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
                Style = (Style)FindResource("LabelMicro")
            };
            Grid.SetRow(dateLabel, 3);
            Grid.SetColumn(dateLabel, 1);
            dateLabel.SetBinding(Label.TextProperty, "lDate");
            grid.Children.Add(dateLabel);

            var frame = new Frame
            {
                Padding = new Thickness(6d, 5d, 6d, 0d),
                Style = (Style)FindResource("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = grid
            };

            // The frame is the cell's whole view, with no SwipeView around it.
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Page-first, application-second lookup for the teal cells. The application indexer throws
        /// on a missing key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }


        private sealed partial class LessonCellTemplate
        {


            /// <summary>
            /// Holds the objects searched for resources before the application. The page passes
            /// only itself.
            /// </summary>
            internal object[] parentValues;


            internal TOCPage2 root;
            /// <summary>
            /// Builds the fourth list's cell: a frame around the same four-row grid, without a
            /// swipe view or touch effect.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var frame = new Frame();
                frame.Padding = new Thickness(6, 5, 6, 0);
                // A missing style key yields null here instead of an exception, because this
                // class's FindResource returns null.
                frame.Style = (Style)FindResource("BaseFrame");
                frame.BorderColor = Color.Transparent;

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

                var marker = new BoxView();
                Grid.SetColumn(marker, 0);
                Grid.SetRowSpan(marker, 3);
                marker.WidthRequest = 3;
                // The side bar is Primary in light theme and SystemWhite in dark theme. Passing
                // <object> accepts the resources without casting them to Color.
                marker.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("Primary"), FindResource("SystemWhite"));
                grid.Children.Add(marker);

                var lessonLabel = new Label();
                Grid.SetRow(lessonLabel, 0);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                lessonLabel.Style = (Style)FindResource("LabelSmall");
                lessonLabel.Padding = new Thickness(10, 0, 0, 0);
                lessonLabel.FontSize = 12;
                lessonLabel.FontAttributes = FontAttributes.Bold;
                lessonLabel.HorizontalOptions = LayoutOptions.Start;
                lessonLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(lessonLabel);

                var topicLabel = new Label();
                Grid.SetRow(topicLabel, 1);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, "Topic");
                topicLabel.VerticalOptions = LayoutOptions.Start;
                topicLabel.Padding = new Thickness(10, 0, 0, 0);
                topicLabel.Style = (Style)FindResource("LabelSmall");
                topicLabel.FontSize = 13;
                topicLabel.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(topicLabel);

                var aimLabel = new Label();
                Grid.SetRow(aimLabel, 2);
                Grid.SetColumn(aimLabel, 1);
                aimLabel.SetBinding(Label.TextProperty, "LessonAim");
                aimLabel.Style = (Style)FindResource("LabelSmall");
                aimLabel.Padding = new Thickness(10, 0, 0, 0);
                aimLabel.FontSize = 12;
                aimLabel.HorizontalOptions = LayoutOptions.Start;
                aimLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(aimLabel);

                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 3);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                dateLabel.VerticalOptions = LayoutOptions.Start;
                dateLabel.Padding = new Thickness(10, 0, 0, 0);
                dateLabel.Style = (Style)FindResource("LabelMicro");
                grid.Children.Add(dateLabel);

                frame.Content = grid;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Walks parentValues in order and returns the first VisualElement resource matching
            /// the key, then tries the application, and finally returns null. Entries that are not
            /// VisualElements are skipped.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                return null;
            }
        }

        private sealed partial class LessonCellTemplate2
        {

            internal object[] parentValues;

            internal TOCPage2 root;
            /// <summary>
            /// Builds the swipeable, purple-accented cell for the fifth list, with the same touch
            /// scaling as the first two lists.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var swipeItem = new SwipeItem
                {
                    Text = ">>>"
                };
                // Purple in light theme and dark in dark theme; a missing key gives null, so the
                // colour falls back to the property's default.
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
                // Pressing a row scales it to 1.1 times its size, as in the first two factories.
                TouchEffect.SetPressedScale(grid, 1.1);

                var sideBar = new BoxView
                {
                    WidthRequest = 3d
                };
                Grid.SetColumn(sideBar, 0);
                Grid.SetRowSpan(sideBar, 3);
                // The bar shares its light-theme purple with the swipe item but switches to
                // SystemWhite in dark theme.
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
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                grid.Children.Add(dateLabel);

                // A missing BaseFrame key leaves Style null, so the frame keeps its default look
                // apart from the explicit padding and border.
                var frame = new Frame
                {
                    Padding = new Thickness(6d, 5d, 6d, 0d),
                    Style = (Style)Resource("BaseFrame"),
                    BorderColor = Color.Transparent,
                    Content = grid
                };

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
            /// Searches only application resources, ignoring parentValues and the page, and returns
            /// null when Application.Current is null or the key is missing.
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
