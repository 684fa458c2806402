/*
 * Wraps a generated WCF client so callers can fetch the top-score list, submit a score or check
 * leaderboard access, each call returning the service's reply unchanged.
 */
using System;
using WcfDataSync;
using System.ServiceModel;
using WcfProxyLib.BBLeaderboardService;

namespace WcfProxyLib
{
    public class BBLeaderboardServiceProxy
    {
        /// <summary>
        /// Binding settings come from the endpoint configuration named BasicHttpBinding_Service.
        /// </summary>
        private readonly ServiceClient proxy = new ServiceClient("BasicHttpBinding_Service");

        public BBLeaderboardServiceProxy()
        {
            const string remoteAddress = "http://leaderboard.example/ConsoleCalculator/Service.svc/text";
            // Overrides the configured address, so requests always go to this fixed endpoint.
            proxy.Endpoint.Address = new EndpointAddress(remoteAddress);
        }

        public TopScoreList GetUpdateTopScoreList(DateTime currentVersion)
        {
            return proxy.GetUpdateTopScoreList(currentVersion);
        }

        public bool SendScore(TopScoreEntry score)
        {
            return proxy.SendScore(score);
        }

        public bool VerifyLeaderboardAccess(UniqueIDDataSet input)
        {
            return proxy.VerifyLeaderboardAccess(input);
        }
    }
}
