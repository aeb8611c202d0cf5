namespace TELRANOR.App.Views.CustomViews
{
    /// <summary>
    /// Web view for the payment gateway: the page sets url and PostData (a form-encoded string),
    /// and the platform's web view posts PostData to url; the gateway's answer then arrives
    /// through Navigated. Here it only keeps the two values: nothing is posted.
    /// </summary>
    public class PayWebView : WebView
    {
        public static readonly BindableProperty urlProperty =
            BindableProperty.Create(nameof(url), typeof(string), typeof(PayWebView));

        public static readonly BindableProperty PostDataProperty =
            BindableProperty.Create(nameof(PostData), typeof(string), typeof(PayWebView));

        public string url
        {
            get { return (string)GetValue(urlProperty); }
            set { SetValue(urlProperty, value); }
        }

        public string PostData
        {
            get { return (string)GetValue(PostDataProperty); }
            set { SetValue(PostDataProperty, value); }
        }
    }
}
