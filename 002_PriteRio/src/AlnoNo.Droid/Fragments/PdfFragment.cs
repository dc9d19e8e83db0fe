/*
 * Shows a PDF in a PdfView by opening the bundled pdfjs viewer page with a file URL. The URL is
 * resolved, with localization, from the view model's file name, and nothing is loaded when no URL
 * is found.
 */
using System.Net;

namespace AlnoNo.Droid.Fragments
{
    using Components;
    using Widgets;
    using ViewModels;
    using Android.OS;
    using Android.Views;

    public abstract class PdfFragment<TViewModel> : FragmentBase<TViewModel>
        where TViewModel : PdfViewModel
    {
        private readonly BundleResourceProvider _bundleResourceProvider;

        private PdfView _pdfView;

        protected PdfFragment(
            TViewModel viewModel)
            : base(viewModel, Resource.Layout.Pdf)
        {
            this._bundleResourceProvider = new BundleResourceProvider();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var url = this._bundleResourceProvider.GetLocalizedUrl(this.ViewModel.Filename);

            if (!string.IsNullOrEmpty(url))
            {
                // The URL is encoded so its slashes, spaces and query characters stay inside the
                // single value of the viewer's file parameter.
                var encodedUrl = WebUtility.UrlEncode(url);

                this._pdfView = view.FindViewById<PdfView>(Resource.Id.PdfView);
                this._pdfView.LoadUrl($"file:///android_asset/pdfjs/web/viewer.html?file={encodedUrl}");
            }
        }
    }
}
