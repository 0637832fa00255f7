using System;

namespace SimpleVideoCompress
{
    // Result type for fuzzy match operations.
    public class FuzzyMatchResult
    {
        public bool IsFuzzy = false;
        public string helpcolumn = "";
    }

    // Levenshtein distance implementation exposed to the rest of the application.
    // Both the simple (iLD) and DP (LD) variants return the distance as a
    // percentage of the longer string's length; callers subtract it from 100.
    public class Levenshtein
    {
        public Levenshtein()
        {
        }

        // Simple iterative Levenshtein returning the distance percentage (0–100).
        // Rejects strings longer than 2^31 characters.
        public int iLD(string sRow, string sCol)
        {
            int RowLen = sRow.Length;
            int ColLen = sCol.Length;
            // Example: "kitten" and "sitting" need 3 edits; 100*3/7 truncates to 42, so the
            // caller's similarity is 58.
            if (Math.Max(sRow.Length, sCol.Length) > Math.Pow(2, 31))
                throw new Exception(Activation.StringTable.Get(36980) + Math.Pow(2, 31).ToString() + Activation.StringTable.Get(37071) + Math.Max(sRow.Length, sCol.Length).ToString() + Activation.StringTable.Get(2558));

            // Two empty strings count as identical (0); exactly one empty string counts as fully
            // different (100).
            if (RowLen == 0)
                return ColLen > 0 ? 100 : 0;
            if (ColLen == 0)
                return 100;

            // Only two rows are kept, so memory grows with the row length; index 0 of the first
            // row is 0 by default, the cost between two empty prefixes.
            int[] vPrevious = new int[RowLen + 1];
            int[] vCurrent = new int[RowLen + 1];

            for (int i = 1; i <= RowLen; i++)
                vPrevious[i] = i;

            for (int j = 1; j <= ColLen; j++)
            {
                // Turning an empty row prefix into the first j column characters costs j
                // insertions.
                vCurrent[0] = j;
                char cCol = sCol[j - 1];
                for (int i = 1; i <= RowLen; i++)
                {
                    char cRow = sRow[i - 1];
                    int nCost = (cRow == cCol) ? 0 : 1;
                    // Inline three-way min to keep this hot path tight.
                    int nDel = vPrevious[i] + 1;
                    int nIns = vCurrent[i - 1] + 1;
                    int nSub = vPrevious[i - 1] + nCost;
                    int nMin = nDel;
                    if (nIns < nMin) nMin = nIns;
                    if (nSub < nMin) nMin = nSub;
                    vCurrent[i] = nMin;
                }
                // Swap buffers instead of allocating a new row each iteration.
                var vTemp = vPrevious;
                vPrevious = vCurrent;
                vCurrent = vTemp;
            }

            // Integer division truncates the percentage down, so the similarity rounds up.
            int nMaxLen = Math.Max(RowLen, ColLen);
            return 100 * vPrevious[RowLen] / nMaxLen;
        }

        // Returns the minimum of three ints.
        private int Minimum(int first, int second, int third)
        {
            int min = first;
            if (second < min)
            {
                min = second;
            }
            if (third < min)
            {
                min = third;
            }
            return min;
        }

        // Dynamic-programming Levenshtein returning the distance percentage (0–100).
        public int LD(string sNew, string sOld)
        {
            int n = sNew.Length;
            int m = sOld.Length;
            if (Math.Max(sNew.Length, sOld.Length) > Math.Pow(2, 31))
                throw new Exception(Activation.StringTable.Get(37094) + Math.Pow(2, 31).ToString() + Activation.StringTable.Get(37071) + Math.Max(sNew.Length, sOld.Length).ToString() + Activation.StringTable.Get(2558));

            if (n == 0)
                return m > 0 ? 100 : 0;
            if (m == 0)
                return 100;

            // Keeps the full (n+1) x (m+1) table, so memory grows with the product of both
            // lengths; the result matches iLD.
            int[,] num = new int[n + 1, m + 1];
            for (int i = 0; i <= n; i++)
            {
                num[i, 0] = i;
            }
            for (int j = 0; j <= m; j++)
            {
                num[0, j] = j;
            }
            for (int i = 1; i <= n; i++)
            {
                char c = sNew[i - 1];
                for (int j = 1; j <= m; j++)
                {
                    char c2 = sOld[j - 1];
                    int cost = (c == c2) ? 0 : 1;
                    num[i, j] = Minimum(num[i - 1, j] + 1, num[i, j - 1] + 1, num[i - 1, j - 1] + cost);
                }
            }
            // Writes the raw edit count to the console before scaling it.
            Console.WriteLine(Activation.StringTable.Get(37183) + num[n, m].ToString());
            int value = Math.Max(n, m);
            return 100 * num[n, m] / value;
        }
    }
}
