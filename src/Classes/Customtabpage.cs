using Xamarin.Forms;

namespace Radio_iOS.Classes
{
    /// <summary>
    /// The app's tab bar page; MainPage derives from it.
    /// </summary>
    public class Customtabpage : TabbedPage
    {
    }
}
