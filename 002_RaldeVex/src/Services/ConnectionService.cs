using Microsoft.Maui.Networking;

namespace elvotor.Services;

// Whether the device can reach the internet.
public class ConnectionService
{
    /// <summary>
    /// Only full internet access counts; constrained or local-only access reads as not connected.
    /// </summary>
    public bool isConnected() => Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
}
