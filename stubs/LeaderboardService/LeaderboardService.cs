// STAND-IN for the leaderboard service that WcfProxyLib's BBLeaderboardServiceProxy calls: a WCF
// service on basicHttpBinding at /ConsoleCalculator/Service.svc/text with the three operations
// the proxy uses (Actions and Namespace as in WcfProxyLib/src/BBLeaderboardService/Service.cs).
// It keeps one WcfDataSync.TopScoreList in memory. VerifyLeaderboardAccess is a serial-key licence
// check, which this stand-in always refuses.
// Usage: mono LeaderboardService.exe PORT   (listens on http://localhost:PORT/)
using System;
using System.ServiceModel;
using System.Threading;
using WcfDataSync;

namespace LeaderboardService
{
    [ServiceContract(Namespace = "", Name = "Service")]
    public interface ILeaderboard
    {
        [OperationContract(Action = "urn:Service/GetUpdateTopScoreList", ReplyAction = "urn:Service/GetUpdateTopScoreListResponse")]
        TopScoreList GetUpdateTopScoreList(DateTime currentVersion);

        [OperationContract(Action = "urn:Service/SendScore", ReplyAction = "urn:Service/SendScoreResponse")]
        bool SendScore(TopScoreEntry score);

        [OperationContract(Action = "urn:Service/VerifyLeaderboardAccess", ReplyAction = "urn:Service/VerifyLeaderboardAccessResponse")]
        bool VerifyLeaderboardAccess(UniqueIDDataSet input);
    }

    // Requests routed through a proxy carry the service's public host name, not this machine's.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, AddressFilterMode = AddressFilterMode.Any)]
    public class Leaderboard : ILeaderboard
    {
        private const int Kept = 100;
        private const int Bands = 100;
        private readonly TopScoreList list = new TopScoreList();

        public static ServiceHost Start(int port)
        {
            var host = new ServiceHost(new Leaderboard(), new Uri("http://localhost:" + port + "/ConsoleCalculator/Service.svc"));
            host.AddServiceEndpoint(typeof(ILeaderboard), new BasicHttpBinding(), "text");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("Leaderboard service stand-in on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public TopScoreList GetUpdateTopScoreList(DateTime currentVersion)
        {
            lock (list)
            {
                bool newer = list.CurrentVersion > currentVersion;
                Console.WriteLine("GetUpdateTopScoreList " + currentVersion.ToString("o") + ": " + (newer ? list.top100.Count + " entries" : "no update"));
                return newer ? list.Clone() : null;
            }
        }

        public bool SendScore(TopScoreEntry score)
        {
            lock (list)
            {
                list.top100[score.TotalScore] = score;
                if (list.top100.Count > Kept)
                    list.top100.RemoveAt(0);
                list.percentileEstimation.totalKnownClients++;
                list.percentileEstimation.estimationArray[BandOf(score.TotalScore)]++;
                list.CurrentVersion = DateTime.UtcNow;
            }
            Console.WriteLine("SendScore " + score.gamerTag + " " + score.TotalScore);
            return true;
        }

        public bool VerifyLeaderboardAccess(UniqueIDDataSet input)
        {
            Console.WriteLine("VerifyLeaderboardAccess " + input.gameSerialKey + ": refused");
            return false;
        }

        /// <summary>
        /// The index in estimationArray of the band that TopScoreList reads for this score: band
        /// n (floor n + 1) holds the scores below (n + 1)(n + 2) / 2 * (int.MaxValue / 5050) and not
        /// below the band under it; the top band reaches int.MaxValue, and scores past it count as
        /// the lowest band.
        /// </summary>
        private static int BandOf(uint score)
        {
            const int multiplier = int.MaxValue / (Bands / 2 * (Bands + 1));
            if (score > int.MaxValue)
                return 0;
            for (int band = 0; band < Bands - 1; band++)
            {
                if (score < (band + 1) * (band + 2) / 2 * multiplier)
                    return band;
            }
            return Bands - 1;
        }
    }
}
