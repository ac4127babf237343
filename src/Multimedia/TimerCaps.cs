namespace Multimedia
{
    /// <summary>
    /// The TimerCaps structure describes the timer device's resolution range. 
    /// </summary>
    public struct TimerCaps
    {
        public int periodMin;   //minimum supported periodic rate
        public int periodMax;   //maximum supported periodic rate
    }

    /// <summary>
    /// Specifies whether the timer event occurs one time only or periodically.
    /// </summary>
    public enum TimerMode : int
    {
        /// <summary>
        /// Declaration order gives OneShot 0 and Periodic 1, so reordering changes the values.
        /// </summary>
        OneShot,    //event occurs once
        Periodic,   //event occurs periodically
    }
}
