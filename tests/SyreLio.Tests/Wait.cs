using System;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Wait
{
    /// <summary>Polls for up to ten seconds; a condition that throws counts as not met yet.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 100; i++)
        {
            try
            {
                if (condition())
                    return;
            }
            catch (Exception)
            {
            }
            Thread.Sleep(100);
        }
        Assert.True(condition(), "condition not met within ten seconds");
    }
}
