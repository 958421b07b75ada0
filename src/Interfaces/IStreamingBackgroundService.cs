using Radio_iOS.Classes;
using System.Collections.Generic;

namespace Radio_iOS.Interfaces
{
    /// <summary>
    /// The phone's audio player, implemented by each platform head and registered with the
    /// DependencyService.
    /// </summary>
    public interface IStreamingBackgroundService
    {
        /// <summary>
        /// Streams a station's shows in turn, the first one from its Playfrom minute; reports
        /// "Streaming Started" through the MessagingCenter once sound plays.
        /// </summary>
        void Play(List<RadioShowInfo> radioShows);

        /// <summary>
        /// Pauses the stream when true, resumes it when false.
        /// </summary>
        void Pause(bool isPaused);

        /// <summary>
        /// Plays one quiz clip; reports "Movie Streaming Started" through the MessagingCenter once
        /// sound plays.
        /// </summary>
        void PlayMovieQuiz(string url);
    }
}
