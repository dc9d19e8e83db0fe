/*
 * Supplies the app's version name by reading the package info of the running Android application;
 * BuildDateString is a constant placeholder text.
 */
using AlnoNo.Services;

namespace AlnoNo.Droid.Services
{
  public class ApplicationInformationService : ApplicationInformationServiceBase
  {
    public ApplicationInformationService()
    {
    }

    public const string BuildDateString = @"Will be set by the builder.";

    public override string GetVersion()
    {
      var context = global::Android.App.Application.Context;
      var packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
      return packageInfo.VersionName;
    }
  }
}
