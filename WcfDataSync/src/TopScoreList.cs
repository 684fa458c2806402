using System;
using System.Collections.Generic;

namespace WcfDataSync
{
    /// <summary>
    /// The topScoreEntries are stored in sorted lists keyed by score.
    /// </summary>
    public class TopScoreList : ICloneable
    {
        public DateTime CurrentVersion = new DateTime();
        private const int NumFloor = 100;

        private object privateLock = new object();
        public SortedList<uint, TopScoreEntry> top100 = new SortedList<uint, TopScoreEntry>(NumFloor);
        public SortedList<uint, object> top100to200 = new SortedList<uint, object>(NumFloor);
        public PercentileEstimation percentileEstimation = new PercentileEstimation();
        //container of TopScoreEntry this belongs to, essential for 
        //rank estimation when totalRecorded exceeds bounds of local memory
        private TopScoreEntry ownerTopScore;

        object ICloneable.Clone() { return Clone(); }
        public TopScoreList Clone()
        {
            SortedList<uint, TopScoreEntry> top100Copy = null;
            SortedList<uint, object> top100to200Copy = null;
            lock (privateLock)
            {
                // Entries are cloned one by one so the copy's TopScoreEntry values can change
                // without touching this list.
                top100Copy = new SortedList<uint, TopScoreEntry>(top100.Count);
                foreach (var kvp in top100)
                    top100Copy.Add(kvp.Key, kvp.Value.Clone());

                top100to200Copy = new SortedList<uint, object>(top100to200.Count);
                // Values are copied by reference, not cloned.
                foreach (var kvp in top100to200)
                    top100to200Copy.Add(kvp.Key, kvp.Value);

                return new TopScoreList()
                {
                    percentileEstimation = this.percentileEstimation.Clone(),
                    top100 = top100Copy, top100to200 = top100to200Copy,
                    ownerTopScore = this.ownerTopScore,
                    CurrentVersion = this.CurrentVersion
                };
            }
        }

        /// <summary>
        /// Writes the computed rank and points-to-next-rank back into the caller's entry, which is
        /// why it is passed by ref.
        /// </summary>
        public void CalculateRankPc(ref TopScoreEntry entry)
        {
            CalculateRankPc(entry.TotalScore,
                            out entry.localRank,
                            out entry.localPointsToNextRank);
        }

        private void CalculateRankPc(uint score, out int rank, out uint pointsToNextRank)
        {
            // Exact ranking applies while fewer than a hundred scores are held, or when the score
            // beats the lowest one kept; otherwise the rank is estimated from the band counts.
            if (top100.Count < NumFloor || (top100.Keys[0] < score))
            {
                CalculateTop100RankPc(score, out rank, out pointsToNextRank);
                return;
            }

            CalculatePercentileRankPc(score, out rank, out pointsToNextRank);
        }

        private void CalculateTop100RankPc(uint score, out int rank, out uint pointsToNextRank)
        {
            // Stays 0 when no kept score is higher, which only happens at rank 1, where it is not
            // used.
            uint higherScore = 0;
            int numHigherScores = top100.Count;
            // SortedList keys are ascending, so the first key above the score is the nearest
            // higher score, i.e. the next place up.
            foreach (var kvp in this.top100)
            {
                uint otherScore = kvp.Key;
                if (otherScore <= score)
                {
                    // Equal scores count as not higher, so ties share the better rank.
                    numHigherScores--;
                }
                else
                {
                    higherScore = otherScore;
                    break;
                }
            }

            // Rank is one plus the number of strictly higher kept scores; with keys 10, 20, 30 and
            // score 20, one score is higher, giving rank 2 and 10 points to next rank.
            rank = numHigherScores + 1;
            if (rank == 1)
            {
                pointsToNextRank = 0;
            }
            else
            {
                pointsToNextRank = higherScore - score;
            }
        }

        private void CalculatePercentileRankPc(uint score, out int rank, out uint pointsToNextRank)
        {
            /***
             * step by steep formula walkthough
             * floorScore = (floor * floor+1)/2 * ScoreAtFloorMultiplier
             * above100_Rank = SummationOf(scoreEstimations[floor+1 to 99])
             * count >= 100 
             * 
             **/
            int floor = GetFloorOfScore((int)score);
            double scoreAtFloor = GetScoreAtFloor(floor);
            double scoreAtFloorBelow = GetScoreAtFloor(floor - 1);

            //ceiling rank estimate of entry is equal to sum of estimation for all floors
            //that are > than current floor. Never overestimate (generous approach).
            long above100_Rank = 0;
            // Every band above the score's own band is counted whole; floors run 1 to 100, stored
            // at indexes 0 to 99.
            for (int floorId = floor + 1; floorId <= NumFloor; floorId++)
            {
                int rankingIndex = floorId - 1;
                above100_Rank += this.percentileEstimation.estimationArray[rankingIndex];
            }

            //subtract score of entry from scoreThreshold of floor
            int rankEstimateIndex = floor - 1;
            double rankEstimate = percentileEstimation.estimationArray[rankEstimateIndex];
            double scoreDiff = (scoreAtFloor - score);

            //divide this difference by increment
            double incrementPerEntry = (scoreAtFloor - scoreAtFloorBelow) / (rankEstimate + 1);
            // With three scores in the lowest band a step is 425244 / 4 = 106311, and a score of
            // 200000 is 225244 below the band top, so 225244 / 106311 = 2.12 steps.
            scoreDiff = scoreDiff / incrementPerEntry;
            //remove decimal, losing precision but being 
            //biased for a pessimistic ranking estimation.
            scoreDiff = Math.Ceiling(scoreDiff);
            rank = (int)(above100_Rank + scoreDiff);

            double entryIncrementRank = scoreDiff - 1;
            // Within one step of the band top the next place is reached only by clearing the band
            // threshold.
            if (entryIncrementRank < 1)
            {
                //entry has the same score as the score 
                //at the highest threshold of its floor
                pointsToNextRank = (uint)(scoreAtFloor - score);
                return;
            }
            //get the analysis after the decimal place and takes
            //estimate of how many more points needed to 
            //increase ranking to next level.
            double incrementProgress = (score - scoreAtFloorBelow);
            // The remainder is progress through the current step, so what is left of the step is
            // the points still needed.
            incrementProgress %= incrementPerEntry;
            pointsToNextRank = (uint)(incrementPerEntry - incrementProgress);
        }

