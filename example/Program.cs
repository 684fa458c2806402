/*
 * Runs one pass through both libraries as a game would. It registers the player, then queues and
 * sends feedback and play statistics. It then posts three scores to the leaderboard, reads the
 * list back, ranks one player against it and checks leaderboard access. Every step works against
 * the services that App.config names, so the output depends on those services running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SyreLio;
using WcfDataSync;
using WcfProxyLib;

namespace Example
{
    /// <summary>
    /// Calls the libraries as a game would, against the services that App.config points at.
    /// </summary>
    class Program
    {
        static void Main()
        {
            RegisterUser.Register();
            // Registration finishes in the background, and feedback or statistics sent before the
            // service has the GUID are refused or held back, so this pause gives registration time
            // to complete.
            Thread.Sleep(2000);

            Feedback.EnqueueMessage(FeedType.Bug, "The door in level 2 does not open.");
            Feedback.EnqueueMessage(FeedType.Suggestion, "More checkpoints, please.");
            Feedback.Send();

            GameInformation.IncrementGameInformationCounter("GamesStarted");
            GameInformation.IncrementGameInformationMultipleCounter("Levels", "Cleared", new KeyValuePair<string, string>("Level", "2"));
            GameInformation.AverageGameInformationMultipleCounter("Performance", "Fps", new KeyValuePair<string, string>("Level", "2"), 58.5f);
            GameInformation.Send();
            Thread.Sleep(2000);

            var leaderboard = new BBLeaderboardServiceProxy();
            var player = new TopScoreEntry { gamerTag = "Player", lifeScore = 1200, deathScore = 300, LocalDateTimeRecorded = DateTime.Now };
            leaderboard.SendScore(new TopScoreEntry { gamerTag = "Ann", lifeScore = 2000, deathScore = 500, LocalDateTimeRecorded = DateTime.Now });
            leaderboard.SendScore(new TopScoreEntry { gamerTag = "Bob", lifeScore = 900, deathScore = 100, LocalDateTimeRecorded = DateTime.Now });
            leaderboard.SendScore(player);

            // A default DateTime is the earliest one, so any list with a later version comes back.
            // The player's 1200 + 300 = 1500 ties its own entry, with only Ann's 2500 above: rank
            // 2 and 1000 points to the next rank.
            TopScoreList list = leaderboard.GetUpdateTopScoreList(new DateTime());
            foreach (TopScoreEntry entry in list.top100.Values)
                Console.WriteLine(entry);
            list.CalculateRankPc(ref player);
            Console.WriteLine("Player's rank: " + player.localRank + ", points to next rank: " + player.localPointsToNextRank);

            bool access = leaderboard.VerifyLeaderboardAccess(new UniqueIDDataSet { gameSerialKey = "NO-KEY" });
            Console.WriteLine("Leaderboard access: " + (access ? "granted" : "refused"));
        }
    }
}
