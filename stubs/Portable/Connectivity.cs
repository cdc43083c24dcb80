// Stand-in for Plugin.Connectivity (not served here): the machine's real network state. A test
// may put its own IConnectivity in Current to play a phone with no network.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; set; } = new MachineConnectivity();

        private class MachineConnectivity : IConnectivity
        {
            public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
