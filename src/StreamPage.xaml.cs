/*
 * Drives a radio page with ten station buttons that play, pause and switch stations through a
 * platform audio service obtained from DependencyService. On creation the page downloads a JSON
 * list of stations, each a list of shows, and keeps it in radioShowsInfo. A station tap downloads
 * the list again, then PlayRadioStation passes that station's shows to the service and hides the
 * buttons. When the audio side sends a "Streaming Started" message, the buttons return and the
 * now-playing title is shown. A separate main button pauses or resumes whatever is playing.
 * currentStationIndex and the button icons together record which station is active and whether it
 * is paused.
 */
using Newtonsoft.Json;
using Radio_iOS.Classes;
using Radio_iOS.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Radio_iOS.Views
{
    public partial class StreamPage : ContentPage
    {
        /// <summary>
        /// Outer index is the station number (0 to 9, matching imgPlayPause0 to imgPlayPause9); the
        /// inner list holds that station's shows, and element [0] supplies the title shown on
        /// screen.
        /// </summary>
        private List<List<RadioShowInfo>> radioShowsInfo = new List<List<RadioShowInfo>>();
        /// <summary>
        /// Set only after a show list downloads and parses; while false, PlayPause ignores every
        /// station tap.
        /// </summary>
        private bool IsConnectedToServer = false;
        /// <summary>
        /// Derived from the tapped button's icon on each tap rather than kept across taps.
        /// </summary>
        private bool isPaused = false;
        /// <summary>
        /// Used only by the main pause button and updated separately from isPaused.
        /// </summary>
        private bool isMainPaused = false;
        // -1 until a station is chosen, so the first tap on any station loads and plays it.
        private int currentStationIndex = -1;

        public StreamPage()
        {
            // Must run before the subscription below, because the handler uses controls that
            // InitializeComponent creates.
            InitializeComponent();
            // The audio reports here once the station's sound has started.
            MessagingCenter.Subscribe<string>(this, "Streaming Started", sender =>
            {
                ShowPlayButtons();
                btnMainPause.Source = "mutelogo4.png";
                imgStatus.Source = "equalizer.gif";
                lblDescriptionTitle.Text = "Now Playing : " + this.radioShowsInfo[currentStationIndex][0].Description;
            });
            // Passing -1 loads the station data without starting any station.
            GetRadioShows(-1);
        }

        /// <summary>
        /// Loads every station's show list, then plays the station at radioIndex, or none when it
        /// is -1.
        /// </summary>
        private async void GetRadioShows(int radioIndex)
        {
            // Failures in the request, reading the body or JSON parsing all go to the catch. That
            // path shows an alert and leaves IsConnectedToServer false, so station taps stay
            // ignored.
            try
            {
                IsBusy = true;
                HttpRequestMessage showsRequest = new HttpRequestMessage();
                showsRequest.RequestUri = new Uri("http://radio-api.example/api/RadioShowsInfo");
                showsRequest.Method = HttpMethod.Get;
                showsRequest.Headers.Add("Accept", "application/json");

                using HttpClient showsClient = new HttpClient();
                using HttpResponseMessage showsResponse = await showsClient.SendAsync(showsRequest);

                string showsjson = await showsResponse.Content.ReadAsStringAsync();
                // Replaces the whole station list on every call, so each station switch plays from
                // freshly downloaded data.
                this.radioShowsInfo = JsonConvert.DeserializeObject<List<List<RadioShowInfo>>>(showsjson);
                IsConnectedToServer = true;
                IsBusy = false;
                // Only a real station index goes on to playback; the constructor's -1 stops here.
                if (radioIndex >= 0)
                {
                    PlayRadioStation(radioIndex);
                }
            }
            catch (Exception es)
            {
                await DisplayAlert("Can not connect to server", "Unable to connect to server please check your internet connection and try again " + es.Message, "OK");
                IsConnectedToServer = false;
                IsBusy = false;
            }
        }

        private void imgPlayPause_Clicked(object sender, EventArgs e)
        {
            PlayPause((ImageButton)sender);
        }

        private void PlayPause(ImageButton imgplaypause)
        {
            if (IsConnectedToServer)
            {
                // In Xamarin.Forms a file image source turns into the text "File: " followed by
                // its file name. The button's current icon therefore tells whether the tap means
                // play or pause.
                if (imgplaypause.Source.ToString() == "File: playlogo.png")
                {
                    isPaused = false;
                }
                if (imgplaypause.Source.ToString() == "File: pauselogo.png")
                {
                    isPaused = true;
                }

                // Pause path: a button showing the pause icon belongs to the playing station, so
                // this tap pauses it and flips the icon back to play.
                if (isPaused == true)
                {

                    DependencyService.Get<IStreamingBackgroundService>().Pause(isPaused);
                    imgplaypause.Source = "playlogo.png";
                    imgStatus.IsAnimationPlaying = false;
                }
                // Play path: every icon is reset to play first so that at most one button ends up
                // showing pause.
                if (isPaused == false)
                {

                    DependencyService.Get<IStreamingBackgroundService>().Pause(isPaused);
                    imgStatus.IsAnimationPlaying = true;
                    imgPlayPause0.Source = "playlogo.png";
                    imgPlayPause1.Source = "playlogo.png";
                    imgPlayPause2.Source = "playlogo.png";
                    imgPlayPause3.Source = "playlogo.png";
                    imgPlayPause4.Source = "playlogo.png";
                    imgPlayPause5.Source = "playlogo.png";
                    imgPlayPause6.Source = "playlogo.png";
                    imgPlayPause7.Source = "playlogo.png";
                    imgPlayPause8.Source = "playlogo.png";
                    imgPlayPause9.Source = "playlogo.png";


                    // Each of the ten blocks below works the same way. For example, if station 1
                    // is playing and button 3 is tapped, GetRadioShows(3) starts a download,
                    // button 3 shows pause, and currentStationIndex becomes 3. Tapping the same
                    // station again only resumes it.
                    if (imgplaypause == imgPlayPause0)
                    {
                        if (currentStationIndex != 0)
                        {

                            // GetRadioShows is async void, so control comes back at its first
                            // await. The index below is therefore set before the download finishes
                            // and playback begins.
                            GetRadioShows(0);
                        }
                        else
                        {
                            // Same station as before: it resumes without reloading. This repeats
                            // the Pause(false) call already made above.
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause0.Source = "pauselogo.png";
                        currentStationIndex = 0;

                    }
                    if (imgplaypause == imgPlayPause1)
                    {
                       if (currentStationIndex != 1)
                        {

                            GetRadioShows(1);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause1.Source = "pauselogo.png";
                        currentStationIndex = 1;

                    }
                    if (imgplaypause == imgPlayPause2)
                    {
                        if (currentStationIndex != 2)
                        {

                            GetRadioShows(2);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause2.Source = "pauselogo.png";
                        currentStationIndex = 2;

                    }
                    if (imgplaypause == imgPlayPause3)
                    {
                        if (currentStationIndex != 3)
                        {

                            GetRadioShows(3);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause3.Source = "pauselogo.png";
                        currentStationIndex = 3;

                    }
                    if (imgplaypause == imgPlayPause4)
                    {
                        if (currentStationIndex != 4)
                        {

                            GetRadioShows(4);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause4.Source = "pauselogo.png";
                        currentStationIndex = 4;

                    }
                    if (imgplaypause == imgPlayPause5)
                    {
                        if (currentStationIndex != 5)
                        {

                            GetRadioShows(5);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause5.Source = "pauselogo.png";
                        currentStationIndex = 5;

                    }
                    if (imgplaypause == imgPlayPause6)
                    {
                        if (currentStationIndex != 6)
                        {

                            GetRadioShows(6);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause6.Source = "pauselogo.png";
                        currentStationIndex = 6;

                    }
                    if (imgplaypause == imgPlayPause7)
                    {
                        if (currentStationIndex != 7)
                        {

                            GetRadioShows(7);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause7.Source = "pauselogo.png";
                        currentStationIndex = 7;

                    }
                    if (imgplaypause == imgPlayPause8)
                    {
                        if (currentStationIndex != 8)
                        {

                            GetRadioShows(8);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause8.Source = "pauselogo.png";
                        currentStationIndex = 8;

                    }
                    if (imgplaypause == imgPlayPause9)
                    {
                        if (currentStationIndex != 9)
                        {

                            GetRadioShows(9);
                        }
                        else
                        {
                            DependencyService.Get<IStreamingBackgroundService>().Pause(false);

                        }
                        imgPlayPause9.Source = "pauselogo.png";
                        currentStationIndex = 9;
                    }
                }
            }
        }
        private void imgGenre_Clicked(object sender, EventArgs e)
        {
            // A new GenrePage is created and pushed on each tap.
            Navigation.PushAsync(new GenrePage());
        }
        private void imgGames_Clicked(object sender, EventArgs e)
        {
            // A new GamesPage is created and pushed on each tap.
            Navigation.PushAsync(new GamesPage());
        }
        /// <summary>
        /// Called from GetRadioShows after a successful download. It hands the station's shows to
        /// the audio service and shows a preparing state until the "Streaming Started" message
        /// arrives. An index outside the list, an empty show list or an error thrown by the service
        /// lands in the catch with the same alert as a failed download.
        /// </summary>
        private async void PlayRadioStation(int radioIndex)
        {

            try
            {


                // Playback starts before the title and icons change, so a Play call that throws
                // leaves the on-screen state as it was.
                DependencyService.Get<IStreamingBackgroundService>().Play(this.radioShowsInfo[radioIndex]);
                lblDescriptionTitle.Text = "Preparing : " + this.radioShowsInfo[radioIndex][0].Description + " Please wait...";
                imgStatus.Source = "loading.gif";
                IsConnectedToServer = true;
                IsBusy = false;
                // The station buttons stay hidden until the Streaming Started handler calls
                // ShowPlayButtons.
                HidePlayButtons();
                btnMainPause.Source = "loading.gif";

            }
            catch (Exception ex)
            {
                await DisplayAlert("Can not connect to server", $"Unable to connect to server please check your internet connection and try again {ex.Message}", "OK");
                IsConnectedToServer = false;
                IsBusy = false;
            }
        }
        private void btntest1clicked(object sender, EventArgs e)
        {
            // Passes an empty show list to Play, without going through the downloaded station data
            // or changing any state on this page.
            List<RadioShowInfo> info = new List<RadioShowInfo>();
            DependencyService.Get<IStreamingBackgroundService>().Play(info);
        }

        private void btntest2clicked(object sender, EventArgs e)
        {
            // Does the same as btntest1clicked: it passes an empty show list straight to Play.
            List<RadioShowInfo> info = new List<RadioShowInfo>();
            DependencyService.Get<IStreamingBackgroundService>().Play(info);
        }

        /// <summary>
        /// Hides all ten station buttons; ShowPlayButtons restores them. Adding a station means
        /// adding its button to both methods and to PlayPause.
        /// </summary>
        private void HidePlayButtons()
        {
            imgPlayPause0.IsVisible = false;
            imgPlayPause1.IsVisible = false;
            imgPlayPause2.IsVisible = false;
            imgPlayPause3.IsVisible = false;
            imgPlayPause4.IsVisible = false;
            imgPlayPause5.IsVisible = false;
            imgPlayPause6.IsVisible = false;
            imgPlayPause7.IsVisible = false;
            imgPlayPause8.IsVisible = false;
            imgPlayPause9.IsVisible = false;
 
        }
        private void ShowPlayButtons()
        {
            imgPlayPause0.IsVisible = true;
            imgPlayPause1.IsVisible = true;
            imgPlayPause2.IsVisible = true;
            imgPlayPause3.IsVisible = true;
            imgPlayPause4.IsVisible = true;
            imgPlayPause5.IsVisible = true;
            imgPlayPause6.IsVisible = true;
            imgPlayPause7.IsVisible = true;
            imgPlayPause8.IsVisible = true;
            imgPlayPause9.IsVisible = true;

        }

        private void imgAlbaWelcome_Clicked(object sender, EventArgs e)
        {
            // This handler and the next two do the same thing: they hide the AlbaLayout panel and
            // show the radio controls.
            RadioLayout.IsVisible = true;
            AlbaLayout.IsVisible = false;
        }

        private void imgAlbaWelcome_Clicked_1(object sender, EventArgs e)
        {
            RadioLayout.IsVisible = true;
            AlbaLayout.IsVisible = false;
        }

        private void imgtest_Clicked(object sender, EventArgs e)
        {
            RadioLayout.IsVisible = true;
            AlbaLayout.IsVisible = false;
        }

        private void btnMainPause_Clicked(object sender, EventArgs e)
        {
            // The flag starts false, so the first tap pauses and the next one resumes. The icon
            // and the equalizer animation follow the new value.
            isMainPaused = !isMainPaused;
            // This does not update isPaused or the station icons, so a station button can still
            // show pause while the main button has muted playback.
            DependencyService.Get<IStreamingBackgroundService>().Pause(isMainPaused);
            if (isMainPaused)
            {
                btnMainPause.Source = "unmute.png";
                imgStatus.IsAnimationPlaying = false;
            }
            else
            {
                btnMainPause.Source = "mutelogo4.png";
                imgStatus.IsAnimationPlaying = true;

            }
        }
    }
}
