/*
 * Shows an about page with a logo, a carousel of five sponsor image URLs and three buttons that
 * open the station's social profiles. Each button handler asks Launcher whether an app URL scheme
 * can be opened. If it can, the handler opens the app link; if not, it opens the web profile
 * instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Radio_iOS.Views
{
    [DesignTimeVisible(false)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML bindings resolve against page properties
            // such as IsBusy.
            BindingContext = this;
            IsBusy = false;
            imgLogo.Aspect = Aspect.AspectFill;
            List<string> sponsorImages = new List<string>();
            // Builds URLs for indices 0 through 4, so the carousel receives five strings ending in
            // 0.jpg to 4.jpg.
            for (var i = 0; i < 5; i++)
            {
                string uri = "http://radio-station.example/images/sponsor/" + i + ".jpg";
                sponsorImages.Add(uri);
            }
            this.MainCarouselView.ItemsSource = sponsorImages;
        }

        async void btnInstagram_Clicked(object sender, EventArgs e)
        {
            // Only the bare scheme is tested here; the full profile URL is opened only after this
            // check passes.
            if (await Xamarin.Essentials.Launcher.CanOpenAsync("instagram://"))
            {
                await Xamarin.Essentials.Launcher.OpenAsync("instagram://user?username=radiostation_example");
                // Launch App
            }
            else
            {
                // Load simple browser
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://www.instagram.com/radiostation_example/"));
            }
        }

        async void btnFacebook_Clicked(object sender, EventArgs e)
        {
            if (await Xamarin.Essentials.Launcher.CanOpenAsync("fb://"))
            {
                await Xamarin.Essentials.Launcher.OpenAsync("fb://profile/100000000000000");
                // Launch App
            }
            else
            {
                // Load simple browser
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://www.facebook.com/Radio-Station-100000000000000/"));
            }
        }

        async void btnSoundCloud_Clicked(object sender, EventArgs e)
        {
            // done records whether either SoundCloud scheme was opened, so that the browser
            // fallback runs at most once.
            bool done = false;
            if (await Xamarin.Essentials.Launcher.CanOpenAsync("soundcloud://"))
            {
                await Xamarin.Essentials.Launcher.OpenAsync("soundcloud://page/radio-station");
                // Launch App
                done = true;
            }
            // This check runs even when the first scheme was already opened; done only decides
            // whether the browser fallback below runs.
            if (await Xamarin.Essentials.Launcher.CanOpenAsync("sc://"))
            {
                await Xamarin.Essentials.Launcher.OpenAsync("sc://page/radio-station");
                // Launch App
                done = true;
            }
            // Reached with done false only when neither scheme could be opened.
            if (!done)
            {
                // Load simple browser
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://www.soundcloud.com/radio-station/"));
            }
        }
    }
}
