using System;

namespace WcfDataSync
{
    /// <summary>
    /// Sparse-estimation using a storage-efficient method.
    /// Is used to estimated the rank of scores for a 
    /// TopScoreList with a large number of totalKnownClients
    /// and limited centralized storage.
    /// 4-bytes for each score plus 4-bytes for total
    /// PercentileEstimates change over time and can be 
    /// arbitrarily many identified as
    /// totalKnownClients increases / as time passes
    /// </summary>
    public class PercentileEstimation : ICloneable, IDisposable
    {
        //total number of iterations this Percentile Estimation
        //represents
        public int totalKnownClients;

        // 100 for 0%,1%,2%,...99%
        public uint[] estimationArray = new uint[100];

        private bool isDisposed = false;

        public override string ToString()
        {
            string retStr = "totalKnownClients= " + totalKnownClients;
            for (int i = 0, e = estimationArray.Length; i < e; i++)
            {
                retStr += "\n[" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
                if (++i < e)
                    retStr += " [" + i + "]=" + estimationArray[i];
            }
            return retStr;
        }
        object ICloneable.Clone() { return this.Clone(); }
        public PercentileEstimation Clone()
        {
            // A new array is made so changes to the clone's counts never show up in this instance,
            // and the reverse. Exactly 100 slots are copied, so a replaced array shorter than 100
            // makes Array.Copy throw.
            uint[] copy = new uint[100];
            System.Array.Copy(this.estimationArray, copy, 100);

            PercentileEstimation clone = new PercentileEstimation();
            clone.estimationArray = copy;
            clone.totalKnownClients = totalKnownClients;
            return clone;
        }
        #region IDisposable Members

        public void Dispose()
        {
            // Only sets the flag; no resources are released.
            isDisposed = true;
        }

        #endregion

        public int TypeCode { get { return 3; } }
    }
}
