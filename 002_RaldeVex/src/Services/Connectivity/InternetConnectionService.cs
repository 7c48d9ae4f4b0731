/*
 * Reports whether the device has full internet access or only constrained access; both flags can
 * never be true at once.
 */
using Microsoft.Maui.Networking;

namespace RaldeVex.Services.Connectivity;

static class InternetConnectionService
{
    public static bool IsConnected => Microsoft.Maui.Networking.Connectivity.NetworkAccess == NetworkAccess.Internet;

    public static bool IsLimitedConnected => Microsoft.Maui.Networking.Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet;
}
