using Radio_iOS.Views;
using Xamarin.Forms;

namespace Radio_iOS
{
    /// <summary>
    /// The start of the app; the platform head creates it and shows its MainPage.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            MainPage = new MainPage();
        }
    }
}
