/*
 * Gets one current position on Android. It first makes sure location permission is held, then asks
 * the system location manager for updates from the best enabled provider and exposes the outcome
 * as a task. A TaskCompletionSource shared by the cancellation callback and the nested listener
 * carries the result. The LocationManager is fetched on first use and kept in a field for later
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;
using Android.Runtime;
using AlnoNo.Components;
using AlnoNo.Services;
using Plugin.CurrentActivity;

namespace AlnoNo.Droid.Services
{
  public partial class LocationService : ILocationService
  {
    private readonly ILocationPermission _locationPermission;
    private LocationManager _locationManager;

    public LocationService(ILocationPermission locationPermission)
    {
      this._locationPermission = locationPermission;
    }

    /// <summary>
    /// Returns null instead of throwing when permission is missing and the user does not grant it;
    /// otherwise it returns the task from AcquireCurrentLocationAsync, which may end canceled.
    /// </summary>
    public async Task<GeoCoordinate> GetCurrentLocationAsync(CancellationToken cancellationToken)
    {
      // First check for permission.
      if (!await this._locationPermission.CheckPermissionStatusAsync())
      {
        // Request the permission if not given.
        if (!await this._locationPermission.RequestPermissionAsync())
          return null;
      }

      // Acquire the location.
      return await AcquireCurrentLocationAsync(cancellationToken);
    }

    private Task<GeoCoordinate> AcquireCurrentLocationAsync(CancellationToken cancellationToken)
    {
      // Must run first, because every later step uses _locationManager.
      Initialize();

      // Create the listener.
      LocationListener locationListener = null;

      // Create the callback helper.
      var tcs = new TaskCompletionSource<GeoCoordinate>();

      // Initialize the cancellation token.
      CancellationTokenRegistration? registration = null;
      // registration is declared before Register so the callback can dispose its own registration;
      // if the token is already canceled, the callback runs inside Register while both
      // registration and the listener are still null.
      registration = cancellationToken.Register(
        s =>
        {
          if (locationListener != null)
            this._locationManager.RemoveUpdates(locationListener);
          registration?.Dispose();
          ((TaskCompletionSource<GeoCoordinate>)s).TrySetCanceled();
        }, tcs);

      // There are two types of locations:
      // - Passive providers are used to listen to location updates without actively requesting them.
      // - Normal providers can be requested explicitly.
      var highAccuracyProviders = this._locationManager.GetProviders(new Criteria
      {
        Accuracy = Accuracy.Fine,
        PowerRequirement = Power.High,
        CostAllowed = true
      }, true);

      // Both queries pass enabledOnly as true, so disabled providers are left out; Union then
      // keeps a provider that matches both criteria only once.
      var lowAccuracyProviders = this._locationManager.GetProviders(new Criteria
      {
        Accuracy = Accuracy.Coarse,
        PowerRequirement = Power.High,
        CostAllowed = true
      }, true);

      // Prefer the network provider, then the passive provider, otherwise any available one.
      var bestProvider = GetBestProvider(highAccuracyProviders.Union(lowAccuracyProviders).ToList());
      // With no enabled provider, the task is canceled at once and the registration disposed, so
      // callers see cancellation rather than a null location.
      if (bestProvider != null)
      {
        locationListener = new LocationListener(this._locationManager, tcs, registration.Value);
        // Zero minimum time and zero distance ask for updates as often as the provider gives them;
        // the listener receives the manager, task source and registration it needs to finish the
        // request.
        this._locationManager.RequestLocationUpdates(bestProvider, 0, 0, locationListener);
      }
      else
      {
        registration?.Dispose();
        tcs.SetCanceled();
      }

      return tcs.Task;
    }

    /// <summary>
    /// Returns null only for an empty list.
    /// </summary>
    private string GetBestProvider(IList<string> providers)
    {
      var provider =
                providers.FirstOrDefault(
          p => p.Equals(LocationManager.NetworkProvider, StringComparison.OrdinalIgnoreCase));
      if (provider == null)
      {
        provider =
                  providers.FirstOrDefault(
            p => p.Equals(LocationManager.PassiveProvider, StringComparison.OrdinalIgnoreCase)) ??
                  providers.FirstOrDefault();
      }
      return provider;
    }

    private void Initialize()
    {
      if (this._locationManager == null)
      {
        // Uses the activity that is current at the first call; later calls reuse this manager.
        this._locationManager = (LocationManager)CrossCurrentActivity.Current.Activity.GetSystemService(Context.LocationService);
      }
    }

    // ReSharper disable once InconsistentNaming
    private partial class LocationListener : Java.Lang.Object, ILocationListener
    {
      private readonly TaskCompletionSource<GeoCoordinate> _tcs;
      private readonly LocationManager _locationManager;
      private readonly CancellationTokenRegistration _cancellationTokenRegistration;

      public LocationListener(LocationManager locationManager, TaskCompletionSource<GeoCoordinate> tcs, CancellationTokenRegistration cancellationTokenRegistration)
      {
        this._locationManager = locationManager;
        this._tcs = tcs;
        this._cancellationTokenRegistration = cancellationTokenRegistration;
      }

      public void OnProviderDisabled(string provider)
      {
      }

      public void OnProviderEnabled(string provider)
      {
      }

      public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Android.OS.Bundle extras)
      {
      }
    }
  }
}
