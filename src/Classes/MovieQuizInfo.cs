namespace Radio_iOS.Classes
{
    /// <summary>
    /// One movie of the movie-music quiz, as the station's API sends it.
    /// </summary>
    public class MovieQuizInfo
    {
        public string Title { get; set; }
        public string Director { get; set; }
        public string Year { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// supereasy, easy, medium, hard or superhard.
        /// </summary>
        public string Difficulity { get; set; }
        /// <summary>
        /// Address of the music clip played for this movie.
        /// </summary>
        public string Url { get; set; }
        public string SimilarMovie1 { get; set; }
        public string SimilarMovie2 { get; set; }
        public string ImageUrl { get; set; }
        public string ImdbUrl { get; set; }
    }
}
