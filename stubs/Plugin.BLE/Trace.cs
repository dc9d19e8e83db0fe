// Stand-in for Plugin.BLE (not served by any registry here): the trace hook of Plugin.BLE.Abstractions
// that the app sets (App.SetupLogging). The simulated adapter and clocks write their messages through it.
using System;

namespace Plugin.BLE.Abstractions
{
    public static class Trace
    {
        public static Action<string, object[]> TraceImplementation { get; set; }

        public static void Message(string format, params object[] args)
        {
            TraceImplementation?.Invoke(format, args);
        }
    }
}
