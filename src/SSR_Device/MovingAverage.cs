/*
 * Keeps a running average of the last N decimal values in a fixed circular buffer with a running
 * sum, so each added value costs constant time. Until the buffer first fills, the average divides
 * only by the values added so far.
 */
using System;

namespace SSR_Device
{
    class MovingAverage : IDisposable
    {
        private decimal[] Vals;
        private decimal Sum=0;
        private uint idx = 0;
        private bool loaded = false;
        private bool disposed=false;
        public MovingAverage(uint count) 
        {
            // Count must be at least 1, or the first AddValue indexes an empty array.
            this.Vals = new decimal[count];
        }
        public void AddValue(decimal currentvalue)
        {
            // remove oldest entry
            Sum -= Vals[idx];
            // insert new entry
            Vals[idx] = currentvalue;
            // update sum
            Sum += currentvalue;
            // prepare for insertion next time
            idx++;
            if (idx >= Vals.Length) 
            {
                // wrap circular buffer
                loaded = true;
                idx = 0;
            }
        }
        public decimal Average
        {
            get 
            {
                // With count 3, adding 2 and 4 gives 6/2=3; adding 6 and 8 leaves 8,4,6, giving
                // 18/3=6.
                if (loaded) return Sum / Vals.Length;
                else if (idx == 0) return 0;
                else return Sum / idx;
            }
        }
        #region IDisposable Method
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        //dispose(disposing)関数
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (disposed) return;
            if (disposing)
            {
            }
            // disposed済み
            this.disposed = true;
        }
        #endregion
    }
}
