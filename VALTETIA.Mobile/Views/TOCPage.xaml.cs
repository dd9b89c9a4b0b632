/*
 * Shows a table of contents of lessons in five ListViews, one for each quarter plus YAYA, and
 * sends a chosen lesson either to a lesson page or to a payment page. The constructor takes the
 * TOCViewModel from BindingContext. ApplyItemTemplates then gives each list a row template from
 * the student set or the teacher set, and does it again whenever the view model raises IsStudent.
 * The row templates are built in code by page methods and nested template classes, each looking up
 * styles and colors by key in page or application resources. The selection and tap handlers share
 * the page's IsBusy flag as a re-entry guard and check registration and purchase state through the
 * UserCookie service. A paid row opens the lesson and caches the manual contents in the local
 * database; an unpaid row gets an email, price and reference gathered for PaymentPage.
 */
using System;
using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Data;
using System.Linq;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage : ContentPage
    {
        /// <summary>
        /// Holds the view model read from BindingContext; the cast throws if that context is some
        /// other type, and both row handlers read IsStudent and ManualContents from it.
        /// </summary>
        TOCViewModel vm;
        /// <summary>
        /// Resolved once through DependencyService and used by both row handlers for registration,
        /// purchase, download, email and last-purchase lookups.
        /// </summary>
        private readonly VALTETIA.Mobile.Services.UserCookie _preferenceService;
        public TOCPage()
        {
               InitializeComponent();
                _preferenceService = DependencyService.Get<VALTETIA.Mobile.Services.UserCookie>();
                // InitializeComponent must run first so that any BindingContext set by the XAML is
                // in place before it is read here.
                vm = (TOCViewModel)this.BindingContext;
                ApplyItemTemplates();
                // Only IsStudent changes rebuild the templates; other property changes are
                // ignored. The lambda captures this page, so the view model keeps a reference to
                // it for as long as the subscription stays.
                vm.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(TOCViewModel.IsStudent))
                        ApplyItemTemplates();
                };
        }

        /// <summary>
        /// The quarter lists and YAYA show the student rows or the teacher rows of the edition
        /// shown, so the templates follow the view model's IsStudent.
        /// </summary>
        private void ApplyItemTemplates()
        {
            // Index i here pairs with index i in both template arrays below, so all three arrays
            // must keep the same order and the same length of five.
            var lists = new[] { lvQuaterOne, lvQuaterTwo, lvQuaterThree, lvQuaterFour, lvYAYA };
            // Student rows: the first and fourth quarters use the purple swipe template, the
            // second quarter and YAYA the pink swipe cell, and the third quarter the teal cell
            // with no swipe. Every DataTemplate here is created anew on each call, so a mode
            // toggle assigns fresh templates.
            var studentTemplates = new[]
            {
                new DataTemplate(() => new TocItemTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate()),
                new DataTemplate(CreateTocItemCell),
                new DataTemplate(CreateTopicCell),
                new DataTemplate(() => new TocItemTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate()),
                new DataTemplate(CreateTocItemCell)
            };
            // Teacher rows: the first and fourth quarters use the page's green swipe template,
            // which is already a DataTemplate and only needs a cast. The second quarter and YAYA
            // use TeacherItemTemplate, and the third quarter uses LessonItemTemplate. Each nested
            // template gets this page as its only parent value.
            var teacherTemplates = new[]
            {
                (DataTemplate)LoadDataTemplate(),
                new DataTemplate(() => new TeacherItemTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate()),
                new DataTemplate(() => new LessonItemTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate()),
                (DataTemplate)LoadDataTemplate(),
                new DataTemplate(() => new TeacherItemTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate())
            };
            // The mode is read from the view model at call time; for example, IsStudent false
            // gives lvQuaterThree the LessonItemTemplate rows and lvYAYA the TeacherItemTemplate
            // rows.
            for (int i = 0; i < lists.Length; i++)
                lists[i].ItemTemplate = vm.IsStudent ? studentTemplates[i] : teacherTemplates[i];
        }

        /// <summary>
        /// Opens LessonPage for the first selected ContentsData in a CollectionView, with none of
        /// the registration or purchase checks that the ListView handlers below make.
        /// </summary>
        async void TOCCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // FirstOrDefault plus the as-cast turn an empty selection, or an item that is not
            // ContentsData, into null.
            ContentsData currentSelection = e.CurrentSelection.FirstOrDefault() as ContentsData;
            // This also catches the SelectionChanged raised when the selection is cleared at the
            // end of this handler, so that second event does not navigate again.
            if (currentSelection == null)
                return;

            await Navigation.PushAsync(new LessonPage(currentSelection));

            // Don't allow selection
            ((CollectionView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Opens or sells the chosen row's manual for the current category: students when
        /// vm.IsStudent is true, teachers otherwise. The order is registration, then the paid check
        /// under a key built from category, language and CYear. A paid row then opens the lesson
        /// page and caches the contents once; an unpaid row goes through readiness, pending-payment
        /// and reference checks before PaymentPage.
        /// </summary>
        async void lvQuaterOne_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // IsBusy is shared with lvQuaterOne_ItemTapped, so whichever of the two starts first
            // on this page makes the other return at once until its finally block runs.
            if (IsBusy)
                return;

            try
            {
                // Set inside the try so that the finally block resets it on every exit, including
                // each early return below.
                if (IsBusy == false)
                    IsBusy = true;

                // Unregistered users are sent to the registration route before anything about the
                // row is read.
                if (!_preferenceService.IsRegistered())
                {
                    await Shell.Current.GoToAsync("/registration");
                    return;
                }

                // A null SelectedItem, as raised when the selection is cleared, or an item of
                // another type ends the handler here.
                ContentsData data = e.SelectedItem as ContentsData;
                if (data == null)
                    return;

                // The manual's identity comes from the row's language and CYear values plus the
                // fixed book type M below.
                string lang = data.Languages;

                string CYear = data.CYear;
                string bookType = "M";

                // The category follows the page-wide student/teacher mode, not any property of the
                // row.
                bool purchaseType = vm.IsStudent;
                string cat = purchaseType ? "s" : "t";

                // The key is M, then A, then the upper-cased category letter, then the language,
                // then CYear. With Languages "EN" and CYear "C1", a student gets "MASENC1" and a
                // teacher "MATENC1". The same text is appended to the payment reference further
                // down.
                var paidKey = bookType + "A" + cat.ToUpper() + lang + CYear;

                // Caller is set on the row item before LessonPage or PaymentPage receives it, so
                // those pages get the category that opened it.
                data.Caller = cat;
                // A purchased key opens the lesson; the second LessonPage argument is false for
                // students and true for teachers.
                if (_preferenceService.IsPurchased(paidKey))
                {
                    //Support Student and Teacher Selection
                    if (purchaseType)
                    {
                        await Navigation.PushAsync(new LessonPage(data, false));
                        ((ListView)sender).SelectedItem = null;
                    }
                    else
                    {
                        await Navigation.PushAsync(new LessonPage(data, true));
                        ((ListView)sender).SelectedItem = null;
                    }


                    //Prevent data download if already available                
                    var transItem = bookType + "AT" + lang + CYear;
                    // Both category keys are checked, so contents cached under either category
                    // count as present. With the example above these are "MATENC1" and "MASENC1".
                    var stdItem = bookType + "AS" + lang + CYear;
                    bool isTDowloaded = _preferenceService.IsDownloaded(transItem);
                    bool isSDowloaded = _preferenceService.IsDownloaded(stdItem);
                    // Only when neither key is marked downloaded are the view model's
                    // ManualContents written to the local database.
                    if (!isTDowloaded && !isSDowloaded)
                    {
                        var lstIxtems = vm.ManualContents;
                        if (lstIxtems != null)
                        {
                            // Save returns a count. Only a positive count marks the item
                            // downloaded, and it marks paidKey alone, the current category, not
                            // the other one.
                            var i = await App.Database.Save(lstIxtems);
                            if (i > 0)
                            {
                                _preferenceService.SetDownload(paidKey);
                            }
                        }
                    }

                }
                else
                {
                    // Unpaid path: the payment model needs an email, so a blank one sends the user
                    // to the login page instead.
                    string email = _preferenceService.GetEmail();
                    if (string.IsNullOrWhiteSpace(email))
                    {
                        await Shell.Current.GoToAsync("//LoginPage");
                    }
                    else if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        // Readiness comes from the cached language record for the row's language,
                        // not from the row itself: SReadyfS gates student sales and TReadyfS gates
                        // teacher sales.
                        LanguagesData selectedLang = await GlobalModule.ReadTOCFromCache(data.Languages);
                        if(purchaseType)
                        {
                            if(selectedLang.SReadyfS == false)
                            {
                                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, selectedLang.Descrip + " [" + AppResource.MANUAL_STUDENT + "] not ready for purchase!", "OK");
                                return;
                            }
                        }
                        else
                        {
                            if (selectedLang.TReadyfS == false)
                            {
                                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, selectedLang.Descrip + " [" + AppResource.MANUAL_TEACHER + "] not ready for purchase!", "OK");
                                return;
                            }
                        }




                        // A stored last-purchase response of "no" marks an earlier payment as
                        // still open. It is resolved against the stored reference before any new
                        // purchase starts.
                        string errMsg = _preferenceService.GetLastPurchaseResponse();
                        if (errMsg == "no")
                        {
                            string lastPurchaseType = _preferenceService.GetLastPurchaseType();
                            string lastPurchaseLang = _preferenceService.GetLastPurchaseLanguage();

                            // A non-blank result is shown to the user. If it concerns the same
                            // category and language as this row, the handler stops here; for any
                            // other item the new purchase carries on after the message.
                            errMsg = await PaymentService.ResolvePaymentAsyn(_preferenceService.GetLastPurchaseRef());
                            if (!string.IsNullOrWhiteSpace(errMsg))
                            {
                                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, errMsg, "OK");
                                if (cat == lastPurchaseType && lastPurchaseLang == data.Languages)
                                {
                                    return;
                                }
                            }

                        }

                        // Cleared so the resolution message plays no part in the reference check
                        // below.
                        errMsg = null;
                        PaystackModel p = new PaystackModel();
                        // A blank generated reference aborts the purchase with an error and
                        // nothing is pushed.
                        String trans_id = GlobalModule.GenerateRef(GlobalModule.VALTETIACategory.A);

                        if (string.IsNullOrWhiteSpace(trans_id))
                        {
                            errMsg = AppResource.INCOMPLETE_REF;
                            await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, errMsg, "Ok");
                            return;
                        }

                        // The reference ends with the same text as paidKey, e.g. a generated
                        // reference followed by "MASENC1" for a student buying the example manual.
                        trans_id += bookType + "A" + cat.ToUpper() + lang + CYear;

                        // Category tells PaymentPage which manual is bought. The amount is the
                        // row's Price for students and PriceTeacher for teachers.
                        data.Category = cat;
                        decimal amt = purchaseType == true ? data.Price : data.PriceTeacher;

                        p.@ref = trans_id;
                        p.email = email;

                        p.amount = amt;

                        // Pushed on the application main page's navigation stack rather than on
                        // this page's Navigation.
                        await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage(data, p));
                    }
                    else
                        await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.INTERNET_REQUIRED, "OK");

                    // Don't allow selection
                    ((ListView)sender).SelectedItem = null;
                }
            }
            finally
            {
                // Every exit clears the selection, so the same row can be chosen again; IsBusy
                // still holds off the selection change that this raises.
                ((ListView)sender).SelectedItem = null;
                IsBusy = false;
            }

        }

        /// <summary>
        /// Teacher-only variant of the selection handler. It always uses category t, checks payment
        /// and download by language through UserCookie overloads that take a teacher flag, and
        /// opens LessonPage2 instead of LessonPage.
        /// </summary>
        async void lvQuaterOne_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (IsBusy)
                return;

            try
            {
                if (IsBusy == false)
                    IsBusy = true;

                // Same registration gate as the selection handler, and it runs before the tapped
                // item is read.
                if (!_preferenceService.IsRegistered())
                {
                    await Shell.Current.GoToAsync("/registration");
                    return;
                }

                // Reads the tapped item rather than the selection, so a cleared selection does not
                // reach this null check.
                ContentsData data = e.Item as ContentsData;
                if (data == null)
                    return;

                // Caller is always t here, whatever vm.IsStudent says.
                data.Caller = "t";
                // Paid state is looked up by language with the teacher flag, not by the category
                // key that lvQuaterOne_ItemSelected builds.
                if (_preferenceService.IsPaid(data.Languages, true))
                {
                    await Navigation.PushAsync(new LessonPage2(data));
                    ((ListView)sender).SelectedItem = null;

                    //Prevent data download if already available                
                    if (!_preferenceService.IsDownloaded(data.Languages, true))
                    {
                        var lstIxtems = vm.ManualContents;
                        if (lstIxtems != null)
                        {
                            // This Save overload also takes the language and CYear. On a positive
                            // count both the teacher download flag and the plain flag for that
                            // language are set.
                            var i = await App.Database.Save(lstIxtems, data.Languages, data.CYear);
                            if (i > 0)
                            {
                                _preferenceService.SetDownload(data.Languages, true);
                                _preferenceService.SetDownload(data.Languages);
                            }
                        }
                    }

                }
                else
                {
                    string email = _preferenceService.GetEmail();
                    if (string.IsNullOrWhiteSpace(email))
                    {
                        await Shell.Current.GoToAsync("//LoginPage");
                    }
                    else if (data.TReadyfS)
                    {
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            // Only email and amount are filled in on the payment model here; no
                            // reference is assigned, and Category is fixed to t.
                            PaystackModel p = new PaystackModel();

                            data.Category = "t";
                            decimal amt = data.PriceTeacher;

                            p.email = email;

                            p.amount = amt;

                            await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage(data, p));
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!, internet required to make purchase!", "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Info!", "Sorry, " + data.LanguageLabel + " teacher's manual not ready for sales!", "OK");
                    }

                    // Don't allow selection
                    ((ListView)sender).SelectedItem = null;
                }
            }
            finally
            {
                // Unlike the selection handler, this finally block only resets IsBusy; the
                // selection is cleared inside the branches instead.
                IsBusy = false;
            }
        }

        
        private sealed partial class LessonItemTemplate {

        
            /// <summary>
            /// ApplyItemTemplates sets this and root to this page; the LoadDataTemplate here reads
            /// resources only from the application.
            /// </summary>
            internal object[] parentValues;

        
            internal TOCPage root;
            
            /// <summary>
            /// Reads the key straight from the application resources, so a style defined only on
            /// the page is not seen here.
            /// </summary>
            private static object Resource(string key) {
                return Application.Current.Resources[key];
            }
            
            /// <summary>
            /// Builds the teacher row for the third quarter: a teal/white accent bar and four
            /// stacked labels for lesson label, topic, aim and date, with no swipe actions. The
            /// DataTemplate factory calls it once for each cell.
            /// </summary>
            internal object LoadDataTemplate() {
                var frame = new Frame {
                    Padding = new Thickness(6, 5, 6, 0),
                    Style = (Style)Resource("BaseFrame"),
                    BorderColor = Color.Transparent,
                };
                
                var grid = new Grid {
                    RowDefinitions = {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                    },
                };
                // The grid is shown only when the bound row item's IsTeacher is true.
                grid.SetBinding(VisualElement.IsVisibleProperty, "IsTeacher");
                
                var bar = new BoxView {
                    WidthRequest = 3d,
                };
                Grid.SetColumn(bar, 0);
                // The bar spans the first three of the four rows, so the date row sits beside no
                // bar.
                Grid.SetRowSpan(bar, 3);
                // The light theme uses SystemTeal and the dark theme SystemWhite.
                bar.SetOnAppTheme(VisualElement.BackgroundColorProperty, Resource("SystemTeal"), Resource("SystemWhite"));
                grid.Children.Add(bar);
                
                var lessonLabel = new Label {
                    Style = (Style)Resource("LabelSmall"),
                    Padding = new Thickness(10, 0, 0, 0),
                    FontSize = 12d,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                };
                Grid.SetRow(lessonLabel, 0);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                grid.Children.Add(lessonLabel);
                
                var topicLabel = new Label {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Style = (Style)Resource("LabelSmall"),
                    FontSize = 13d,
                    FontAttributes = FontAttributes.Bold,
                };
                Grid.SetRow(topicLabel, 1);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, "Topic");
                grid.Children.Add(topicLabel);
                
                var aimLabel = new Label {
                    Style = (Style)Resource("LabelSmall"),
                    Padding = new Thickness(10, 0, 0, 0),
                    FontSize = 12d,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                };
                Grid.SetRow(aimLabel, 2);
                Grid.SetColumn(aimLabel, 1);
                aimLabel.SetBinding(Label.TextProperty, "LessonAim");
                grid.Children.Add(aimLabel);
                
                var dateLabel = new Label {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Style = (Style)Resource("LabelMicro"),
                };
                Grid.SetRow(dateLabel, 3);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                grid.Children.Add(dateLabel);
                
                frame.Content = grid;
                
                // The frame is wrapped in a StackLayout, and that StackLayout becomes the cell's
                // view.
                var stackLayout = new StackLayout();
                stackLayout.Children.Add(frame);
                
                var viewCell = new ViewCell {
                    View = stackLayout,
                };
                return viewCell;
            }
        }

        /// <summary>
        /// Checks the page's own resources first, then falls back to the application resource
        /// indexer.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Student row for the second quarter and YAYA: a pink swipe item, a pink/white icon
        /// spanning three rows, then topic, lesson label and date. No handler is attached to the
        /// swipe item here.
        /// </summary>
        private ViewCell CreateTocItemCell()
        {
            var swipeItem = new SwipeItem
            {
                Text = ">>>"
            };
            swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)FindResource("SystemPink"), (Color)FindResource("SystemDark"));

            var swipeItems = new SwipeItems();
            swipeItems.Add(swipeItem);

            // Rows and columns are parsed from the same strings XAML would use: three Auto rows
            // and two Auto columns.
            var grid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto"),
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto")
            };
            // Shown only when the row item's IsStudent is true.
            grid.SetBinding(VisualElement.IsVisibleProperty, "IsStudent");
            grid.SetValue(TouchEffect.NativeAnimationProperty, true);
            // A pressed row scales to 1.1, i.e. 10% larger, with the platform's native touch
            // animation.
            grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

            var iconSource = new FontImageSource
            {
                FontFamily = "FAS",
                Glyph = "\uF007"
            };
            iconSource.SetAppThemeColor(FontImageSource.ColorProperty, (Color)FindResource("SystemPink"), (Color)FindResource("SystemWhite"));

            var icon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = iconSource
            };
            Grid.SetColumn(icon, 0);
            Grid.SetRowSpan(icon, 3);
            grid.Children.Add(icon);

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

            var stack = new StackLayout();
            stack.Children.Add(grid);

            var frame = new Frame
            {
                Padding = new Thickness(6, 5, 6, 0),
                Style = (Style)FindResource("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = stack
            };

            // Nesting runs grid, stack, frame, then the SwipeView, whose right side holds the
            // single >>> item.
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
        /// Teal student row for the third quarter. It has the same labels and icon layout as
        /// CreateTocItemCell but no swipe view and no touch effect, and the frame is the cell's
        /// view directly.
        /// </summary>
        private object CreateTopicCell()
        {
            var frame = new Frame
            {
                Padding = new Thickness(6, 5, 6, 0),
                Style = (Style)FindResource("BaseFrame"),
                BorderColor = Color.Transparent
            };

            var stack = new StackLayout();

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
            grid.SetBinding(VisualElement.IsVisibleProperty, "IsStudent");

            var image = new Image { HorizontalOptions = LayoutOptions.End };
            Grid.SetColumn(image, 0);
            Grid.SetRowSpan(image, 3);

            var icon = new FontImageSource { FontFamily = "FAS" };
            icon.SetAppThemeColor(FontImageSource.ColorProperty,
                (Color)FindResource("SystemTeal"),
                (Color)FindResource("SystemWhite"));
            icon.Glyph = "\uf007";
            image.Source = icon;
            grid.Children.Add(image);

            var topicLabel = new Label();
            Grid.SetRow(topicLabel, 0);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, "Topic");
            topicLabel.VerticalOptions = LayoutOptions.Start;
            topicLabel.Padding = new Thickness(10, 0, 0, 0);
            topicLabel.Style = (Style)FindResource("LabelSmall");
            topicLabel.FontSize = 13;
            topicLabel.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(topicLabel);

            var lessonLabel = new Label();
            Grid.SetRow(lessonLabel, 1);
            Grid.SetColumn(lessonLabel, 1);
            lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
            lessonLabel.Style = (Style)FindResource("LabelSmall");
            lessonLabel.Padding = new Thickness(10, 0, 0, 0);
            lessonLabel.FontSize = 12;
            lessonLabel.HorizontalOptions = LayoutOptions.Start;
            lessonLabel.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(lessonLabel);

            var dateLabel = new Label();
            Grid.SetRow(dateLabel, 2);
            Grid.SetColumn(dateLabel, 1);
            dateLabel.SetBinding(Label.TextProperty, "lDate");
            dateLabel.VerticalOptions = LayoutOptions.Start;
            dateLabel.Padding = new Thickness(10, 0, 0, 0);
            dateLabel.Style = (Style)FindResource("LabelMicro");
            grid.Children.Add(dateLabel);

            stack.Children.Add(grid);
            frame.Content = stack;

            return new ViewCell { View = frame };
        }


        private sealed partial class TocItemTemplate
        {


            /// <summary>
            /// Set to an array holding this page; LoadDataTemplate in this class reads resources
            /// only through GetResource.
            /// </summary>
            internal object[] parentValues;


            internal TOCPage root;
            /// <summary>
            /// Purple student row for the first and fourth quarters. Its layout, swipe item and
            /// touch effect match CreateTocItemCell, with purple in place of pink.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var moreItem = new SwipeItem();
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
                grid.SetBinding(VisualElement.IsVisibleProperty, "IsStudent");
                grid.SetValue(TouchEffect.NativeAnimationProperty, true);
                grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

                var icon = new FontImageSource { FontFamily = "FAS" };
                icon.SetAppThemeColor(FontImageSource.ColorProperty, GetResource<Color>("SystemPurple"), GetResource<Color>("SystemWhite"));
                icon.Glyph = "\uF007";

                var image = new Image { HorizontalOptions = LayoutOptions.End };
                Grid.SetColumn(image, 0);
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
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                dateLabel.VerticalOptions = LayoutOptions.Start;
                dateLabel.Padding = new Thickness(10, 0, 0, 0);
                dateLabel.Style = GetResource<Style>("LabelMicro");
                grid.Children.Add(dateLabel);

                var stack = new StackLayout();
                stack.Children.Add(grid);
                frame.Content = stack;
                swipeView.Content = frame;

                return new ViewCell { View = swipeView };
            }

            /// <summary>
            /// Casts straight from the application resources, so a value of another type under the
            /// key makes the cast throw.
            /// </summary>
            private static T GetResource<T>(string key)
            {
                return (T)Application.Current.Resources[key];
            }
        }

        /// <summary>
        /// Checks page resources first, then application resources, and returns null when neither
        /// holds the key. A null passed to a (Color) cast throws, as unboxing null to a struct
        /// does, while a (Style) cast simply yields null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Returns a DataTemplate, typed as object, for the first and fourth quarters in teacher
        /// mode. Its factory runs for each cell, so every resource lookup below is repeated per row
        /// and reads this page's resources at that moment.
        /// </summary>
        private object LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var swipeItem = new SwipeItem
                {
                    Text = ">>>"
                };
                swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)FindStaticResource("SystemGreen"),
                    (Color)FindStaticResource("SystemDark"));

                var accentBar = new BoxView
                {
                    WidthRequest = 3
                };
                Grid.SetColumn(accentBar, 0);
                Grid.SetRowSpan(accentBar, 3);
                accentBar.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindStaticResource("SystemGreen"),
                    (Color)FindStaticResource("SystemWhite"));

                var lessonLabel = new Label
                {
                    Style = (Style)FindStaticResource("LabelSmall"),
                    Padding = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(lessonLabel, 0);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");

                var topicLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Style = (Style)FindStaticResource("LabelSmall"),
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetRow(topicLabel, 1);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, "Topic");

                var aimLabel = new Label
                {
                    Style = (Style)FindStaticResource("LabelSmall"),
                    Padding = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(aimLabel, 2);
                Grid.SetColumn(aimLabel, 1);
                aimLabel.SetBinding(Label.TextProperty, "LessonAim");

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Style = (Style)FindStaticResource("LabelMicro")
                };
                Grid.SetRow(dateLabel, 3);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "lDate");

                // Children are added through the initializer. Their rows and columns were set
                // above as attached properties, so the order of this list does not decide
                // placement.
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
                    },
                    Children =
                    {
                        accentBar,
                        lessonLabel,
                        topicLabel,
                        aimLabel,
                        dateLabel
                    }
                };
                // Static setters for the same touch values that the student templates set through
                // SetValue.
                TouchEffect.SetNativeAnimation(grid, true);
                TouchEffect.SetPressedScale(grid, 1.1);

                var frame = new Frame
                {
                    Padding =new Thickness(6, 5, 6, 0),
                    Style = (Style)FindStaticResource("BaseFrame"),
                    BorderColor= Color.Transparent,
                    Content = grid
                };
                // Here the IsTeacher binding sits on the frame rather than the grid, and the
                // SwipeView around it stays visible.
                frame.SetBinding(VisualElement.IsVisibleProperty, "IsTeacher");

                return new ViewCell
                {
                    View = new SwipeView()
                    {
                        IsVisible = true,
                        RightItems = new SwipeItems
                        {
                            swipeItem
                        },
                        Content = new StackLayout
                        {
                            Children =
                            {
                                frame
                            }
                        }
                    }
                };
            });
        }

        private sealed partial class TeacherItemTemplate
        {

            /// <summary>
            /// ApplyItemTemplates sets this to an array holding just this page; FindResource
            /// searches it before the application resources.
            /// </summary>
            internal object[] parentValues;

            internal TOCPage root;
            /// <summary>
            /// Primary-colored teacher row for the second quarter and YAYA: accent bar, lesson
            /// label, topic, aim and date, with no swipe.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = new Thickness(6d, 5d, 6d, 0d)
                };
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
                grid.SetBinding(VisualElement.IsVisibleProperty, "IsTeacher");

                var accentBar = new BoxView();
                Grid.SetColumn(accentBar, 0);
                Grid.SetRowSpan(accentBar, 3);
                accentBar.WidthRequest = 3d;
                // SetOnAppTheme takes the light value first, so Primary shows in the light theme
                // and SystemWhite in the dark theme.
                object darkColor = FindResource("SystemWhite");
                object lightColor = FindResource("Primary");
                accentBar.SetOnAppTheme(VisualElement.BackgroundColorProperty, lightColor, darkColor);
                grid.Children.Add(accentBar);

                var lessonLabel = new Label();
                Grid.SetRow(lessonLabel, 0);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                lessonLabel.Style = (Style)FindResource("LabelSmall");
                lessonLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
                lessonLabel.FontSize = 12d;
                lessonLabel.FontAttributes = FontAttributes.Bold;
                lessonLabel.HorizontalOptions = LayoutOptions.Start;
                lessonLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(lessonLabel);

                var topicLabel = new Label();
                Grid.SetRow(topicLabel, 1);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, "Topic");
                topicLabel.VerticalOptions = LayoutOptions.Start;
                topicLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
                topicLabel.Style = (Style)FindResource("LabelSmall");
                topicLabel.FontSize = 13d;
                topicLabel.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(topicLabel);

                var aimLabel = new Label();
                Grid.SetRow(aimLabel, 2);
                Grid.SetColumn(aimLabel, 1);
                aimLabel.SetBinding(Label.TextProperty, "LessonAim");
                aimLabel.Style = (Style)FindResource("LabelSmall");
                aimLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
                aimLabel.FontSize = 12d;
                aimLabel.HorizontalOptions = LayoutOptions.Start;
                aimLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(aimLabel);

                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 3);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                dateLabel.VerticalOptions = LayoutOptions.Start;
                dateLabel.Padding = new Thickness(10d, 0d, 0d, 0d);
                dateLabel.Style = (Style)FindResource("LabelMicro");
                grid.Children.Add(dateLabel);

                frame.Content = grid;

                var stack = new StackLayout();
                stack.Children.Add(frame);

                var cell = new ViewCell();
                cell.View = stack;
                return cell;
            }

            /// <summary>
            /// Searches each VisualElement in parentValues, then the application. Unlike the page's
            /// FindStaticResource, it throws XamlParseException when no dictionary holds the key,
            /// so a missing key makes cell creation fail.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // The first parent holding the key wins.
                        if (parent is VisualElement provider && provider.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }
                // Reached only when no parent holds the key, or when parentValues is null.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                throw new XamlParseException($"StaticResource not found for key {key}");
            }
        }
    }
}
