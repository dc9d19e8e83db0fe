using System;
using System.Globalization;
using System.IO;
using Android.App;
using Plugin.CurrentActivity;

namespace AlnoNo.Droid.Components
{
    /// <summary>
    /// ビューモデルからバンドルリソースのURLを提供するためのクラス
    /// </summary>
    public class BundleResourceProvider
    {
        //
        //Field
        //
        private static readonly CultureInfo DefaultCulture = CultureInfo.GetCultureInfo("en");

        //
        //Methods
        //

        public string GetLocalizedUrl(string name)
        {
            var currentCulture = CultureInfo.CurrentUICulture;
            var fullName = GetLocalizedUrl(name, currentCulture);

            // For a Japanese UI and "help.html", the lookup tries files/ja/help.html, then
            // files/en/help.html. The second try is skipped when the UI is already English, since
            // it would repeat the first.
            if (string.IsNullOrEmpty(fullName) && (currentCulture.TwoLetterISOLanguageName != DefaultCulture.TwoLetterISOLanguageName))
            {
                fullName = GetLocalizedUrl(name, DefaultCulture);
            }

            return fullName;
        }

        public string GetLocalizedUrl(string name, CultureInfo culture)
        {
            var language = culture.TwoLetterISOLanguageName.ToLowerInvariant();
            // The language folder is the lowercase two-letter code, for example "en".
            var fullName = Path.Combine("files", language, name);

            try
            {
                //
                //構成プロパティ[Build Action]が[AndroidAsset]のアセットファイルは、
                //アプリケーションパッケージ内の"assets"の下に"files"サブフォルダとしてコピーされます。
                //したがってインスタンスメソッド引数の指すファイルは"assets/files/{culture}/{name}"に配置されます。
                //ビューモデルでファイルのURLを利用するときは、必ず"file:///android_asset/"プレフィックスを付ける必要があります。
                //http://developer.xamarin.com/guides/android/platform_features/platform_assets/

                var assetsStream = CrossCurrentActivity.Current.Activity.Assets.Open(fullName);

                // The stream only proves that the asset exists and is closed at once. The returned
                // URL points at the same asset path.
                if (assetsStream != null)
                {
                    assetsStream.Dispose();
                    return "file:///android_asset/" + fullName;
                }

                return null;
            }
            catch
            {
                // Any failure, such as a missing asset or no current activity, yields null.
                return null;
            }
        }
    }
}
