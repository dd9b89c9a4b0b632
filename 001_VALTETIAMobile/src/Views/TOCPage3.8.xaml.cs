using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TOCPage3 : ContentPage
	{
		/// <summary>
		/// Builds one table-of-contents row in code. It binds to LessonLabel, Topic and lDate on
		/// the row's binding context, and it reads the BaseFrame, LabelSmall, LabelMicro, Primary
		/// and SystemWhite application resources.
		/// </summary>
		private sealed class LessonTemplate
		{
			internal object LoadDataTemplate()
			{
				var RootFrame = new Frame();
				RootFrame.Padding = new Thickness(6, 5, 6, 0);
				// The Style is assigned before BorderColor, so the transparent border set on the
				// next line overrides whatever border the BaseFrame style gives.
				RootFrame.Style = (Style)Application.Current.Resources["BaseFrame"];
				RootFrame.BorderColor = Color.Transparent;

				// Column 0 holds the accent bar, column 1 the lesson label and column 2 the
				// topic/date stack.
				var g1 = new Grid { ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto } } };

				var l0 = new Label();
				l0.SetValue(Grid.ColumnProperty, 1);
				l0.SetBinding(Label.TextProperty, new Binding { Path = "LessonLabel" });
				l0.Style = (Style)Application.Current.Resources["LabelSmall"];
				// An explicit FontSize takes precedence over the size from the LabelSmall style.
				l0.FontSize = 12;
				l0.Padding = new Thickness(10, 0, 0, 0);
				l0.HorizontalOptions = LayoutOptions.Start;
				l0.VerticalOptions = LayoutOptions.Start;
				g1.Children.Add(l0);

				var l2 = new BoxView();
				l2.SetValue(Grid.ColumnProperty, 0);
				l2.WidthRequest = 3;

				// The bar is Primary in the light theme and SystemWhite in the dark theme, and it
				// updates when the app theme changes.
				l2.SetAppThemeColor(BoxView.BackgroundColorProperty,
				                       (Color)Application.Current.Resources["Primary"],
				                       (Color)Application.Current.Resources["SystemWhite"]);
				g1.Children.Add(l2);

				var g4 = new Grid { RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } } };
				g4.SetValue(Grid.ColumnProperty, 2);

				var l5 = new Label();
				l5.SetBinding(Label.TextProperty, new Binding { Path = "Topic" });
				l5.Style = (Style)Application.Current.Resources["LabelSmall"];
				l5.FontSize = 13;
				l5.FontAttributes = FontAttributes.Bold;
				l5.VerticalOptions = LayoutOptions.Start;
				g4.Children.Add(l5);

				var l6 = new Label();
				l6.SetValue(Grid.RowProperty, 1);
				l6.SetBinding(Label.TextProperty, new Binding { Path = "lDate" });
				l6.Style = (Style)Application.Current.Resources["LabelMicro"];
				l6.VerticalOptions = LayoutOptions.Start;
				g4.Children.Add(l6);

				g1.Children.Add(g4);

				RootFrame.Content = g1;

				// The row is wrapped in a ViewCell so that it can serve as a ListView cell.
				return (new ViewCell { View = RootFrame});
			}
		}
	}
}
