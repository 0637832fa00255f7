/*
 * Scores how alike two strings are as a percentage, computed as 100 minus the Levenshtein iLD
 * distance percentage, and keeps the best score seen so far inside a "help column" string.
 * IsFuzzyMatch checks a similarity against a range. FindFuzzyMatch accepts similarities of 90 or
 * more, reads the stored score with ReadScore and rewrites it with WriteScore only when the new
 * score is higher. The score sits between markers from StringTable entries 36953 and 17552.
 */
namespace Activation
{
    using System;

    internal class FuzzyMatcher
    {
        public FuzzyMatcher()
        {
        }

        /// <summary>
        /// Returns the integer between the first start marker and the next end marker, or -1 when
        /// the column is empty or null, a marker is missing, or the enclosed text is not a number.
        /// </summary>
        private static int ReadScore(string helpColumn)
        {
            try
            {
                var text = helpColumn;
                if (text == string.Empty) { return -1; }
                var start = text.IndexOf(StringTable.Get(36953));
                if (start < 0) return -1;
                start += StringTable.Get(36953).Length;
                var end = text.IndexOf(StringTable.Get(17552), start);
                if (end < 0) return -1;
                return int.Parse(text.Substring(start, end - start));
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Replaces the number between the markers and keeps the surrounding text. Without both
        /// markers it appends a newly marked score, so a later ReadScore finds it.
        /// </summary>
        private static string WriteScore(int score, string helpColumn)
        {
            try
            {
                var text = helpColumn;
                if (text == string.Empty) return string.Concat(StringTable.Get(36953), score.ToString(), StringTable.Get(17552));
                var start = text.IndexOf(StringTable.Get(36953));
                if (start < 0) { return string.Concat(helpColumn, StringTable.Get(36953), score.ToString(), StringTable.Get(17552)); }
                start += StringTable.Get(36953).Length;
                var end = text.IndexOf(StringTable.Get(17552), start);
                if (end < 0) { return string.Concat(helpColumn, StringTable.Get(36953), score.ToString(), StringTable.Get(17552)); }
                return string.Concat(text.Substring(0, start), score.ToString(), text.Substring(end, helpColumn.Length - end));
            }
            catch
            {
                return helpColumn;
            }
        }

        public static bool IsFuzzyMatch(string first, string second, int minScore, int maxScore)
        {
            try
            {
                // Identical strings, including two nulls, have a similarity of 100 and take the
                // same range check.
                if (first == second)
                {
                    return 100 > minScore && 100 <= maxScore;
                }
                else
                {
                    SimpleVideoCompress.Levenshtein levenshtein = new SimpleVideoCompress.Levenshtein();
                    // iLD truncates the distance as a percentage of the longer length: "kitten"
                    // against "sitting" gives 100*3/7 = 42, so the similarity is 58.
                    var similarity = 100 - levenshtein.iLD(first, second);
                    // minScore is exclusive and maxScore inclusive, so a similarity of 90 passes
                    // for (89, 90) but not for (90, 100).
                    if (similarity > minScore && similarity <= maxScore)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        public static SimpleVideoCompress.FuzzyMatchResult FindFuzzyMatch(string first, string second, string helpColumn)
        {
            try
            {
                SimpleVideoCompress.Levenshtein levenshtein = new SimpleVideoCompress.Levenshtein();
                var similarity = 100 - levenshtein.iLD(first, second);
                // For example, two 20-character strings differing in two places give 100 - 200/20
                // = 90 and pass.
                if (similarity >= 90)
                {
                    int storedScore = ReadScore(helpColumn);
                    if (storedScore == -1)
                    {
                        string helpcolumn = WriteScore(similarity, helpColumn);
                        SimpleVideoCompress.FuzzyMatchResult newResult = new SimpleVideoCompress.FuzzyMatchResult();
                        newResult.IsFuzzy = true;
                        newResult.helpcolumn = helpcolumn;
                        return newResult;
                    }
                    else if (storedScore < similarity)
                    {
                        string updatedColumn = WriteScore(similarity, helpColumn);
                        SimpleVideoCompress.FuzzyMatchResult betterResult = new SimpleVideoCompress.FuzzyMatchResult();
                        betterResult.IsFuzzy = true;
                        betterResult.helpcolumn = updatedColumn;
                        return betterResult;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            // Reached when the similarity is below 90, when the stored score is already equal or
            // higher, or when iLD threw, for example on a null string.
            SimpleVideoCompress.FuzzyMatchResult noMatch = new SimpleVideoCompress.FuzzyMatchResult();
            noMatch.IsFuzzy = false;
            return noMatch;
        }
    }
}
