// Stand-in for Xamarin.Forms.PancakeView: a plain content view that keeps its corner radius.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public CornerRadius CornerRadius { get; set; }
    }
}
