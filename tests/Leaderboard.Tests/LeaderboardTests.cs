using System;
using System.ServiceModel;
using WcfDataSync;
using WcfProxyLib;
using Xunit;

/// <summary>
/// The proxy as a game calls it; App.config routes its fixed URL to the leaderboard service's
/// stand-in on this machine.
/// </summary>
public class LeaderboardTests : IDisposable
{
    private readonly ServiceHost service = LeaderboardService.Leaderboard.Start(18766);
    private readonly BBLeaderboardServiceProxy leaderboard = new BBLeaderboardServiceProxy();

    public void Dispose()
    {
        service.Close();
    }

    private static TopScoreEntry Score(string gamerTag, uint lifeScore, uint deathScore)
    {
        return new TopScoreEntry { gamerTag = gamerTag, lifeScore = lifeScore, deathScore = deathScore, LocalDateTimeRecorded = DateTime.Now };
    }

    [Fact]
    public void SentScoresComeBackKeyedByTotalScore()
    {
        Assert.True(leaderboard.SendScore(Score("Ann", 2000, 500)));
        Assert.True(leaderboard.SendScore(Score("Bob", 900, 100)));

        TopScoreList list = leaderboard.GetUpdateTopScoreList(new DateTime()).Clone();
        // Keys are total scores in ascending order: Bob's 900 + 100 = 1000, then Ann's 2000 + 500
        // = 2500.
        Assert.Equal(new uint[] { 1000, 2500 }, list.top100.Keys);
        Assert.Equal("Ann", list.top100[2500].gamerTag);
        Assert.Equal(2, list.percentileEstimation.totalKnownClients);

        TopScoreEntry player = Score("Cid", 1200, 300);
        list.CalculateRankPc(ref player);
        // Cid totals 1500, so only 2500 is above: rank 2, and 2500 - 1500 = 1000 points to the
        // next rank.
        Assert.Equal(2, player.localRank);
        Assert.Equal(1000u, player.localPointsToNextRank);
    }

    [Fact]
    public void AnUpdateComesOnlyWhenTheListIsNewer()
    {
        leaderboard.SendScore(Score("Ann", 2000, 500));
        TopScoreList list = leaderboard.GetUpdateTopScoreList(new DateTime());

        // Asking with the version just received gives null, because the service answers only with
        // a strictly newer list.
        Assert.Null(leaderboard.GetUpdateTopScoreList(list.CurrentVersion));

        leaderboard.SendScore(Score("Bob", 900, 100));
        TopScoreList updated = leaderboard.GetUpdateTopScoreList(list.CurrentVersion);
        Assert.True(updated.CurrentVersion > list.CurrentVersion);
        Assert.Equal(new uint[] { 1000, 2500 }, updated.top100.Keys);
    }

    [Fact]
    public void AccessIsRefusedWithoutAValidSerialKey()
    {
        Assert.False(leaderboard.VerifyLeaderboardAccess(new UniqueIDDataSet { gameSerialKey = "NO-KEY" }));
    }
}
