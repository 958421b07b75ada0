/*
 * Starts the app on the phone and checks that its main page holds four navigation tabs with the
 * expected root page types and icon files, in this order, and that the Radio page shows first.
 */
using Radio_iOS.Views;
using System.Linq;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps its state in statics: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Radio.Tests
{
    public class AppTests : PhoneTest
    {
        [Fact]
        public void TheAppStartsOnItsFourTabs()
        {
            StartPhone();

            var tabs = phone.Tabs.Children.Cast<NavigationPage>().ToList();
            Assert.Equal(new[] { typeof(StreamPage), typeof(ProgramsPage), typeof(ArchivePage), typeof(AboutPage) }, tabs.Select(t => t.RootPage.GetType()));
            Assert.Equal(new[] { "iconradio.png", "iconprograms.png", "iconarchive.png", "iconcontact.png" }, tabs.Select(t => ((FileImageSource)t.IconImageSource).File));
            Assert.Contains("== Radio ==", Screen);
        }
    }
}
