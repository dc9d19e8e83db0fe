/*
 * Extends the shared licence list with Android-only libraries by taking the list from the base
 * class and appending three entries before returning it.
 */
using System.Collections.Generic;
using AlnoNo.Components.About;
using AlnoNo.Core.Logging;
using AlnoNo.Services;

namespace AlnoNo.Droid.Services
{
  public class LicenceService : LicenceServiceBase
  {
    public LicenceService(IEmbeddedResourceProvider embeddedResourceProvider, ILogManager logManager)
        : base(embeddedResourceProvider, logManager)
    {
    }

    protected override List<Licence> GetLicences()
    {
      var list = base.GetLicences();
      // Only Name is set on these entries, so the other Licence fields keep their defaults; the
      // entries are appended to whatever list the base returned.
      list.AddRange(new[]
      {
        new Licence
        {
          Name = "MPAndroidChart",
        },
        new Licence
        {
          Name = "Current Activity Plugin for Xamarin.Android",
        },
        new Licence
        {
          Name = "Permissions Plugin for Xamarin",
        },
      });
      return list;
    }
  }
}
