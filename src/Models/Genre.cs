namespace RadioModels
{
    /// <summary>
    /// A music genre of the genre pages.
    /// </summary>
    public class Genre
    {
        public string Name { get; set; }
        /// <summary>
        /// Address of the genre's image.
        /// </summary>
        public string Image { get; set; }
    }
}
