using VALTETIA.Mobile.Services.SendData;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.Mobile.ViewModels.Base;
using VALTETIA.Shared.DataTransformObject.Response.Lesson;
using VALTETIA.Shared.Enums.Prompt;
using System;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage : ContentPage
    {
        readonly ISendDataService<Agreement> sendDataService;
        readonly ISendDataService<Prompt, Prompt> sendDataPrompt;

        public TOCPage()
        {
            this.InitializeComponent();
        }

        public TOCPage(ISendDataService<Agreement> sendDataService, ISendDataService<Prompt, Prompt> sendDataPrompt)
        {
            this.InitializeComponent();
            this.sendDataService = sendDataService;
            this.sendDataPrompt = sendDataPrompt;
        }

        /// <summary>
        /// Opens a lesson only when the tapped cell is bound to a Curriculum; any other binding
        /// context is ignored silently.
        /// </summary>
        private async void ViewCell_Tapped(object sender, EventArgs e)
        {
            if (sender is ViewCell { } res)
            {
                if (res.BindingContext is Curriculum { } curriculum)
                {
                    // The checks run in order sign-in, then subscription, then prompt, so a
                    // signed-out user is never asked about subscribing and the agreement prompt
                    // only appears once both hold.
                    if (string.IsNullOrWhiteSpace(App.AccessToken))
                    {
                        await DisplayAlert("Information", "You should Sign in to start study the lesson", "Ok");
                        return;
                    }

                    if (App.Subscription is null)
                    {
                        await DisplayAlert("Information", "Please Subscribe to access the lesson", "Ok");
                        return;
                    }
                    

                    Agreement agreement = new()
                    {
                        LessonUid = curriculum.UID,
                    };

                    Prompt prompt = Prompt.GetPromptData(true);
                    // Tells the popup which Prompt property holds the text to display.
                    Expression<Func<Prompt, string>> path = (e) => e.Message;
                    PromptReturn promptReturn = await DisplayPromptPopupAsync(prompt, path);
                    
                    // A null return is treated like a cancel, so the agreement is sent only on an
                    // explicit Success.
                    if (promptReturn == null || promptReturn.Response is not PromptResult.Success)
                    {
                        return; // if Canceled, so not proceed
                    }

                    // Uses the field set by the two-argument constructor; when the page is built
                    // with the parameterless constructor this field stays null.
                    await sendDataService.SendData(LessonPage.AppRoute.StandardRoute, agreement);
                }
            }
        }

        private async void Image_Tapped(object sender, EventArgs e)
        {
            if (sender is Image { } res)
            {
                if (res.BindingContext is Curriculum { } curriculum)
                {
                    // No sign-in or subscription check here; the statement is passed on to the
                    // home route as a Prompt message.
                    await sendDataPrompt.SendData(HomePage.AppRoute.StandardRoute, new Prompt(){ Message = curriculum.Statement });
                }
            }
        }

    }
}
