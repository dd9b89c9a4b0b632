/*
 * Builds the login screen entirely in code. InitializeComponent sets a LoginViewModel as the
 * binding context, then stacks a header, a sign-in form and a footer in a grid inside a
 * ScrollView. Entry text and validity flags, the busy indicator and the sign-in command bind to
 * view-model properties. Two buttons navigate through Shell instead.
 */
using System;
using System.Web;

using VALTETIA.Mobile.Extensions;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Holds the button labelled with the translated REGISTER text; clicking it runs
        /// btnRegister_Clicked.
        /// </summary>
        private Button btnLogin;

        public LoginPage()
        {
            InitializeComponent();
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            // The leading "//" makes this an absolute Shell route.
            await Shell.Current.GoToAsync("//home");
        }

        async void btnRegister_Clicked(object sender, EventArgs e)
        {
            // A relative route, pushed onto the current navigation stack.
            await Shell.Current.GoToAsync("registration");
        }

        private static Color ResourceColor(string key)
        {
            // Throws if the key is missing from the application resources or the value is not a
            // Color, so every key passed here must be defined there.
            return (Color)Application.Current.Resources[key];
        }

        private static BindingBase Translate(string key)
        {
            // Indexer path re-reads the key whenever the current culture changes, so bound text
            // follows language switches.
            return new Binding($"[{key}]", BindingMode.OneWay, source: LocalizationResourceManager.Current);
        }

        private static RowDefinitionCollection AutoRows(int count)
        {
            var rows = new RowDefinitionCollection();
            // A count of zero or less leaves the collection empty; AutoRows(5) gives the form
            // grid's rows 0 to 4.
            for (int i = 0; i < count; i++)
                rows.Add(new RowDefinition { Height = GridLength.Auto });
            return rows;
        }

        /// <summary>
        /// Builds the whole page in code; handlers referenced here live in the other part of this
        /// class.
        /// </summary>
        private void InitializeComponent()
        {
            BindingContext = new ViewModels.LoginViewModel();
            var invalidStyle = new Style(typeof(Entry));
            invalidStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = Color.Red });
            var validStyle = new Style(typeof(Entry));
            validStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = Color.Green });
            Resources = new ResourceDictionary
            {
                { "InvalidStyle", invalidStyle },
                { "ValidStyle", validStyle }
            };

            Shell.SetNavBarIsVisible(this, false);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            this.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemGreen"), ResourceColor("SystemDark"));

            // Header with logo and home button
            var logoButton = new Button
            {
                ImageSource = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "VALTETIA.Mobile.Resources.Images.dcelogo.png" }).ProvideValue(null),
                BackgroundColor = Color.White,
                BorderColor = ResourceColor("Primary"),
                BorderWidth = 5,
                Margin = new Thickness(0, 0, 15, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 190,
                WidthRequest = 190,
                CornerRadius = 90
            };
            Grid.SetColumn(logoButton, 0);
            Grid.SetColumnSpan(logoButton, 2);

            var logoFrame = new Frame
            {
                HeightRequest = 350,
                BorderColor = Color.Transparent,
                Margin = new Thickness(10, 20, 10, 20),
                Content = logoButton
            };
            logoFrame.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemGreen"), ResourceColor("SystemDark"));
            Grid.SetColumn(logoFrame, 0);

            var homeButton = new Button
            {
                Margin = new Thickness(15, 15, 15, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent,
                ImageSource = new FontImageSource
                {
                    FontFamily = "FAS",
                    Glyph = "\uF015",
                    Color = Color.White,
                    StyleId = "FontImageSourceStyle"
                }
            };
            homeButton.Clicked += Button_Clicked;
            Grid.SetColumn(homeButton, 0);
            Grid.SetColumnSpan(homeButton, 2);

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerGrid.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemGreen"), ResourceColor("SystemDark"));
            headerGrid.Children.Add(logoFrame);
            headerGrid.Children.Add(homeButton);

            var headerPancake = new PancakeView
            {
                CornerRadius = new CornerRadius(0, 0, 90, 0),
                Content = headerGrid
            };
            Grid.SetRow(headerPancake, 0);

            var headerStack = new StackLayout { HeightRequest = 350 };
            headerStack.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemWhite"), ResourceColor("SystemDark"));
            headerStack.Children.Add(headerPancake);
            Grid.SetRow(headerStack, 0);

            // Sign-in form
            var titleLabel = new Label
            {
                Text = "N.O.V",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Silver
            };
            Grid.SetRow(titleLabel, 0);

            var busyIndicator = new ActivityIndicator
            {
                Color = ResourceColor("SystemPink"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyIndicator.SetBinding(IsVisibleProperty, "IsBusy");
            Grid.SetRow(busyIndicator, 0);

            var emailEntry = new Entry
            {
                PlaceholderColor = Color.Silver,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold
            };
            emailEntry.SetBinding(Entry.TextProperty, "Email");
            emailEntry.SetBinding(Entry.PlaceholderProperty, Translate("EMAIL"));
            var emailValidation = new EmailValidationBehavior
            {
                Flags = ValidationFlags.ValidateOnValueChanging,
                InvalidStyle = invalidStyle,
                ValidStyle = validStyle
            };
            emailValidation.SetBinding(EmailValidationBehavior.IsValidProperty, "IsEmailValid");
            emailEntry.Behaviors.Add(emailValidation);
            Grid.SetRow(emailEntry, 1);

            var passwordEntry = new Entry
            {
                PlaceholderColor = Color.Silver,
                FontSize = 18,
                IsPassword = true,
                FontAttributes = FontAttributes.Bold
            };
            passwordEntry.SetBinding(Entry.TextProperty, "Password");
            passwordEntry.SetBinding(Entry.PlaceholderProperty, Translate("PASSWORD"));
            var passwordValidation = new CharactersValidationBehavior
            {
                Flags = ValidationFlags.ValidateOnValueChanging,
                CharacterType = CharacterType.Any,
                MinimumCharacterCount = 8,
                MaximumCharacterCount = 25,
                InvalidStyle = invalidStyle,
                ValidStyle = validStyle
            };
            passwordValidation.SetBinding(CharactersValidationBehavior.IsValidProperty, "IsPasswordValid");
            passwordEntry.Behaviors.Add(passwordValidation);
            Grid.SetRow(passwordEntry, 2);

            var signInButton = new Button
            {
                Text = "Login",
                VerticalOptions = LayoutOptions.Center
            };
            signInButton.SetBinding(Button.CommandProperty, "LoginCommand");
            signInButton.SetAppThemeColor(BackgroundColorProperty, ResourceColor("Primary"), ResourceColor("SystemWhite"));
            signInButton.SetAppThemeColor(Button.TextColorProperty, ResourceColor("SystemWhite"), ResourceColor("SystemDark"));
            Grid.SetRow(signInButton, 3);

            var forgotPasswordButton = new Button
            {
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 20,
                Margin = new Thickness(0, 10, 0, 0),
                WidthRequest = 120,
                FontSize = 12,
                HeightRequest = 40
            };
            forgotPasswordButton.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemGreen"), ResourceColor("SystemWhite"));
            forgotPasswordButton.SetAppThemeColor(Button.TextColorProperty, ResourceColor("SystemWhite"), ResourceColor("SystemDark"));
            forgotPasswordButton.SetBinding(Button.TextProperty, Translate("FORGOT_PASSWORD"));
            Grid.SetColumn(forgotPasswordButton, 0);

            btnLogin = new Button
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 10, 0),
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 40,
                WidthRequest = 120
            };
            btnLogin.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemPurple"), ResourceColor("SystemWhite"));
            btnLogin.SetAppThemeColor(Button.TextColorProperty, ResourceColor("SystemWhite"), ResourceColor("SystemDark"));
            btnLogin.SetBinding(Button.TextProperty, Translate("REGISTER"));
            btnLogin.Clicked += btnRegister_Clicked;
            Grid.SetColumn(btnLogin, 1);

            var linksGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };
            linksGrid.Children.Add(forgotPasswordButton);
            linksGrid.Children.Add(btnLogin);
            Grid.SetRow(linksGrid, 4);

            var formGrid = new Grid
            {
                RowDefinitions = AutoRows(5),
                Padding = new Thickness(20, 45, 20, 0),
                HeightRequest = 250
            };
            formGrid.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemWhite"), ResourceColor("SystemDark"));
            formGrid.Children.Add(titleLabel);
            formGrid.Children.Add(busyIndicator);
            formGrid.Children.Add(emailEntry);
            formGrid.Children.Add(passwordEntry);
            formGrid.Children.Add(signInButton);
            formGrid.Children.Add(linksGrid);

            var formPancake = new PancakeView
            {
                CornerRadius = new CornerRadius(0, 90, 0, 0),
                Content = formGrid
            };
            Grid.SetRow(formPancake, 1);

            var formStack = new StackLayout();
            formStack.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemGreen"), ResourceColor("SystemDark"));
            formStack.Children.Add(formPancake);
            Grid.SetRow(formStack, 1);

            // Footer
            var footerPancake = new PancakeView
            {
                CornerRadius = new CornerRadius(0, 0, 50, 50),
                Margin = new Thickness(0, -1, 0, 0),
                HeightRequest = 45
            };
            footerPancake.SetAppThemeColor(BackgroundColorProperty, ResourceColor("SystemWhite"), ResourceColor("SystemDark"));
            Grid.SetRow(footerPancake, 2);

            var siteLabel = new Label
            {
                FontSize = 16,
                Padding = new Thickness(0, 48, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            TouchEffect.SetNativeAnimation(siteLabel, true);
            TouchEffect.SetPressedScale(siteLabel, 1.1);
            siteLabel.SetBinding(TouchEffect.CommandProperty, "ShowVALTETIASiteCommand");
            var siteText = new FormattedString();
            siteText.Spans.Add(new Span
            {
                Text = "https://org.example",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            });
            siteLabel.FormattedText = siteText;
            Grid.SetRow(siteLabel, 3);

            var rootGrid = new Grid
            {
                RowDefinitions = AutoRows(4),
                RowSpacing = 0
            };
            rootGrid.Children.Add(headerStack);
            rootGrid.Children.Add(formStack);
            rootGrid.Children.Add(footerPancake);
            rootGrid.Children.Add(siteLabel);

            Content = new ScrollView { Content = rootGrid };
        }
    }
}
