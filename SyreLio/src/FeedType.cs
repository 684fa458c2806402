namespace SyreLio
{
    /// <summary>
    /// The kinds of player feedback; feedback.xml stores each message's kind by its number.
    /// </summary>
    public enum FeedType
    {
        Bug = 0,
        Suggestion = 1,
        Comment = 2
    }
}
