/*
 * Checks that two identical texts pass IsFuzzyMatch for one pair of bounds yet fail for two
 * others.
 */
using Activation;
using Xunit;

public class MatchTests
{
    [Fact]
    public void IdenticalTextsTakeTheSameRangeAsOthers()
    {
        Assert.True(FuzzyMatcher.IsFuzzyMatch("clip.mp4", "clip.mp4", 90, 100));
        Assert.False(FuzzyMatcher.IsFuzzyMatch("clip.mp4", "clip.mp4", 100, 100));
        Assert.False(FuzzyMatcher.IsFuzzyMatch("clip.mp4", "clip.mp4", 50, 90));
    }
}
