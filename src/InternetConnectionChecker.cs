using System;
using SausageRun;

/// <summary>
/// Checks the connection on request and tells the listeners the result.
/// </summary>
public class InternetConnectionChecker
{
    public static event Action<bool> InternetConnectionEstablished;

    public static readonly InternetConnectionChecker instance = new InternetConnectionChecker();

    /// <summary>
    /// Reads InternetManager's reachability, which it refreshes every frame.
    /// </summary>
    public bool CheckConnectivity()
    {
        bool connected = InternetManager.Instance.IsConnected;
        if (InternetConnectionEstablished != null)
        {
            InternetConnectionEstablished(connected);
        }
        return connected;
    }
}
