namespace WcfProxyLib.BBLeaderboardService
{
    /// <summary>
    /// The operation that the service's Calculate takes. No caller of this library uses it, so it
    /// holds no members.
    /// </summary>
    public enum Operation
    {
    }
}
