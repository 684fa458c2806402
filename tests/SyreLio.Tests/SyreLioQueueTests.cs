/*
 * Checks how SyreLio keeps its local queues in the files named by GlobalSetting. Feedback becomes
 * Feed elements that carry their kind's number. Counters, keyed counters and running averages
 * accumulate in the statistics file. Each queue is emptied by its ResetQueue.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SyreLio;
using Xunit;

public class SyreLioQueueTests
{
    /// <summary>
    /// Loaded anew on every read, so each check sees what the library last wrote to disk.
    /// </summary>
    private static XElement FeedbackFile { get { return XElement.Load(GlobalSetting.tempFeedbackPath); } }

    private static XElement InfoFile { get { return XElement.Load(GlobalSetting.tempInformationPath); } }

    [Fact]
    public void QueuesOneFeedElementPerMessageWithItsKindsNumber()
    {
        Feedback.ResetQueue();
        Feedback.EnqueueMessage(FeedType.Bug, "Crash on level 2");
        Feedback.EnqueueMessage(FeedType.Comment, "Nice music");

        Assert.True(Feedback.HasFeedback);
        Assert.Equal(new[] { "0:Crash on level 2", "2:Nice music" },
            FeedbackFile.Elements("Feed").Select(f => (string)f.Attribute("Type") + ":" + f.Value));

        Feedback.ResetQueue();
        Assert.False(Feedback.HasFeedback);
        Assert.Empty(FeedbackFile.Elements());
    }

    [Fact]
    public void AnUnreadableQueueFileStartsAnEmptyQueue()
    {
        // A truncated file counts as no feedback, and the next message starts a new queue holding
        // only itself.
        File.WriteAllText(GlobalSetting.tempFeedbackPath, "<FeedbackRoot><Feed");

        Assert.False(Feedback.HasFeedback);
        Feedback.EnqueueMessage(FeedType.Suggestion, "More levels");
        Assert.Single(FeedbackFile.Elements("Feed"));
        Feedback.ResetQueue();
    }

    [Fact]
    public void RecordsCountersKeyedCountersAndAverages()
    {
        GameInformation.ResetQueue();
        GameInformation.IncrementGameInformationCounter("GamesStarted");
        // A name that differs only in case adds to the same counter, so GamesStarted ends at 2.
        GameInformation.IncrementGameInformationCounter("gamesstarted");
        var level2 = new KeyValuePair<string, string>("Level", "2");
        GameInformation.IncrementGameInformationMultipleCounter("Levels", "Cleared", level2);
        GameInformation.IncrementGameInformationMultipleCounter("Levels", "Cleared", level2);
        GameInformation.IncrementGameInformationMultipleCounter("Levels", "Cleared", new KeyValuePair<string, string>("Level", "3"));
        foreach (float sample in new[] { 10f, 20f, 12f })
            GameInformation.AverageGameInformationMultipleCounter("Performance", "Fps", level2, sample);

        XElement info = InfoFile;
        Assert.Equal("2", (string)info.Element("GamesStarted"));
        // Each key value gets its own Cleared element: Level 2 was cleared twice and Level 3 once.
        Assert.Equal(new[] { "2:2", "3:1" },
            info.Element("Levels").Elements("Cleared").Select(c => (string)c.Attribute("Level") + ":" + c.Value));
        XElement fps = info.Element("Performance").Element("Fps");
        // 10 + 20 + 12 = 42 over 3 samples gives an average of 14.
        Assert.Equal("42", (string)fps.Element("Total"));
        Assert.Equal("3", (string)fps.Element("Count"));
        Assert.Equal("14", (string)fps.Element("Average"));

        GameInformation.ResetQueue();
        Assert.Empty(InfoFile.Elements());
    }
}
