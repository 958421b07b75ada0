/*
 * Drives the app's pages with taps and tab changes, then checks the screen text, the console
 * output or the API server's data files for the genre pages, the day's program, the About links
 * and carousel, and the Archives tab.
 */
using Radio_iOS.Classes;
using Radio_iOS.Enums;
using Radio_iOS.Views;
using RadioApi;
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Radio.Tests
{
    public class PagesTests : PhoneTest
    {
        [Fact]
        public void TheGenreRowsShowTheirGenresAndOpenTheGenresPage()
        {
            StartPhone();
            phone.Tap("imgAlbaWelcome");
            phone.Tap("imgGenre");

            // Counts screen lines for labels whose StyleId starts with lbl, so 24 means one
            // labelled row per genre.
            Assert.Equal(24, Screen.Split('\n').Count(line => line.StartsWith("[label lbl")));
            Assert.Contains("[imagebutton img1] Uri: http://radio-station.example/Images/genres/pop.jpg\n[label lbl1] Pop\n", Screen);
            Assert.Contains("[label lbl24] Soundtrack\n", Screen);

            // MusicPage takes the text after "img" as a 1-based position: "img12" gives 12, minus
            // 1 is index 11 of GenreDb, which is Metal.
            phone.Tap("img12");
            Assert.Contains("== Metal ==\n[image imgGenre] Uri: http://radio-station.example/Images/genres/metal.jpg", Screen);
        }

        [Fact]
        public void TheDayLabelOpensTodaysProgramOnceTheProgramsCame()
        {
            StartPhone();
            phone.Tab(1);
            // Before the schedule has loaded, tapping the day label leaves the ProgramsPage in
            // place.
            phone.Tap("lblday");
            Assert.IsType<ProgramsPage>(phone.CurrentTab.CurrentPage);

            phone.Tap("Load Schedule");
            // The programs arrive from the server some time later, so each 50 ms poll taps the
            // label again until a tap pushes ProgramDetailsPage, for up to 15 seconds.
            phone.WaitUntil(() =>
            {
                phone.Tap("lblday");
                return phone.CurrentTab.CurrentPage is ProgramDetailsPage;
            });

            // Days puts Saturday first, so its numbers differ from DayOfWeek's; the day is matched
            // by name. On a Monday, Days.Monday is 2, so the third entry of programs.json is
            // expected.
            Days today = Enum.Parse<Days>(DateTime.Now.DayOfWeek.ToString());
            ProgramInfo program = RadioApiServer.Read<ProgramInfo[]>("programs.json")[(int)today];
            Assert.Equal(today + " with " + program.DjName, phone.CurrentTab.CurrentPage.Title);
            string details = Find<Label>("programLabel").FormattedText.ToString();
            // The program name and its time range each stand on a line of their own in the
            // formatted text.
            Assert.Contains("\n" + program.ProgramName + "\n", details);
            Assert.Contains("\n" + program.StartTime + " - " + program.EndTime + "\n", details);
        }

        [Fact]
        public void TheAboutLinksOpenTheirWebAddresses()
        {
            StartPhone();
            phone.Tab(3);

            phone.Tap("btnInstagram");
            phone.Tap("btnFacebook");
            phone.Tap("btnSoundCloud");

            // Printed holds the console output, and the Launcher prints every web address it
            // opens, so these three lines show the three taps opened their links in order.
            Assert.Equal(new[]
            {
                "launcher: opening https://www.instagram.com/radiostation_example/",
                "launcher: opening https://www.facebook.com/Radio-Station-100000000000000/",
                "launcher: opening https://www.soundcloud.com/radio-station/"
            }, Printed.Split('\n').Where(line => line.StartsWith("launcher:")));
        }

        [Fact]
        public void TheAboutPageShowsTheLogoAndTheSponsorCarousel()
        {
            StartPhone();
            phone.Tab(3);

            Assert.Contains("[image imgLogo] Uri: http://radio-station.example/Images/coversmall.jpg", Screen);
            // The carousel's five items show as unnamed images, 0 to 4, one line each and in this
            // order.
            Assert.Contains(string.Concat(Enumerable.Range(0, 5).Select(i => "[image] Uri: http://radio-station.example/images/sponsor/" + i + ".jpg\n")), Screen);
        }

        [Fact]
        public void TheArchivesTabShowsItsNoteAndTheArchive()
        {
            StartPhone();
            phone.Tab(2);

            Assert.Contains("== Archives ==\n[label] For better experience use soundcloud app", Screen);
            Assert.Contains("[webview] https://soundcloud.com/example-radio", Screen);
        }
    }
}
