/*
 * Drives the app through the console host against simulated Bluetooth clocks and checks the device
 * list, pairing, upload and download, device settings, direct control and restore against what the
 * clocks end up holding. Each UI test replaces the shared simulated adapter's clocks from a spec
 * string before starting a fresh AppHost. Dispose then puts back the clocks read from the
 * environment, Bluetooth on and granted permissions, so the next test starts from the same
 * adapter. Because clocks answer in their own time, screens are polled with Until rather than read
 * once. Three tests work without the host, on a TestObjectProvider or the restore list directly.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.StandIn;
using Android.Text;
using Android.Widget;
using AlnoNo.Bindings;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Droid;
using AlnoNo.ViewModels.DeviceSettings;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;
using DroidApp = AlnoNo.Droid.App;

namespace AlnoNo.Tests.App
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which matters here because the
    /// simulated adapter is process-wide and AppHost rewrites HOME.
    /// </summary>
    [Collection("Clocks")]
    public sealed class DeviceJobTests : IDisposable
    {
        /// <summary>
        /// The cast throws InvalidCastException if CrossBluetoothLE.Current is not the simulated
        /// adapter.
        /// </summary>
        private static SimulatedBluetoothLE Ble => (SimulatedBluetoothLE)CrossBluetoothLE.Current;

        private static AppHost Start(string clocks)
        {
            // The clocks are set before the host starts so the app's first scan already sees them;
            // a spec such as "D22Astro:Garden;DY11BLE:Garage" yields clocks at index 0 and 1, and
            // a malformed spec throws InvalidOperationException here.
            Ble.SetClocks(SimulationSettings.ParseClocks(clocks));
            return new AppHost();
        }

        /// <summary>Gives the input, then shows the screen again until it holds the text (the clocks answer in their own time); returns all screens.</summary>
        private static string Until(AppHost app, string text, string input = "screen")
        {
            // Every screen is appended, not replaced, so assertions after Until can match text
            // from any screen seen along the way.
            var screens = app.Do(input);
            // At most 40 extra refreshes are taken; if the text never shows, Assert.Contains fails
            // and prints the whole transcript.
            for (var i = 0; i < 40 && !screens.Contains(text); i++)
            {
                screens += "\n" + app.Do("screen");
            }

            Assert.Contains(text, screens);
            return screens;
        }

        public void Dispose()
        {
            // Restores the clock list from the environment, which gives the default single clock
            // when the variable is unset.
            Ble.SetClocks(SimulationSettings.ReadClocks());
            Ble.SetState(BluetoothState.On);
            HostSettings.Permissions = PermissionAnswer.Grant;
        }

        [Fact]
        public void DevicesListsClocksScansAgainOnPullAndPairsWhereAClockAsksForIt()
        {
            using var app = Start("D22Astro:Garden;DY11BLE:Garage");

            var screen = Until(app, "Garage", "tap button_devices");
            // The advertised names differ per clock while device_name is the same for both, so the
            // rows are told apart by name and type.
            Assert.Contains("[name] \"Garden\"  [device_name] \"AlphaRex³\"  [device_type_name] \"D22 Astro\"", screen);
            Assert.Contains("[name] \"Garage\"  [device_name] \"AlphaRex³\"  [device_type_name] \"DY11 BLE\"", screen);

            // Keeps the existing clocks and adds one, so only a new scan triggered by the pull can
            // make Porch appear.
            Ble.SetClocks(Ble.Clocks.Concat(SimulationSettings.ParseClocks("D21:Porch")));
            Until(app, "[name] \"Porch\"", "pull refresh_layout");

            // Index 0 is Garden because ParseClocks numbers clocks in spec order.
            var garden = Ble.Clocks[0];
            screen = Until(app, "== MainActivity: Import", "item 1");
            Assert.Contains("toast: Pairing with Garden", screen);
            Assert.Equal(Bond.Bonded, ((BluetoothDevice)garden.NativeDevice).BondState);
            app.Do("back");
            // The second open must not pair again, since the clock is already bonded from the
            // first.
            Assert.DoesNotContain("Pairing", Until(app, "== MainActivity: Import", "item 1"));
        }

        [Fact]
        public void BluetoothOffAndARefusedPermissionShowTheirEmptyViewMessage()
        {
            using (var app = Start("D22Astro:Garden"))
            {
                Until(app, "Garden", "tap button_devices");
                // Bluetooth is switched off while the device list is on screen, so the empty view
                // must react to the state change.
                Ble.SetState(BluetoothState.Off);
                Until(app, "[empty_view_text] \"Bluetooth is off. Turn it on to find clocks.\"");
            }

            // Bluetooth is turned back on first, so the second empty view can only come from the
            // denied permission.
            Ble.SetState(BluetoothState.On);
            HostSettings.Permissions = PermissionAnswer.Deny;
            using (var app = new AppHost())
            {
                Until(app, "[empty_view_text] \"The app may not use Bluetooth. Allow it in the settings.\"", "drawer Devices");
            }
        }

        [Fact]
        public void ProjectUploadedFromTheListAndTheEditorDownloadsFromTheAdapterAsANewProjectOfThePickedVariant()
        {
            using var app = Start("D22Astro:Garden;DY11BLE:Garage;Adapter:Sam");
            var provider = DroidApp.ObjectProvider;
            var projects = provider.ProjectManager.Value;
            var project = projects.Create("Porch", ClockType.D22Astro);
            var arp = projects.Load(project);
            arp.File.Channels.Channels.Add(new ChannelModel());
            arp.File.Channels.Channels.Add(new ChannelModel { Programs = { new ProgramsModel { Type = ProgramType.Week, Programs = { new ProgramModel { Agreed = 1, SunOn = 1, SunOff = 1, HourOn = 6, HourOff = 22, MinuteOff = 30 } } } } });
            arp.File.Settings.SunsetOffsetHour2 = 1;
            projects.Save(project, arp);
            // The expected image goes through the app's own converter and serializer, so the
            // clock's image can be compared byte for byte.
            var image = provider.ArpBinarySerializer.Value.Serialize(provider.ArpXmlToBinaryConverter.Value.Convert(projects.Load(project)).Value);

            app.Do("tap button_projects");
            app.Do("item 1 actionsFrame");
            // The upload list for a D22Astro project is expected to offer Garden and the adapter
            // but not the DY11BLE clock.
            var screen = Until(app, "Sam", "popup Upload");
            Assert.Contains("\"Garden\"", screen);
            Assert.DoesNotContain("Garage", screen);
            Until(app, "Upload completed.", "item 1");
            // Clocks[0] is Garden, the clock picked as item 1.
            Assert.Equal(image, Ble.Clocks[0].GetImage());

            app.Do("tap OK");
            app.Do("back");
            app.Do("item 1");
            Until(app, "Sam", "menu Upload");
            Until(app, "Upload completed.", "item 2");
            // Clocks[2] is the adapter, whose image is what it was sent; item 2 picks it here
            // because Garage is not listed.
            Assert.Equal(image, Ble.Clocks[2].GetImage());

            app.Do("tap OK");
            app.Do("back");
            app.Do("back");
            app.Do("back");
            app.Do("tap button_devices");
            // Item 3 on the device list is the adapter; downloading from it asks which project
            // type to create.
            Until(app, "-- dialog: Please select project type", "item 3");
            app.Do("value numberPicker1 1");
            app.Do("tap custom_dialog_positive");
            app.Do("type project_entername_input Old");
            // Picker value 1 is expected to give a D22 DCF/GPS project.
            Until(app, "[nameTextView] \"Old\"  [clockTypeTextView] \"D22 DCF/GPS\"", "menu Accept");

            var old = provider.DatabaseEngine.Value.Projects.GetAll().Single(p => p.Name == "Old");
            var back = projects.Load(old);
            Assert.Equal((int)ClockType.D22DCFGPS, old.ClockType);
            // The downloaded project must keep the sunset offset and the week program written into
            // the uploaded image.
            Assert.Equal(1, back.File.Settings.SunsetOffsetHour2);
            var program = back.File.Channels.Channels[1].Programs.Single(p => p.Type == ProgramType.Week).Programs.Single();
            Assert.Equal((1, 1, 6, 22, 30), (program.SunOn, program.SunOff, program.HourOn, program.HourOff, program.MinuteOff));
        }

        [Fact]
        public void DeviceSettingsShowAndChangeTheClock()
        {
            using var app = Start("DY11BLE:Garage");
            var garage = Ble.Clocks[0];
            // The bond is read before any change so the last assertion can check that the password
            // change removed it.
            var bond = (BluetoothDevice)garage.NativeDevice;

            app.Do("tap button_direct_control");
            Until(app, "toast: Pairing with Garage", "item 1");
            app.Do("back");
            var screen = Until(app, "[settingValue] \"" + DateTime.Today.ToShortDateWithYearString(), "item 1");
            Assert.Contains("[settingName] \"Function\"  [settingValue] \"Channel 1: Automatic\"", screen);

            app.Do("item 3");
            app.Do("tap Choose time");
            app.Do("date date_picker 2030-05-06");
            app.Do("tap custom_dialog_positive");
            app.Do("value timepicker_dialog_hours 7");
            // Sets 2030-05-06 at 07:00 and expects the shown date and hour to follow; Current time
            // then brings the value back to today.
            Until(app, "[settingValue] \"" + new DateTime(2030, 5, 6).ToShortDateWithYearString() + " 07:", "tap custom_dialog_positive");
            app.Do("item 3");
            Until(app, "[settingValue] \"" + DateTime.Today.ToShortDateWithYearString(), "tap Current time");

            app.Do("item 4");
            app.Do("type message_dialog_input Shed");
            Until(app, "== MainActivity: Shed", "tap custom_dialog_positive");
            Assert.Equal("Shed", garage.Name);

            app.Do("item 2");
            app.Do("value numberPicker1 2");
            Until(app, "[settingName] \"Push button function\"  [settingValue] \"Automatic detection\"", "tap custom_dialog_positive");

            // Five digits are refused, a differing repeat is refused, and only a matching
            // six-digit pair changes the clock's password.
            foreach (var (password, repeat, message) in new[] { ("12345", "12345", "The password is not valid."), ("123456", "123457", "The passwords do not match."), ("123456", "123456", "The password of the clock was changed.") })
            {
                app.Do("item 5");
                Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationPassword, HostUi.TopDialog.FindViewById<EditText>(Resource.Id.message_dialog_input).InputType);
                app.Do("type message_dialog_input " + password);
                app.Do("type message_dialog_second_input " + repeat);
                Until(app, message, "tap custom_dialog_positive");
                app.Do("tap OK");
            }

            // Only the third attempt stuck, and the clock is expected to have dropped its bond
            // while the app stays on Device settings.
            Assert.Equal("123456", garage.Password);
            Assert.Equal(Bond.None, bond.BondState);
            Assert.Contains("== MainActivity: Device settings", app.Do("screen"));
        }

        [Fact]
        public void TheShownClockTimeRunsOnFromTheTimeItWasLastGiven()
        {
            using var provider = new TestObjectProvider();
            var time = new DeviceSettingsDeviceTimeDateItem(provider.I18N.Value) { Value = new ObservableObject<object>(null) };
            // The first value is set through SetValue so the item has a time it was given before
            // the object is replaced.
            time.Value.SetValue(new DateTime(2030, 5, 6, 7, 0, 0));

            time.Value = new ObservableObject<object>(new DateTime(2020, 1, 1, 12, 0, 0));
            time.Update();

            // The shown time must start from the replacement value, 2020-01-01 12:00, not from
            // 2030; five seconds allow for the time running on.
            Assert.Equal(new DateTime(2020, 1, 1, 12, 0, 0), (DateTime)time.Value.Value, TimeSpan.FromSeconds(5));
        }

        [Fact]
        public void DirectControlChangesTheClocksStatus()
        {
            using var app = Start("D22Astro:Garden");

            app.Do("tap button_direct_control");
            Until(app, "Channel 2: Automatic", "item 1");
            // Each step sets one channel's function through its picker, and the status list must
            // show both channels afterwards.
            foreach (var (item, function, status) in new[] { ("item 2", 1, "Channel 1: Permanently on\nChannel 2: Automatic"), ("item 3", 2, "Channel 1: Permanently on\nChannel 2: Twice per cycle") })
            {
                app.Do("menu Direct control");
                app.Do(item);
                app.Do("value numberPicker1 " + function);
                app.Do("tap custom_dialog_positive");
                Until(app, status, "back");
            }

            app.Do("menu Direct control");
            // Ticking the one-hour test is expected to show it checked at once and, after leaving,
            // as active in the status.
            Assert.Contains("[settingName] \"One-hour test\"  [settingOn] [x]", app.Do("item 1 settingOn"));
            Until(app, "[settingValue] \"One-hour test active\"", "back");
        }

        [Fact]
        public async Task DirectControlTellsOfAStatusTheClockDoesNotTakeAndSendsNothingWithoutAStatus()
        {
            using var provider = new TestObjectProvider();
            var devices = provider.DownloadViewModel.Value;
            devices.OnViewAppearing();
            // Waits at most 10 seconds, 200 times 50 ms, for the scan to find the single clock.
            for (var i = 0; i < 200 && devices.Devices.Count == 0; i++)
                await Task.Delay(50);
            devices.OnViewDisappearing();
            var status = provider.AmberSettingsHandler.Value.DeviceStatus;
            var control = provider.DirectControlDeviceViewModel.Value;
            control.Update(devices.Devices.Single());
            for (var i = 0; i < 100 && status.Value == null; i++)
                await Task.Delay(50);

            // the clock stops answering: the status is not taken
            var clock = devices.Devices.Single().BleDevice;
            // Stopping updates on the receive characteristic leaves the app without the clock's
            // replies, so the test status is never confirmed.
            clock.TryGetCharacteristic(clock.ServiceConfiguration.RecvUuid, out var replies);
            await replies.StopUpdatesAsync();
            control.Test.Value.SetValue(true);
            control.Test.Command.Execute(null);
            // Waits up to 20 seconds for the app to give up and show a dialog.
            for (var i = 0; i < 400 && provider.Views.Dialogs.Count == 0; i++)
                await Task.Delay(50);

            // the connection drops: no status is left to send
            Ble.Clocks[0].DropConnection();
            // After the drop the shared status is expected to become null, and the second Execute
            // then has nothing to send.
            for (var i = 0; i < 400 && status.Value != null; i++)
                await Task.Delay(50);
            control.Test.Command.Execute(null);

            // Exactly one dialog proves the second Execute showed nothing.
            Assert.Equal(new[] { "message_settingstimeout" }, provider.Views.Dialogs);
        }

        [Fact]
        public void RestoreIsAskedFirstAndThenRemembered()
        {
            using var app = Start("D22Astro:Gate:123456");

            app.Do("tap button_devices");
            Until(app, "Gate", "item 1 frame_actions");
            Assert.Contains("Restore the Bluetooth configuration of this clock?", app.Do("popup Restore"));
            Until(app, "The Bluetooth configuration was restored.", "tap Restore");
            // The restore is expected to reset the password from 123456 to 000000.
            Assert.Equal("000000", Ble.Clocks[0].Password);

            app.Do("tap OK");
            app.Do("item 1 frame_actions");
            Assert.Contains("The Bluetooth configuration of this clock was already restored.", app.Do("popup Restore"));
        }

        [Fact]
        public void ARestoredClockIsRememberedForTheProtectionTimeOnly()
        {
            var restored = new SettingRestoreBluetoothList
            {
                ["recent"] = new SettingRestoreBluetoothItem(Guid.NewGuid(), DateTime.UtcNow - SettingRestoreBluetoothList.ProtectionTime + TimeSpan.FromMinutes(1)),
                ["old"] = new SettingRestoreBluetoothItem(Guid.NewGuid(), DateTime.UtcNow - SettingRestoreBluetoothList.ProtectionTime - TimeSpan.FromMinutes(1))
            };

            // One entry lies a minute inside the protection time and one a minute outside; the
            // round trip through ToString and Load keeps only the first.
            Assert.Equal(new[] { "recent" }, SettingRestoreBluetoothList.Load(restored.ToString()).Keys);
        }
    }
}
