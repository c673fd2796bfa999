// Stand-in for Microsoft.AppCenter.Crashes, which no registry serves: TrackError writes the
// exception to standard error.
using System;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception) => Console.Error.WriteLine("TrackError: " + exception);
    }
}
