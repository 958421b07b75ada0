namespace Radio_iOS.Classes
{
    /// <summary>
    /// One show of a station's list, as the station's API sends it.
    /// </summary>
    public class RadioShowInfo
    {
        public string StationName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Minutes of this show already played.
        /// </summary>
        public int Playfrom { get; set; }
        /// <summary>
        /// Length of the show in minutes.
        /// </summary>
        public int Duration { get; set; }
    }
}
