/*
 * These tests exercise the BLE layer against a simulated clock, reached by casting
 * CrossBluetoothLE.Current to SimulatedBluetoothLE, with services from a TestObjectProvider.
 * FindClockAsync scans through a devices view model to get the clock. The other tests connect to
 * it directly or through the settings handler or BLE server. They cover a project round trip,
 * date/time and status commands, routing a reply past cancelled requests, cancellation and
 * disconnect, a bad password, a failed restore and a connection lost during upload.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AlnoNo.Ble;
using AlnoNo.Ble.Exceptions;
using AlnoNo.Ble.Messaging;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Ble;
using AlnoNo.ViewModels.Devices;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace AlnoNo.Tests.Ble
{
    [Collection("Clocks")]
    public class ClockTests
    {
        /// <summary>
        /// Scanning runs between OnViewAppearing and OnViewDisappearing and is polled up to 200
        /// times every 50 ms. Single then throws unless exactly one device was found.
        /// </summary>
        private static async Task<BleDevice> FindClockAsync(DevicesAwareViewModelBase devices)
        {
            devices.OnViewAppearing();
            for (var i = 0; i < 200 && devices.Devices.Count == 0; i++)
                await Task.Delay(50);
            devices.OnViewDisappearing();
            return devices.Devices.Single().BleDevice;
        }

        [Fact]
        public async Task ProjectUploadedToAClockComesBackWithItsProgramsAndSettings()
        {
            using var provider = new TestObjectProvider();
            var clock = await FindClockAsync(provider.DownloadViewModel.Value);
            // Channel 0 is left without programs and channel 1 gets one week program; the project
            // is saved first because the uploader is given its file name.
            var project = provider.ProjectManager.Value.Create("Porch", ClockType.D22Astro);
            var arp = provider.ProjectManager.Value.Load(project);
            arp.File.Channels.Channels.Add(new ChannelModel());
            arp.File.Channels.Channels.Add(new ChannelModel { Programs = { new ProgramsModel { Type = ProgramType.Week, Programs = { new ProgramModel { Agreed = 1, SunOn = 1, SunOff = 1, AstroOn = 1, HourOff = 22, MinuteOff = 30 } } } } });
            arp.File.Settings.SunsetOffsetHour2 = 1;
            provider.ProjectManager.Value.Save(project, arp);

            var progress = new ObservableObject<int>(0);
            await clock.ConnectWithTimeoutAsync();
            await provider.AmberProjectUploader.Value.UploadAsync(clock, project.FileName, progress);
            var back = await provider.AmberProjectDownloader.Value.DownloadXmlModelAsync(clock, progress);
            await clock.DisconnectAsync();

            Assert.Equal(ClockType.D22Astro, back.File.ClockType);
            // The test never sets Width and Length, so 52 and 8 come from the new project and must
            // survive the round trip together with the changed sunset offset.
            Assert.Equal((52, 8, 1), (back.File.Settings.Width, back.File.Settings.Length, back.File.Settings.SunsetOffsetHour2));
            var program = back.File.Channels.Channels[1].Programs.Single(p => p.Type == ProgramType.Week).Programs.Single();
            Assert.Equal((1, 1, 1, 22, 30), (program.SunOn, program.SunOff, program.AstroOn, program.HourOff, program.MinuteOff));
            // An empty channel must come back empty, not with a default program.
            Assert.Empty(back.File.Channels.Channels[0].Programs);
        }

        [Fact]
        public async Task ClockKeepsItsDateTimeAndChannelStatus()
        {
            using var provider = new TestObjectProvider();
            var clock = await FindClockAsync(provider.DownloadViewModel.Value);
            var settings = provider.AmberSettingsHandler.Value;
            await settings.ConnectAsync(clock);

            // The clock's reply is compared to the set time with a 2-second tolerance.
            var time = await settings.ExecuteCommandSetDateTimeAsync(new DateTime(2030, 7, 14, 21, 5, 0));
            var status = await settings.ExecuteCommandSetStatusAsync(new AmberStatus { IsOneHourTestActive = true, ChannelTwoStatusType = AmberChannelStatusType.ForceOn });
            // DeviceStatus is updated in the background, so it is polled up to 100 times every 50
            // ms until a status with the one-hour test shows.
            for (var i = 0; i < 100 && !(settings.DeviceStatus.Value is AmberStatus polled && polled.IsOneHourTestActive); i++)
                await Task.Delay(50);
            var polledStatus = (AmberStatus)settings.DeviceStatus.Value;
            await settings.DisconnectAsync();

            Assert.Equal(new DateTime(2030, 7, 14, 21, 5, 0), time.Value, TimeSpan.FromSeconds(2));
            // Only channel two was forced on; channel one comes back as Auto.
            Assert.Equal((true, AmberChannelStatusType.Auto, AmberChannelStatusType.ForceOn), (status.IsOneHourTestActive, status.ChannelOneStatusType, status.ChannelTwoStatusType));
            Assert.Equal(AmberChannelStatusType.ForceOn, polledStatus.ChannelTwoStatusType);
        }

        [Fact]
        public async Task AReplyGoesToTheRequestWaitingForItNotToOneGivenUp()
        {
            using var provider = new TestObjectProvider();
            var clock = await FindClockAsync(provider.DownloadViewModel.Value);
            var server = provider.AmberBleServer.Value;
            await clock.ConnectWithTimeoutAsync();
            await server.AddClientAsync(clock);
            clock.TryGetCharacteristic(clock.ServiceConfiguration.RecvUuid, out var replies);
            // Sends a get-status request that ends when the given token is cancelled.
            Task<GetStatusResponseMessage> Post(CancellationToken token) => server.PostAsync<GetStatusRequestMessage, GetStatusResponseMessage>(clock, new GetStatusRequestMessage(), null, token, 1000, 1);

            // on threads of their own: two requests are given up while their replies are lost, then the first thread asks again
            using var mine = new CancellationTokenSource();
            using var other = new CancellationTokenSource();
            var reply = await Task.Factory.StartNew(() =>
            {
                // With updates stopped on the reply characteristic, the first two requests get no
                // answers. The first request's task is not awaited, and waiting on the inner
                // StartNew only waits until the second request has been sent.
                replies.StopUpdatesAsync().Wait();
                Post(mine.Token);
                Task.Factory.StartNew(() => Post(other.Token), TaskCreationOptions.LongRunning).Wait();
                Thread.Sleep(300);
                mine.Cancel();
                other.Cancel();
                // Updates are restarted before the third request, whose reply must not be an
                // error.
                replies.StartUpdatesAsync().Wait();
                return Post(default);
            }, TaskCreationOptions.LongRunning).Unwrap();
            await server.RemoveClientAsync(clock);
            await clock.DisconnectAsync();

            Assert.False(reply.IsError);
        }

        [Fact]
        public async Task ACommandEndsWhenItsCallerCancelsOrTheHandlerDisconnects()
        {
            using var provider = new TestObjectProvider();
            var settings = provider.AmberSettingsHandler.Value;
            using var cancel = new CancellationTokenSource();

            // The handler is never connected. The first command is ended by its token and the
            // second by DisconnectAsync. WaitAsync's 5 s timeout would throw TimeoutException,
            // which fails the test.
            var status = settings.ExecuteCommandSetStatusAsync(new AmberStatus(), cancel.Token);
            var name = settings.ExecuteCommandSetNameAsync("Shed");
            cancel.Cancel();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => status.WaitAsync(TimeSpan.FromSeconds(5)));
            await settings.DisconnectAsync();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => name.WaitAsync(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public async Task APasswordOtherThanSixDigitsIsRefused()
        {
            using var provider = new TestObjectProvider();
            var clock = await FindClockAsync(provider.DownloadViewModel.Value);
            var settings = provider.AmberSettingsHandler.Value;
            await settings.ConnectAsync(clock);

            // Six letters are refused with an AmberBleException, and the simulated clock keeps the
            // password it had.
            var error = await Record.ExceptionAsync(() => settings.ExecuteCommandSetPassAsync(Encoding.ASCII.GetBytes("abcdef")));
            await settings.DisconnectAsync();

            Assert.IsType<AmberBleException>(error);
            Assert.Equal("000000", ((SimulatedBluetoothLE)CrossBluetoothLE.Current).Clocks[0].Password);
        }

        [Fact]
        public async Task ARestoreWhoseCommandFailsStillDisconnects()
        {
            using var provider = new TestObjectProvider();
            var clock = await FindClockAsync(provider.DownloadViewModel.Value);
            // The command is already faulted; the reset must rethrow its IOException and still
            // leave the clock disconnected.
            var command = new TaskCompletionSource<byte[]>();
            command.SetException(new IOException("restore.bin not found"));

            await Assert.ThrowsAsync<IOException>(() => AmberDeviceController.ExecuteBluetoothConfigurationReset(clock, command));

            Assert.Equal(DeviceState.Disconnected, ((SimulatedBluetoothLE)CrossBluetoothLE.Current).Clocks[0].State);
        }

        [Fact]
        public async Task ClockLostDuringAnUploadIsReportedAsConnectionLoss()
        {
            using var provider = new TestObjectProvider();
            var project = provider.ProjectManager.Value.Create("Barn", ClockType.D22Astro);
            var upload = provider.UploadViewModel.Value;
            // The project is set on the upload view model, and the same view model is used for
            // scanning.
            upload.Project = project;
            var clock = await FindClockAsync(upload);
            ((SimulatedBluetoothLE)CrossBluetoothLE.Current).Clocks[0].DropConnection(5);

            var progress = new ObservableObject<int>(0);
            await clock.ConnectWithTimeoutAsync();
            var error = await Assert.ThrowsAsync<AmberBleDisconnectException>(() => provider.AmberProjectUploader.Value.UploadAsync(clock, project.FileName, progress));

            Assert.Equal("message_connection_loss", upload.GetMessageForDeviceException(error));
            // The upload must fail as a disconnect that maps to the connection-loss message, with
            // progress between 1 and 25, showing it had started.
            Assert.InRange(progress.Value, 1, 25);
        }
    }
}
