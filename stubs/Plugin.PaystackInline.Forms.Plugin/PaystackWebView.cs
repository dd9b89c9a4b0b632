// Stand-in for Plugin.PaystackInline.Forms.Plugin (billing service, not rebuilt). It never reports
// a payment by itself: the user's only act on it is to close it (Close), which raises
// PaymentClosed. Only a test's own call (ReportSuccessForTest) raises PaymentSuccessful.
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

[assembly: InternalsVisibleTo("VALTETIA.Mobile.Tests")]

namespace Plugin.PaystackInline.Forms.Plugin
{
    public class PaystackWebView : View
    {
        public string Data { get; set; }
        public double WebViewHeight { get; set; }

        public event EventHandler<string> PaymentClosed;
        public event EventHandler<string> PaymentSuccessful;

        public void Close() => PaymentClosed?.Invoke(this, "closed");

        internal void ReportSuccessForTest(string message) => PaymentSuccessful?.Invoke(this, message);
    }
}