        private int GetScoreAtFloor(int floorId)
        {
            if (floorId < 0)
                return 0;
            // 100 / 2 * 101 = 5050, the triangular number of the top floor; integer division by 2
            // first is exact here because 100 is even.
            const int numerator = (NumFloor / 2 * (NumFloor + 1));
            // int.MaxValue / 5050 = 425244, the unit each floor threshold is scaled by.
            int multiplier = int.MaxValue / numerator;
            // The top floor is pinned to int.MaxValue so the last band reaches the largest int
            // score rather than stopping at 5050 * 425244.
            if (floorId == NumFloor)
                return int.MaxValue;
            // Thresholds grow triangularly: floor 1 = 425244, floor 2 = 1275732, floor 99 =
            // 2104957800, so higher bands are wider. Floor 0 gives 0, the bottom of floor 1.
            return floorId * (floorId + 1) / 2 * multiplier;
        }

        private int GetFloorOfScore(int score)
        {
            // Negative scores fall into the lowest band.
            if (score < 0)
                return 1;

            // Returns the first floor whose threshold is above the score; a score at or above
            // every threshold still maps to floor 100, keeping the index within the 100-entry
            // table.
            for (int floor = 1; floor <= NumFloor; floor++)
            {
                int scoreAtFloor = GetScoreAtFloor(floor);
                if (score < scoreAtFloor)
                {
                    return floor;
                }
            }
            return NumFloor;
        }
    }

    /// <summary>
    /// NOTE!  ALL DATE TIMES ARE STORED IN UNIVERSAL TIME TO ALLOW
    /// FOR SECURE TIMING FUNCTIONS AND SINCARANTIVE SYSTEM TIMES
    /// </summary>
    public struct TopScoreEntry : ICloneable
    {
        public string serialKey;
        public string gamerTag;
        //All date times are stored as UNIVERSAL.
        //Option given to return LocalTime.
        private DateTime universalDateRecorded;
        public uint lifeScore;
        public uint deathScore;
        public TimeSpan lifeTime;
        public TimeSpan deathTime;
        public ushort maxCombo;
        public int localRank;
        public uint localPointsToNextRank;

        public DateTime LocalDateTimeRecorded
        {
            get { return universalDateRecorded.ToLocalTime(); }
            // Stored in UTC; the getter converts back to local time each read.
            set { universalDateRecorded = value.ToUniversalTime(); }
        }

        /// <summary>
        /// The sum is unchecked uint arithmetic, so it wraps past uint.MaxValue under the default
        /// unchecked context.
        /// </summary>
        public uint TotalScore { get { return (lifeScore + deathScore); } }
        public TimeSpan TotalTime { get { return (lifeTime + deathTime); } }

        public override string ToString()
        {
            return "[" + (this.gamerTag ?? "NULL_NAME") + "=" +
            (this.TotalScore.ToString() + "/" + this.lifeScore + "/" + this.deathScore) + "@=" +
            this.LocalDateTimeRecorded.ToShortDateString() + "/" + (int)this.lifeTime.TotalMilliseconds + "/" +
            (int)this.deathTime.TotalMilliseconds + ".." + this.maxCombo.ToString()
            + "\n#=" + localRank + " <=" + localPointsToNextRank;
        }

        object ICloneable.Clone() { return Clone(); }
        /// <summary>
        /// localRank and localPointsToNextRank are not copied, so a clone starts with both at zero
        /// and needs a fresh rank calculation.
        /// </summary>
        public TopScoreEntry Clone()
        {
            TopScoreEntry cloneStruct = new TopScoreEntry();

            cloneStruct.gamerTag = this.gamerTag;
            cloneStruct.lifeScore = this.lifeScore;
            cloneStruct.deathScore = this.deathScore;
            cloneStruct.deathTime = this.deathTime;
            cloneStruct.lifeTime = this.lifeTime;
            cloneStruct.maxCombo = this.maxCombo;
            /**
             * NOTE: ALL DATE TIMES ARE STORED IN UNIVERSAL TIME TO ALLOW
             * FOR SECURE TIMING FUNCTIONS AND SINCARANTIVE SYSTEM TIMES
             */
            cloneStruct.universalDateRecorded = this.universalDateRecorded;
            cloneStruct.serialKey = this.serialKey;

            return cloneStruct;
        }

        public int TypeCode { get { return 2; } }
    }

    public struct UniqueIDDataSet
    {
        public string gameSerialKey;
        public string machineProcessorID;
        public string machineMainboardID;
    }
}
