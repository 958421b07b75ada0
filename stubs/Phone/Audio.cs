// Stand-in for the phone's audio player (the platform's IStreamingBackgroundService). It prints
// what it plays, pauses and resumes, and reports that sound started the way a player does: later,
// on the main thread.
using Radio_iOS.Classes;
using Radio_iOS.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Phone
{
    public class Audio : IStreamingBackgroundService
    {
        private int session;

        public List<RadioShowInfo> Shows { get; private set; }

        public string Clip { get; private set; }

        public bool IsPaused { get; private set; }

        public void Play(List<RadioShowInfo> radioShows)
        {
            RadioShowInfo first = radioShows[0];
            Shows = radioShows;
            IsPaused = false;
            Console.WriteLine($"audio: playing {first.StationName}: {first.Description} from minute {first.Playfrom}, then {radioShows.Count - 1} more shows");
            ReportStarted("Streaming Started");
        }

        public void Pause(bool isPaused)
        {
            IsPaused = isPaused;
            Console.WriteLine(isPaused ? "audio: paused" : "audio: playing on");
        }

        public void PlayMovieQuiz(string url)
        {
            Clip = url;
            Console.WriteLine("audio: playing clip " + url);
            ReportStarted("Movie Streaming Started");
        }

        /// <summary>
        /// Stops the player for a new app: what it played is forgotten and no report is left to
        /// come.
        /// </summary>
        public void Reset()
        {
            session++;
            Shows = null;
            Clip = null;
            IsPaused = false;
        }

        private void ReportStarted(string message)
        {
            int reportedSession = session;
            Task.Delay(500).ContinueWith(_ => Device.BeginInvokeOnMainThread(() =>
            {
                if (reportedSession == session)
                {
                    MessagingCenter.Send<string>("", message);
                }
            }));
        }
    }
}
