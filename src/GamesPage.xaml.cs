/*
 * Runs a 25-level movie quiz. A button press fetches the full question pool as JSON, sorts it into
 * five difficulty tiers of up to five questions each, and joins those tiers into the play order
 * held in Movies25. Each level streams the current clip through the streaming dependency service
 * and fills six answer buttons with random titles, two similar titles and the correct one.
 * CurrentLevel, counted from 1, is the shared cursor into Movies25 that the answer, Next and IMDb
 * handlers all read. A right answer shows the movie's details and waits for Next; a wrong one ends
 * the run and turns the first button into Play Again, which reshuffles the loaded pool without a
 * new request.
 */
using Radio_iOS.Classes;
using Radio_iOS.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Radio_iOS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GamesPage : ContentPage
    {
        /// <summary>
        /// Full pool as deserialized from the server; decoy titles are drawn from all of it, and
        /// replays reuse it unchanged.
        /// </summary>
        List<MovieQuizInfo> MovieQuizInfos = new List<MovieQuizInfo>();
        List<MovieQuizInfo> SuperEasy = new List<MovieQuizInfo>();
        List<MovieQuizInfo> Easy = new List<MovieQuizInfo>();
        List<MovieQuizInfo> Medium = new List<MovieQuizInfo>();
        List<MovieQuizInfo> Hard = new List<MovieQuizInfo>();
        List<MovieQuizInfo> SuperHard = new List<MovieQuizInfo>();
        /// <summary>
        /// Play order for one run: the tier lists appended easiest first, so level N reads index N
        /// - 1.
        /// </summary>
        List<MovieQuizInfo> Movies25 = new List<MovieQuizInfo>();
        List<string> AllNames = new List<string>();
        /// <summary>
        /// Stays -1 until a game starts; both initializers set it to 1 before LetsPlay indexes
        /// Movies25 with it.
        /// </summary>
        int CurrentLevel = -1;
        public GamesPage()
        {
            InitializeComponent();
            this.BindingContext = this;
            this.IsBusy = false;

            // InitializeMovieQuiz hides GameDetailLayout, and this subscription shows it again
            // once any string-typed sender publishes the streaming-started message.
            MessagingCenter.Subscribe<string>(this, "Movie Streaming Started", senderx =>
            {
                GameDetailLayout.IsVisible = true;
            });

            if ( Device.RuntimePlatform == Device.iOS )
            {
                btnPlayGame.Scale = 2;
            }
        }

        private void btnPlayGame_Clicked(object sender, EventArgs e)
        {
            InitializeMovieQuiz();
        }
         
        private void imgGameMediaPlayer_Clicked(object sender, EventArgs e)
        {
           
             
        }
        /// <summary>
        /// Replays from the pool already in MovieQuizInfos, so it can only run after a successful
        /// fetch has filled it.
        /// </summary>
        private void InitializeMovieQuizWithoutHttp()
        {
            // Movies25 must be emptied first because ShuffleQuestions appends to it instead of
            // replacing it; without this a replay would leave the previous run at indexes 0 to 24.
            Movies25.Clear();
            SuperEasy.Clear();
            Easy.Clear();
            Medium.Clear();
            Hard.Clear();
            SuperHard.Clear();
            btn1.IsVisible = true;
            btn2.IsVisible = true;
            btn3.IsVisible = true;
            btn4.IsVisible = true;
            btn5.IsVisible = true;
            btn6.IsVisible = true;

            // Resetting to 1 is what rewinds a game-over run, since WrongAnswer leaves
            // CurrentLevel at the failed level.
            CurrentLevel = 1;
            LogoLayout.IsVisible = false;
            GameLayout.IsVisible = true;
            GameDetailLayout.IsVisible = false;
            lblLevel.Text = "Please Wait...";
            imgMainGif.Source = "cat.gif";
            ShuffleQuestions();
            LetsPlay();
        }
        private async void InitializeMovieQuiz()
        {
            Movies25.Clear();
            SuperEasy.Clear();
            Easy.Clear();
            Medium.Clear();
            Hard.Clear();
            SuperHard.Clear();
            btn1.IsVisible = true;
            btn2.IsVisible = true;
            btn3.IsVisible = true;
            btn4.IsVisible = true;
            btn5.IsVisible = true;
            btn6.IsVisible = true;

            CurrentLevel = 1;
            LogoLayout.IsVisible = false;
            GameLayout.IsVisible = true;
            GameDetailLayout.IsVisible = false;
            // On iOS the animation is enlarged to 1.5 times, as the play button is doubled in the
            // constructor.
            if (Device.RuntimePlatform == Device.iOS)
            {
                imgMainGif.Scale = 1.5;
            }
            // The game layout stays on screen for five seconds before the question request is
            // sent.
            await Task.Delay(5000);
            try
            {
                lblLevel.Text = "Please Wait...";
                imgMainGif.Source = "cat.gif";
                HttpRequestMessage request = new HttpRequestMessage();
                request.RequestUri = new Uri("http://radio.example/api/MovieQuizInfo");
                request.Method = HttpMethod.Get;
                request.Headers.Add("Accept", "application/json");
                using var httpclient = new HttpClient();
                using HttpResponseMessage response = await httpclient.SendAsync(request);
                var jsondata = await response.Content.ReadAsStringAsync();
                // Replaces the whole pool, so a later Play Again draws from this response.
                MovieQuizInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MovieQuizInfo>>(jsondata);
                // Shuffling must finish before LetsPlay, which indexes Movies25 straight away.
                ShuffleQuestions();
                LetsPlay();
            }
            catch (Exception EX)
            {
                await DisplayAlert("Can not connect to server", "Unable to connect to server please check your internet connection and try again " + EX.Message, "OK");
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Buckets the pool by exact lowercase difficulty strings, shuffles each bucket by sorting
        /// on random keys, keeps up to five per bucket and appends them in ascending difficulty. A
        /// question whose Difficulity matches none of the five strings is not placed in any tier,
        /// but it still serves as a decoy title in LetsPlay.
        /// </summary>
        private void ShuffleQuestions()
        {
            List<MovieQuizInfo> _SuperEasy = new List<MovieQuizInfo>();
            List<MovieQuizInfo> _Easy = new List<MovieQuizInfo>();
            List<MovieQuizInfo> _Medium = new List<MovieQuizInfo>();
            List<MovieQuizInfo> _Hard = new List<MovieQuizInfo>();
            List<MovieQuizInfo> _SuperHard = new List<MovieQuizInfo>();

            foreach (MovieQuizInfo media in MovieQuizInfos)
            {
                if (media.Difficulity == "supereasy")
                {
                    _SuperEasy.Add(media);
                }
                else if (media.Difficulity == "easy")
                {
                    _Easy.Add(media);
                }
                else if (media.Difficulity == "medium")
                {
                    _Medium.Add(media);
                }
                else if (media.Difficulity == "hard")
                {
                    _Hard.Add(media);
                }
                else if (media.Difficulity == "superhard")
                {
                    _SuperHard.Add(media);
                }
            }

            var rnd = new Random();

            // Because Take(5) keeps at most five, full buckets give 25 entries: indexes 0 to 4
            // super easy, 5 to 9 easy, 10 to 14 medium, 15 to 19 hard and 20 to 24 super hard.
            // That matches the level-up banners at levels 6, 11, 16 and 21.
            SuperEasy = _SuperEasy.OrderBy(x => rnd.Next()).Take(5).ToList();
            Easy = _Easy.OrderBy(x => rnd.Next()).Take(5).ToList();
            Medium = _Medium.OrderBy(x => rnd.Next()).Take(5).ToList();
            Hard = _Hard.OrderBy(x => rnd.Next()).Take(5).ToList();
            SuperHard = _SuperHard.OrderBy(x => rnd.Next()).Take(5).ToList();


            foreach (MovieQuizInfo media in SuperEasy)
            {
                Movies25.Add(media);
            }
            foreach (MovieQuizInfo media in Easy)
            {
                Movies25.Add(media);
            }
            foreach (MovieQuizInfo media in Medium)
            {
                Movies25.Add(media);
            }
            foreach (MovieQuizInfo media in Hard)
            {
                Movies25.Add(media);
            }
            foreach (MovieQuizInfo media in SuperHard)
            {
                Movies25.Add(media);
            }
        }
        /// <summary>
        /// Sets up the level in CurrentLevel: it starts the clip, fills the six buttons and, at
        /// level 26, switches to the end screen instead.
        /// </summary>
        void LetsPlay()
        {
            lblLevel.Text = "Level " + CurrentLevel;
            // Zero-based copy for indexing; level 1 reads Movies25[0] and level 25 reads
            // Movies25[24].
            int _CurrentLevel = CurrentLevel - 1;
            Random rnd = new Random();
            int srnd = -1;
            if ( CurrentLevel <26)
            {
                DependencyService.Get<IStreamingBackgroundService>().PlayMovieQuiz(Movies25[_CurrentLevel].Url);
                // Decoys are drawn with replacement from the whole pool, so two buttons can show
                // the same title, and a decoy can happen to equal the answer.
                srnd = rnd.Next(0, MovieQuizInfos.Count);
                btn1.Text = MovieQuizInfos[srnd].Title;
                srnd = rnd.Next(0, MovieQuizInfos.Count);
                btn2.Text = MovieQuizInfos[srnd].Title;
                srnd = rnd.Next(0, MovieQuizInfos.Count);
                btn3.Text = MovieQuizInfos[srnd].Title;
                srnd = rnd.Next(0, MovieQuizInfos.Count);
                btn4.Text = MovieQuizInfos[srnd].Title;
                srnd = rnd.Next(0, MovieQuizInfos.Count);
                btn5.Text = MovieQuizInfos[srnd].Title;
                srnd = rnd.Next(0, MovieQuizInfos.Count);
                btn6.Text = MovieQuizInfos[srnd].Title;

                // Each of the three placements picks a slot from 0 to 5; for example, srnd 3
                // writes to btn4.
                srnd = rnd.Next(0, 6);
                if (srnd == 0)
                {
                    btn1.Text = Movies25[_CurrentLevel].SimilarMovie1;
                }
                else if (srnd == 1)
                {
                    btn2.Text = Movies25[_CurrentLevel].SimilarMovie1;
                }
                else if (srnd == 2)
                {
                    btn3.Text = Movies25[_CurrentLevel].SimilarMovie1;
                }
                else if (srnd == 3)
                {
                    btn4.Text = Movies25[_CurrentLevel].SimilarMovie1;
                }
                else if (srnd == 4)
                {
                    btn5.Text = Movies25[_CurrentLevel].SimilarMovie1;
                }
                else if (srnd == 5)
                {
                    btn6.Text = Movies25[_CurrentLevel].SimilarMovie1;
                }

                srnd = rnd.Next(0, 6);
                if (srnd == 0)
                {
                    btn1.Text = Movies25[_CurrentLevel].SimilarMovie2;
                }
                else if (srnd == 1)
                {
                    btn2.Text = Movies25[_CurrentLevel].SimilarMovie2;
                }
                else if (srnd == 2)
                {
                    btn3.Text = Movies25[_CurrentLevel].SimilarMovie2;
                }
                else if (srnd == 3)
                {
                    btn4.Text = Movies25[_CurrentLevel].SimilarMovie2;
                }
                else if (srnd == 4)
                {
                    btn5.Text = Movies25[_CurrentLevel].SimilarMovie2;
                }
                else if (srnd == 5)
                {
                    btn6.Text = Movies25[_CurrentLevel].SimilarMovie2;
                }
                // The correct title is placed last, so no later write can cover it and it always
                // ends up on some button; an earlier similar title in the same slot is simply
                // replaced.
                srnd = rnd.Next(0, 6);
                if (srnd == 0)
                {
                    btn1.Text = Movies25[_CurrentLevel].Title;
                }
                else if (srnd == 1)
                {
                    btn2.Text = Movies25[_CurrentLevel].Title;
                }
                else if (srnd == 2)
                {
                    btn3.Text = Movies25[_CurrentLevel].Title;
                }
                else if (srnd == 3)
                {
                    btn4.Text = Movies25[_CurrentLevel].Title;
                }
                else if (srnd == 4)
                {
                    btn5.Text = Movies25[_CurrentLevel].Title;
                }
                else if (srnd == 5)
                {
                    btn6.Text = Movies25[_CurrentLevel].Title;
                }

                // These checks come after the "Level N" text is set, so on the first level of each
                // tier the banner replaces the plain level number.
                if (CurrentLevel == 6)
                {
                    lblLevel.Text = "LEVEL UP : EASY";
                    imgMainGif.Source = "easygame.gif";
                }
                if (CurrentLevel == 11)
                {
                    lblLevel.Text = "LEVEL UP : MEDIUM";
                    imgMainGif.Source = "mediumgame.gif";
                }
                if (CurrentLevel == 16)
                {
                    lblLevel.Text = "LEVEL UP : Hard";
                    imgMainGif.Source = "hardgame.gif";
                }
                if (CurrentLevel == 21)
                {
                    lblLevel.Text = "LEVEL UP : Super Hard";
                    imgMainGif.Source = "superhardgame.gif";
                }
            }
            
            // Reached only through btnNext after level 25 is answered. ShowPrizeCode is async
            // void, so the buttons are hidden at once while the code request is still pending.
            if ( CurrentLevel == 26 )
            {
                imgMainGif.Source = "thankyou.gif";
                ShowPrizeCode();
                btn1.IsVisible = false;
                btn2.IsVisible = false;
                btn3.IsVisible = false;
                btn4.IsVisible = false;
                btn5.IsVisible = false;
                btn6.IsVisible = false;
            }
        }

        /// <summary>
        /// The prize code stays on the server, which hands it out for the won game.
        /// </summary>
        private async void ShowPrizeCode()
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage();
                request.RequestUri = new Uri("http://radio.example/api/MovieQuizPrizeCode");
                request.Method = HttpMethod.Get;
                using HttpClient httpclient = new HttpClient();
                using HttpResponseMessage response = await httpclient.SendAsync(request);
                // The response body is appended to the message as returned, with no parsing.
                lblLevel.Text = "CONGTAS YOU WON !!! Send This Code to Admin to Claim Your Prize " + await response.Content.ReadAsStringAsync();
            }
            catch (Exception EX)
            {
                await DisplayAlert("Can not connect to server", "Unable to connect to server please check your internet connection and try again " + EX.Message, "OK");
            }
        }

        /// <summary>
        /// A button counts as correct when its text equals the current title as a string. A decoy
        /// with the same title therefore also passes.
        /// </summary>
        void btn6_Clicked(object sender, System.EventArgs e)
        {
            if (btn6.Text == Movies25[CurrentLevel-1].Title)
            {
                CorrectlyAnswered();
            }
            else
            {
                WrongAnswer();
            }
        }
        void btn5_Clicked(object sender, System.EventArgs e)
        {
            if (btn5.Text == Movies25[CurrentLevel-1].Title)
            {
                CorrectlyAnswered();
            }
            else
            {
                WrongAnswer();
            }
        }
        void btn4_Clicked(object sender, System.EventArgs e)
        {
            if (btn4.Text == Movies25[CurrentLevel - 1].Title)
            {
                CorrectlyAnswered();
            }
            else
            {
                WrongAnswer();
            }
        }
        void btn3_Clicked(object sender, System.EventArgs e)
        {
            if (btn3.Text == Movies25[CurrentLevel - 1].Title)
            {
                CorrectlyAnswered();
            }
            else
            {
                WrongAnswer();
            }
        }
        void btn2_Clicked(object sender, System.EventArgs e)
        {
            if (btn2.Text == Movies25[CurrentLevel - 1].Title)
            {
                CorrectlyAnswered();
            }
            else
            {
                WrongAnswer();
            }
        }
        void btn1_Clicked(object sender, System.EventArgs e)
        {
            // WrongAnswer leaves btn1 visible with the text "Play Again", so this check must come
            // before the title comparison, or a restart would count as another wrong answer.
            if (btn1.Text == "Play Again")
            {
                RestartGame();
            }
            else if (btn1.Text == Movies25[CurrentLevel - 1].Title)
            {
                CorrectlyAnswered();
            }
            else
            {
                WrongAnswer();
            }
        }
        /// <summary>
        /// Hides all answer buttons so that btnNext is the only way on; this stops a second tap
        /// from scoring the same level again.
        /// </summary>
        private void CorrectlyAnswered()
        {
            lblLevel.Text = "CORRECT";
            lblLevel.TextColor = Color.Green;
            StatusLayout.IsVisible = true;
            // The detail panel reads the same Movies25 entry that was just answered, because
            // CurrentLevel only moves on in btnNext_Clicked.
            imgMovie.Source = Movies25[CurrentLevel - 1].ImageUrl;
            lblMovieInfo.Text = Movies25[CurrentLevel - 1].Title + " By " + Movies25[CurrentLevel - 1].Director + " (" + Movies25[CurrentLevel - 1].Year + ")";
            lbldescription.Text = Movies25[CurrentLevel - 1].Description;
            btn1.IsVisible = false;
            btn2.IsVisible = false;
            btn3.IsVisible = false;
            btn4.IsVisible = false;
            btn5.IsVisible = false;
            btn6.IsVisible = false;
            btnNext.IsVisible = true;
            imgMainGif.IsVisible = false;
        }
        /// <summary>
        /// Stops the run without changing CurrentLevel; the game-over track is passed to the same
        /// PlayMovieQuiz call as the level clips.
        /// </summary>
        private void WrongAnswer()
        {
            imgMainGif.Source = "gameover.gif";
            DependencyService.Get<IStreamingBackgroundService>().PlayMovieQuiz("http://radio.example/games/moviequiz/musics/gameover.mp3");
            // Only btn1 stays visible, now repurposed as the restart button that btn1_Clicked
            // checks for.
            btn1.Text = "Play Again";
            btn2.IsVisible = false;
            btn3.IsVisible = false;
            btn4.IsVisible = false;
            btn5.IsVisible = false;
            btn6.IsVisible = false;
            lblLevel.Text = "GAME OVER !!!";
        }
        void btnNext_Clicked(object sender, System.EventArgs e)
        {
            lblLevel.TextColor = Color.FromHex("1896af");
            // Advance first, then set up: LetsPlay reads the new level. For example, after level
            // 25 this becomes 26, and LetsPlay shows the end screen instead of a question.
            CurrentLevel++;
            LetsPlay();
            // At 26 the answer buttons stay hidden, because LetsPlay has just hidden them for the
            // end screen.
            if (CurrentLevel < 26)
            {
                btnNext.IsVisible = false;
                btn1.IsVisible = true;
                btn2.IsVisible = true;
                btn3.IsVisible = true;
                btn4.IsVisible = true;
                btn5.IsVisible = true;
                btn6.IsVisible = true;
                imgMainGif.IsVisible = true;
                StatusLayout.IsVisible = false;
            }
            else
            {
                btnNext.IsVisible = false;
                imgMainGif.IsVisible = true;
                StatusLayout.IsVisible = false;
            }
        }

        void btnImdb_Clicked(object sender, System.EventArgs e)
        {
            // Uses the entry answered last, because CurrentLevel has not moved yet while the
            // detail panel is showing; the returned task is not awaited.
            Launcher.OpenAsync(Movies25[CurrentLevel-1].ImdbUrl);
        }
        private async void FirstLevelUp()
        {
            btn1.IsVisible = false;
            btn2.IsVisible = false;
            btn3.IsVisible = false;
            btn4.IsVisible = false;
            btn5.IsVisible = false;
            btn6.IsVisible = false;
            await Task.Delay(5000);
        }
        /// <summary>
        /// Reached only from the Play Again button, so it reuses the pool already loaded rather
        /// than asking the server again.
        /// </summary>
        private void RestartGame()
        {
            InitializeMovieQuizWithoutHttp();
        }
    }
}
