/*
 * Tests the radio app end to end: each test starts it through the base class, taps named controls,
 * then checks the printed screen, the image source of buttons and the Audio state. Listen brings
 * the app to a playing station, so the pause, switch and mute tests all start from there. Expected
 * show names and times come from OnAir. Because OnAir is called inside each wait or assert, a test
 * that crosses a show boundary compares against the show on air at that moment.
 */
using Radio_iOS.Views;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xamarin.Forms;
using Xunit;
using static Phone.Phone;

namespace Radio.Tests
{
    public class StationTests : PhoneTest
    {
        /// <summary>
        /// The asserts compare this string form of the image source with values such as "File:
        /// pauselogo.png".
        /// </summary>
        private string Image(string name) => Find<ImageButton>(name).Source.ToString();

        /// <summary>
        /// Starts the app, waits for the connection, opens the station list and plays a station
        /// until the audio reports that it started.
        /// </summary>
        private void Listen(int station)
        {
            StartPhone();
            phone.WaitUntil(() => !phone.CurrentTab.CurrentPage.IsBusy);
            phone.Tap("imgAlbaWelcome");
            phone.Tap("imgPlayPause" + station);
            phone.WaitUntil(() => Screen.Contains("Now Playing : " + OnAir(station).Show));
        }

        [Fact]
        public void PlayingAStationStreamsItsShowOnAirFromTheMinuteNow()
        {
            StartPhone();
            phone.WaitUntil(() => !phone.CurrentTab.CurrentPage.IsBusy);
            // Station buttons stay off the screen until the welcome image is tapped.
            Assert.DoesNotContain("imgPlayPause3", Screen);
            phone.Tap("imgAlbaWelcome");
            Assert.DoesNotContain("imgAlbaWelcome", Screen);

            phone.Tap("imgPlayPause3");
            phone.WaitUntil(() => Screen.Contains("Preparing : " + OnAir(3).Show));
            // While a show is preparing, no station button of any number appears on the screen.
            Assert.DoesNotContain("imgPlayPause", Screen);
            phone.WaitUntil(() => Screen.Contains("Now Playing : " + OnAir(3).Show));

            // Once playing, the ten station buttons return, each on its own screen line starting
            // with this prefix.
            Assert.Equal(10, Screen.Split('\n').Count(line => line.StartsWith("[imagebutton imgPlayPause")));
            Assert.Equal("File: mutelogo4.png", Image("btnMainPause"));
            Assert.Contains("[image imgStatus] File: equalizer.gif", Screen);
            Assert.Equal("File: pauselogo.png", Image("imgPlayPause3"));
            Assert.Equal("Classical Hall", Audio.Shows[0].StationName);
            Assert.Equal(6, Audio.Shows.Count);
            // Playfrom must be the minutes since the show began, allowing one minute for the clock
            // to tick between checks. At minute 630, with the show starting at 600, Playfrom must
            // be 30 or 29.
            Assert.InRange(MinuteOfDay - OnAir(3).Start - Audio.Shows[0].Playfrom, 0, 1);
        }

        [Fact]
        public void TheStationsButtonPausesAndResumesIt()
        {
            Listen(3);
            var shows = Audio.Shows;

            phone.Tap("imgPlayPause3");
            Assert.Equal("File: playlogo.png", Image("imgPlayPause3"));
            Assert.True(Audio.IsPaused);

            phone.Tap("imgPlayPause3");
            Assert.Equal("File: pauselogo.png", Image("imgPlayPause3"));
            Assert.False(Audio.IsPaused);
            // Assert.Same checks reference identity: resuming must keep the exact show list object
            // rather than building a new one.
            Assert.Same(shows, Audio.Shows);
        }

        [Fact]
        public void AnotherStationsButtonSwitchesToIt()
        {
            Listen(3);

            phone.Tap("imgPlayPause5");
            phone.WaitUntil(() => Screen.Contains("Now Playing : " + OnAir(5).Show));

            Assert.Equal("Persian Classics", Audio.Shows[0].StationName);
            // Switching stations turns the previous station's button back to play.
            Assert.Equal("File: playlogo.png", Image("imgPlayPause3"));
            Assert.Equal("File: pauselogo.png", Image("imgPlayPause5"));
        }

        [Fact]
        public void TheMainButtonMutesAndUnmutes()
        {
            Listen(3);

            phone.Tap("btnMainPause");
            Assert.Equal("File: unmute.png", Image("btnMainPause"));
            Assert.True(Audio.IsPaused);

            phone.Tap("btnMainPause");
            Assert.Equal("File: mutelogo4.png", Image("btnMainPause"));
            Assert.False(Audio.IsPaused);
        }

        [Fact]
        public void TheScheduleListsEveryStationsShowsWithTheirTimes()
        {
            StartPhone();
            phone.Tab(1);
            // The schedule is only requested after show info for all ten stations has arrived.
            phone.WaitUntil(() => ProgramsPage.RadioShowsInfo.Count == 10);

            phone.Tap("Load Schedule");

            Assert.Equal(DateTime.Now.DayOfWeek.ToString(), Find<Label>("lblday").Text);
            string schedule = Find<Label>("lblstation0program0").FormattedText.ToString();
            foreach (int station in Enumerable.Range(0, 10))
            {
                Assert.Contains(ProgramsPage.RadioShowsInfo[station][0].StationName + "\n", schedule);
                var (show, start, minutes) = OnAir(station);
                // A show starting at minute 1380 and lasting 60 ends at 1440, which the modulo
                // turns into 0, giving "23:00 - 00:00".
                string times = TimeSpan.FromMinutes(start).ToString(@"hh\:mm") + " - " + TimeSpan.FromMinutes((start + minutes) % 1440).ToString(@"hh\:mm");
                Assert.Contains("\n" + times + " " + show + "\n", schedule);
            }
        }

        [Fact]
        public void AnUnreachableServerGivesTheAlertAndStationTapsAreIgnored()
        {
            // Port 0 makes the system pick a free port. Once the listener stops, nothing listens
            // there, so the proxy pointed at it cannot connect.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            StartPhone("http://127.0.0.1:" + port);

            phone.WaitUntil(() => Alerts.Count(alert => alert.StartsWith("Can not connect to server")) == 2);
            phone.Tap("imgAlbaWelcome");
            phone.Tap("imgPlayPause3");

            Assert.Equal("File: playlogo.png", Image("imgPlayPause3"));
            // The printed text carries the audio output, so no "audio:" line shows the taps
            // started no playback.
            Assert.DoesNotContain("audio:", Printed);
        }
    }
}
