/*
 * Builds the tabbed main page from its markup, then gives each of four tabs an icon by position.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Radio_iOS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class MainPage: Classes.Customtabpage
    {
        public MainPage()
        {
            InitializeComponent();

            // Icons are matched by index after InitializeComponent builds the tabs, so reordering
            // the tabs changes which icon each shows.
            tabPageMain.Children[0].IconImageSource = "iconradio.png";
            tabPageMain.Children[1].IconImageSource = "iconprograms.png";
            tabPageMain.Children[2].IconImageSource = "iconarchive.png";
            tabPageMain.Children[3].IconImageSource = "iconcontact.png";
        }
    }
}
