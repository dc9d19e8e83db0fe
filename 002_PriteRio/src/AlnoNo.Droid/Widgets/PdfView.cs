/*
 * A WebView that every constructor, including the JNI handle one, sets up the same way: a default
 * WebChromeClient, JavaScript, zoom with built-in controls, and file access.
 */
using Android.Content;
using Android.Content.Res;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using AlnoNo.Droid.Bindings;
using AlnoNo.ViewModels;

namespace AlnoNo.Droid.Widgets
{
    public class PdfView : WebView
    {
        public PdfView(Context context)
            : base(context)
        {
            Initialize();
        }

        public PdfView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        public PdfView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public PdfView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected PdfView(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }

        private void Initialize()
        {
            SetWebChromeClient(new WebChromeClient());
            // Pages may load file URLs and read other file URLs, while pages loaded from file URLs
            // still may not reach other origins.
            Settings.AllowFileAccess = true;
            Settings.AllowFileAccessFromFileURLs = true;
            Settings.AllowUniversalAccessFromFileURLs = false;
            Settings.JavaScriptEnabled = true;
            // BuiltInZoomControls together with SetSupportZoom enables zooming of the loaded
            // content.
            Settings.BuiltInZoomControls = true;
            Settings.SetSupportZoom(true);
        }
    }
}
