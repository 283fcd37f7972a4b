using UnityEngine;

/// <summary>
/// Checks whether the device has a network address other than the loopback address.
/// </summary>
public static class Internet
{
    /// <summary>
    /// Check to see if we're connected to a network.
    /// </summary>
    /// <returns><c>true</c>, if the address is not loopback, <c>false</c> otherwise.</returns>
    public static bool isConnected()
    {
        // Compares only with the IPv4 loopback text; any other address string counts as connected.
        if (Network.player.ipAddress.ToString() == "127.0.0.1")
            return false;
        else
            return true;
    }
}
