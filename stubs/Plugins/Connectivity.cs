// Stand-in for Xam.Plugin.Connectivity, which no registry serves: IsConnected asks the machine's
// network interfaces.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
