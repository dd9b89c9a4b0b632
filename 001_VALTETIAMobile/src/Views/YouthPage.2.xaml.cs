using Lottie.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace VALTETIA.Mobile.Views
{
    public partial class YouthPage : ContentPage
    {
        private sealed partial class LessonTemplate
        {
            /// <summary>
            /// Builds one lesson card; every item binding assumes the item exposes LessonNo,
            /// AvatarBGColor, Id, Topic and lDate.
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
                // The white resource applies in light theme and the dark one in dark theme; both
                // are looked up once, when the template is built.
                card.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("SystemWhite"), FindResource("SystemDark"));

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
                lessonAvatar.SetBinding(AvatarView.TextProperty, "LessonNo");
                lessonAvatar.SetBinding(AvatarView.ColorProperty, "AvatarBGColor");
                Grid.SetColumn(lessonAvatar, 0);
                Grid.SetRow(lessonAvatar, 0);
                TouchEffect.SetNativeAnimation(lessonAvatar, true);
                TouchEffect.SetPressedScale(lessonAvatar, 1.5);
                // The command is resolved against the CartsCollectionView's BindingContext rather
                // than the item, so a tap reaches the list owner's ShowSelectedLessonCommand; if
                // that name is not found in any parent name scope the source is null and the tap
                // does nothing.
                lessonAvatar.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.ShowSelectedLessonCommand", source: FindReference("CartsCollectionView")));
                // The item's Id is passed as the parameter, so both the badge and the book open
                // the same lesson.
                lessonAvatar.SetBinding(TouchEffect.CommandParameterProperty, "Id");
                grid.Children.Add(lessonAvatar);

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
                // Spanning columns 1 and 2 with End alignment pushes the book to the card's right
                // edge while the badge keeps column 0.
                Grid.SetColumnSpan(bookAnimation, 2);
                Grid.SetRow(bookAnimation, 0);
                TouchEffect.SetNativeAnimation(bookAnimation, true);
                TouchEffect.SetPressedScale(bookAnimation, 1.5);
                bookAnimation.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.ShowSelectedLessonCommand", source: FindReference("CartsCollectionView")));
                bookAnimation.SetBinding(TouchEffect.CommandParameterProperty, "Id");
                grid.Children.Add(bookAnimation);

                var dateLabel = new Label
                {
                    Padding = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(dateLabel, 0);
                // The date sits in row 4 while rows 2 and 3 stay empty; with Auto height those
                // rows take no space.
                Grid.SetRow(dateLabel, 4);
                Grid.SetColumnSpan(dateLabel, 3);
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                dateLabel.SetOnAppTheme<object>(Label.TextColorProperty, FindResource("TextForLight"), FindResource("TextForDark"));
                grid.Children.Add(dateLabel);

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

            private object FindResource(string key)
            {
                // Parents are searched in the order parentValues holds them, so the first element
                // defining the key wins over later ones and over the application.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                // A null result leaves the themed property with no value for that theme instead of
                // throwing.
                return null;
            }

            private object FindReference(string name)
            {
                // Returns the first element with this name in the nearest scope that holds it, or
                // null when none does.
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
                    {
                        var found = scope.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }

                return null;
            }
        }
    }
}
