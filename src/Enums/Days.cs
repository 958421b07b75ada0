namespace Radio_iOS.Enums
{
    /// <summary>
    /// The days of the station's week, Saturday first.
    /// </summary>
    public enum Days
    {
        Saturday,
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday
    }
}
