using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace VALTETIA.Mobile.Views
{
    public partial class YouthPage : ContentPage
    {
        private sealed class ca
        {
            internal object[] parentValues;
            internal YouthPage root;

            internal object LoadDataTemplate()
            {
                // Only the "Selected" state is declared, so a selected card shows a transparent
                // background rather than the platform's highlight colour.
                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.Transparent
                });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(selectedState);

                var itemLayout = new StackLayout();
                // The group is attached to the outermost view because that view is the item root
                // that receives the "Selected" state.
                VisualStateManager.GetVisualStateGroups(itemLayout).Add(commonStates);

                // The fixed 300 height makes the star row take what is left after the three auto
                // rows; with no picture loaded, the star row still holds the space.
                var cardGrid = new Grid
                {
                    Padding = new Thickness(16d),
                    HeightRequest = 300d
                };
                // Row 0 is auto-sized yet holds the picture; row 1, the star row, holds the flag
                // and description.
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var pictureImage = new Image { Aspect = Aspect.AspectFit };
                // Bindings resolve against each item's BindingContext, so the item type needs
                // ManualUrl, Flag, Descrip, Currency and PriceStudentA properties.
                pictureImage.SetBinding(Image.SourceProperty, "ManualUrl");

                var pictureFrame = new Xamarin.Forms.PancakeView.PancakeView
                {
                    CornerRadius = new CornerRadius(20d),
                    Margin = new Thickness(12d),
                    Content = pictureImage
                };
                Grid.SetRow(pictureFrame, 0);
                // PressedScale 1.5 enlarges the rounded picture to one and a half times its size
                // while pressed.
                pictureFrame.SetValue(TouchEffect.NativeAnimationProperty, true);
                pictureFrame.SetValue(TouchEffect.PressedScaleProperty, 1.5);
                cardGrid.Children.Add(pictureFrame);

                var titleGrid = new Grid
                {
                    Margin = new Thickness(10d, 0d)
                };
                Grid.SetRow(titleGrid, 1);
                // The columns total 100 device units (30 + 40 + 30), so a long description spans
                // only the last 70.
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
                // Spanning columns 1 and 2 gives the description the 70 units to the right of the
                // 30-unit flag.
                Grid.SetColumnSpan(descriptionLabel, 2);
                descriptionLabel.SetBinding(Label.TextProperty, "Descrip");
                titleGrid.Children.Add(descriptionLabel);

                cardGrid.Children.Add(titleGrid);

                var priceGrid = new Grid
                {
                    Margin = new Thickness(10d, 0d)
                };
                Grid.SetRow(priceGrid, 2);
                // These columns also total 100 (35 + 35 + 30); the price spans the last two, 65
                // units.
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

                itemLayout.Children.Add(cardGrid);
                // A fresh view tree is returned on each call, so every item gets its own controls
                // and visual-state group.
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
