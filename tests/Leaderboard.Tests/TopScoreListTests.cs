/*
 * Checks TopScoreList's ranking and cloning with no service involved. The lists are built
 * directly, so each test sets the kept scores and the band counts itself.
 */
using WcfDataSync;
using Xunit;

public class TopScoreListTests
{
    private static TopScoreList ListOf(params uint[] scores)
    {
        var list = new TopScoreList();
        foreach (uint score in scores)
            list.top100.Add(score, new TopScoreEntry { lifeScore = score });
        return list;
    }

    private static TopScoreEntry Ranked(TopScoreList list, uint lifeScore, uint deathScore = 0)
    {
        var entry = new TopScoreEntry { lifeScore = lifeScore, deathScore = deathScore };
        list.CalculateRankPc(ref entry);
        return entry;
    }

    [Fact]
    public void RanksExactlyWithinTheTop100()
    {
        TopScoreList list = ListOf(10, 20, 30);

        TopScoreEntry tie = Ranked(list, 15, 5);
        Assert.Equal(2, tie.localRank);
        Assert.Equal(10u, tie.localPointsToNextRank);

        // 25 falls between 20 and 30: only 30 is above, giving rank 2 with 5 points to go.
        TopScoreEntry between = Ranked(list, 25);
        Assert.Equal(2, between.localRank);
        Assert.Equal(5u, between.localPointsToNextRank);

        TopScoreEntry best = Ranked(list, 31);
        Assert.Equal(1, best.localRank);
        Assert.Equal(0u, best.localPointsToNextRank);
        Assert.Contains("#=1 <=0", best.ToString());
    }

    [Fact]
    public void EstimatesTheRankFromTheBandsBelowAFullTop100()
    {
        var list = new TopScoreList();
        for (uint i = 0; i < 100; i++)
            list.top100.Add(2000000000u + i, new TopScoreEntry());
        // Three scores in the lowest band (0 to 425244) and 100 in the top band.
        list.percentileEstimation.estimationArray[0] = 3;
        list.percentileEstimation.estimationArray[99] = 100;

        // The band's three scores stand a step of 106311 apart: 212622 and 318933 are above.
        TopScoreEntry low = Ranked(list, 200000);
        // The 100 kept scores plus the band's 212622 and 318933 lie above 200000, giving rank 103.
        // The next place is 212622 - 200000 = 12622 away.
        Assert.Equal(103, low.localRank);
        Assert.Equal(12622u, low.localPointsToNextRank);

        // Within one step of the band's top, the next place is that top.
        TopScoreEntry nearTop = Ranked(list, 400000);
        // 400000 is within the step of 106311 below the band top 425244, so only the 100 kept
        // scores and that top lie above it: rank 101, with 425244 - 400000 = 25244 to go.
        Assert.Equal(101, nearTop.localRank);
        Assert.Equal(25244u, nearTop.localPointsToNextRank);

        // A score beating the lowest kept one is ranked exactly.
        Assert.Equal(99, Ranked(list, 2000000000u, 1).localRank);
    }

    [Fact]
    public void CloneCopiesEntriesAndBandsWithoutSharingThem()
    {
        TopScoreList list = ListOf(10, 20);
        list.percentileEstimation.estimationArray[5] = 7;
        list.percentileEstimation.totalKnownClients = 7;

        TopScoreList copy = list.Clone();
        copy.top100.Add(40, new TopScoreEntry());
        copy.percentileEstimation.estimationArray[5] = 1;

        // Changes to the copy's entries and bands leave the source's 10 and 20 and its band 5
        // count of 7 unchanged, while the client total carries over to the copy.
        Assert.Equal(new uint[] { 10, 20 }, list.top100.Keys);
        Assert.Contains("[5]=7 [6]=0", list.percentileEstimation.ToString());
        Assert.Equal(7, copy.percentileEstimation.totalKnownClients);
        Assert.Equal(3, copy.top100.Count);
    }
}
