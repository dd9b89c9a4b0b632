// Stand-in for Microsoft.AppCenter (analytics service, not rebuilt): starting does nothing, and a
// tracked error is written to standard error.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine($"TrackError {string.Join(",", properties?.Values ?? Array.Empty<string>())}: {exception.GetType().Name}: {exception.Message}");
        }
    }
}
