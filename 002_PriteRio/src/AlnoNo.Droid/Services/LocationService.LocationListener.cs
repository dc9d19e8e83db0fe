/*
 * Answers a pending location request with the first fix it receives, then stops listening.
 */
using Android.Locations;
using AlnoNo.Components;

namespace AlnoNo.Droid.Services
{
  public partial class LocationService
  {
    private partial class LocationListener
    {
      public void OnLocationChanged(Location location)
      {
        this._locationManager.RemoveUpdates(this);
        this._cancellationTokenRegistration.Dispose();
        // TrySetResult leaves the task as it is if it has already been cancelled or completed.
        this._tcs.TrySetResult(new GeoCoordinate(location.Latitude, location.Longitude));
      }
    }
  }
}
