using System;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Common;
using VALTETIA.SharedLibrary.Models;
using VALTETIA.SharedLibrary.Models.ReferenceData;
using VALTETIA.SharedLibrary.Models.Transactional;
using VALTETIA.SharedLibrary.Models.UserAccount;
using VALTETIA.SharedLibrary.Services.ReferenceServices;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibraryPage : ContentPage
    {
        /// <summary>
        /// Only the first view gets the empty notice.
        /// </summary>
        private CollectionView TOCCollectionView1;
        private CollectionView TOCCollectionView2;
        private CollectionView TOCCollectionView3;
        private CollectionView TOCCollectionView4;

        public LibraryPage()
        {
            InitializeComponent();
            // This replaces the view model that InitializeComponent already assigned, so every
            // binding built there resolves against this instance.
            BindingContext = new LibraryPageViewModel();
        }

        /// <summary>
        /// The resource indexer throws when the key is absent, and callers cast the result, so each
        /// key must exist and hold the type the caller expects.
        /// </summary>
        private static object Resource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static void SetThemeTextColors(Picker picker)
        {
            picker.SetAppThemeColor(Picker.TitleColorProperty, (Color)Resource("TextForLight"), (Color)Resource("TextForDark"));
            picker.SetAppThemeColor(Picker.TextColorProperty, (Color)Resource("TextForLight"), (Color)Resource("TextForDark"));
        }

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

            Content = rootLayout;
        }

        private CollectionView CreateQuarterView(string itemsPath)
        {
            var collectionView = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                IsGrouped = false,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 0 }
            };
            // The path names the view-model property for one quarter, "Q1" to "Q4".
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(itemsPath));
            // All four quarter views share this one handler, so it must work out which view raised
            // the event from the sender.
            collectionView.SelectionChanged += TOCCollectionView1_SelectionChanged;
            return collectionView;
        }
    }
}
