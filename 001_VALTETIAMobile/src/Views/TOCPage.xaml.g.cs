namespace VALTETIA.Mobile.Views {
    using Xamarin.Forms;
    
    
    public partial class TOCPage : ContentPage {
        
        private sealed partial class LessonItemTemplate {
            
            private static object Resource(string key) {
                return Application.Current.Resources[key];
            }
            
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
                grid.SetBinding(VisualElement.IsVisibleProperty, "IsTeacher");
                
                var bar = new BoxView {
                    WidthRequest = 3d,
                };
                Grid.SetColumn(bar, 0);
                Grid.SetRowSpan(bar, 3);
                bar.SetOnAppThemeChanged(VisualElement.BackgroundColorProperty, Resource("SystemTeal"), Resource("SystemWhite"));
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
                
                var stackLayout = new StackLayout();
                stackLayout.Children.Add(frame);
                
                var viewCell = new ViewCell {
                    View = stackLayout,
                };
                return viewCell;
            }
        }
    }
}
