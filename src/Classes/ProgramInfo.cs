namespace Radio_iOS.Classes
{
    /// <summary>
    /// One day's program of the week, as the station's API sends it.
    /// </summary>
    public class ProgramInfo
    {
        public string ProgramName { get; set; }
        public string DjName { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string ProgramDescription { get; set; }
        public string DjDescription { get; set; }
    }
}
