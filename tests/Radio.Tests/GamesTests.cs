/*
 * Tests drive the movie quiz through the phone harness and check the result of each tap. StartGame
 * taps into the game and waits for the answer buttons. Answer looks up the playing clip in the
 * shared quiz data to tap a right or wrong button. Each test then checks labels, screen text and
 * the playing audio. Every test calls StartGame before Answer.
 */
using Radio_iOS;
using Radio_iOS.Classes;
using RadioApi;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xunit;
using static Phone.Phone;

namespace Radio.Tests
{
    public class GamesTests : PhoneTest
    {
        /// <summary>
        /// Static, so it is loaded once and shared by all tests. Answer and the tests use Single on
        /// clip URLs, so each URL must appear exactly once or the lookup throws.
        /// </summary>
        private static readonly MovieQuizInfo[] quiz = RadioApiServer.Read<MovieQuizInfo[]>("moviequiz.json");

        private string Level => Find<Label>("lblLevel").Text;

        /// <summary>
        /// Opens the quiz from the station list and plays until the first clip's answers show.
        /// </summary>
        private void StartGame()
        {
            StartPhone();
            phone.Tap("imgAlbaWelcome");
            phone.Tap("imgGames");
            phone.Tap("btnPlayGame");
            // Blocks until btn1 shows, meaning the first clip's answers are on screen. The 30 is
            // passed as the wait limit.
            phone.WaitUntil(() => Screen.Contains("[button btn1]"), 30);
        }

        /// <summary>
        /// Taps an answer button showing, or not showing, the movie of the clip now playing.
        /// </summary>
        private MovieQuizInfo Answer(bool right)
        {
            MovieQuizInfo movie = quiz.Single(m => m.Url == Audio.Clip);
            // Scans btn1 to btn6 in order and taps the first whose text matches the title when
            // right is true, or differs from it when false. If no button qualifies, First throws.
            phone.Tap(Enumerable.Range(1, 6).Select(i => "btn" + i).First(name => (Find<Button>(name).Text == movie.Title) == right));
            return movie;
        }

        [Fact]
        public void ARightAnswerShowsTheMovieAndNextGoesToLevel2()
        {
            StartGame();
            Assert.Equal("Level 1", Level);
            string firstClip = Audio.Clip;

            MovieQuizInfo movie = Answer(true);
            Assert.Equal("CORRECT", Level);
            Assert.Equal(movie.Title + " By " + movie.Director + " (" + movie.Year + ")", Find<Label>("lblMovieInfo").Text);
            Assert.DoesNotContain("[button btn1]", Screen);

            phone.Tap("btnNext");
            Assert.Equal("Level 2", Level);
            Assert.Contains("[button btn6]", Screen);
            Assert.DoesNotContain("btnNext", Screen);
            Assert.NotEqual(firstClip, Audio.Clip);
        }

        [Fact]
        public void AWrongAnswerEndsTheGameAndPlayAgainStartsANewOne()
        {
            StartGame();

            Answer(false);
            Assert.Equal("GAME OVER !!!", Level);
            Assert.EndsWith("gameover.mp3", Audio.Clip);
            Assert.Equal("Play Again", Find<Button>("btn1").Text);
            Assert.DoesNotContain("[button btn2]", Screen);

            phone.Tap("Play Again");
            Assert.Equal("Level 1", Level);
            phone.WaitUntil(() => Screen.Contains("[button btn6]"));
            // After a restart the first clip must come from the supereasy tier, just as on a fresh
            // start.
            Assert.Equal("supereasy", quiz.Single(m => m.Url == Audio.Clip).Difficulity);
        }

        [Fact]
        public void TwentyFiveRightAnswersWinTheCodeThatStaysInView()
        {
            StartGame();

            for (int level = 1; level <= 25; level++)
            {
                // At levels 6, 11, 16 and 21 the label shows a level-up message instead of "Level
                // n", one for the start of each new tier.
                string expected = level == 6 ? "LEVEL UP : EASY" : level == 11 ? "LEVEL UP : MEDIUM" : level == 16 ? "LEVEL UP : Hard" : level == 21 ? "LEVEL UP : Super Hard" : "Level " + level;
                Assert.Equal(expected, Level);
                // (level - 1) / 5 picks the tier, so levels 1 to 5 map to index 0 and level 11
                // gives 10 / 5 = 2, "medium".
                Assert.Equal(new[] { "supereasy", "easy", "medium", "hard", "superhard" }[(level - 1) / 5], Answer(true).Difficulity);
                phone.Tap("btnNext");
            }

            phone.WaitUntil(() => Level.StartsWith("CONGTAS YOU WON !!! Send This Code to Admin"));
            // The expected code comes from a data file next to the test binaries, with surrounding
            // whitespace trimmed.
            string code = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "moviequizprizecode.txt")).Trim();
            Assert.EndsWith(" " + code, Level);
            // Searches the app assembly's bytes for the code as UTF-16 text. The test fails if the
            // code is found there.
            Assert.True(File.ReadAllBytes(typeof(App).Assembly.Location).AsSpan().IndexOf(Encoding.Unicode.GetBytes(code)) < 0, "the app holds the prize code");
            Assert.Contains("[label lblLevel] CONGTAS YOU WON", Screen);
            Assert.Contains("[image imgMainGif] File: thankyou.gif", Screen);
            Assert.DoesNotContain("[button btn", Screen);
            Assert.DoesNotContain("btnImdb", Screen);
        }

        [Fact]
        public void TheImdbButtonOpensTheMoviesImdbPage()
        {
            StartGame();
            MovieQuizInfo movie = Answer(true);

            phone.Tap("btnImdb");

            // The IMDb tap is checked through the launcher's printed output, not through a real
            // page load.
            Assert.Contains("launcher: opening " + movie.ImdbUrl, Printed);
        }
    }
}
