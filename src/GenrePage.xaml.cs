/*
 * Builds a scrolling page of 24 genre rows, each an image button beside a bold label, filled from
 * the genre list that the constructor reads. The list must be loaded before the layout is built,
 * because each row indexes into it. Tapping a row's image pushes a music page that receives that
 * button's StyleId.
 */
using RadioModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Radio_iOS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenrePage : ContentPage
    {
        private ImageButton img1, img2, img3, img4, img5, img6, img7, img8, img9, img10, img11, img12;
        private ImageButton img13, img14, img15, img16, img17, img18, img19, img20, img21, img22, img23, img24;
        private Label lbl1, lbl2, lbl3, lbl4, lbl5, lbl6, lbl7, lbl8, lbl9, lbl10, lbl11, lbl12;
        private Label lbl13, lbl14, lbl15, lbl16, lbl17, lbl18, lbl19, lbl20, lbl21, lbl22, lbl23, lbl24;

        private List<Genre> genres = null;
        public GenrePage()
        {
            // This must run before InitializeComponent, because row n reads genres[n-1], so the
            // list needs at least 24 entries or indexing throws.
            genres = GenreDb.ReadAll();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            BackgroundColor = Color.White;
            Title = "Genre Details";

            var rows = new StackLayout();
            img1 = AddGenreRow(rows, 1, out lbl1);
            img2 = AddGenreRow(rows, 2, out lbl2);
            img3 = AddGenreRow(rows, 3, out lbl3);
            img4 = AddGenreRow(rows, 4, out lbl4);
            img5 = AddGenreRow(rows, 5, out lbl5);
            img6 = AddGenreRow(rows, 6, out lbl6);
            img7 = AddGenreRow(rows, 7, out lbl7);
            img8 = AddGenreRow(rows, 8, out lbl8);
            img9 = AddGenreRow(rows, 9, out lbl9);
            img10 = AddGenreRow(rows, 10, out lbl10);
            img11 = AddGenreRow(rows, 11, out lbl11);
            img12 = AddGenreRow(rows, 12, out lbl12);
            img13 = AddGenreRow(rows, 13, out lbl13);
            img14 = AddGenreRow(rows, 14, out lbl14);
            img15 = AddGenreRow(rows, 15, out lbl15);
            img16 = AddGenreRow(rows, 16, out lbl16);
            img17 = AddGenreRow(rows, 17, out lbl17);
            img18 = AddGenreRow(rows, 18, out lbl18);
            img19 = AddGenreRow(rows, 19, out lbl19);
            img20 = AddGenreRow(rows, 20, out lbl20);
            img21 = AddGenreRow(rows, 21, out lbl21);
            img22 = AddGenreRow(rows, 22, out lbl22);
            img23 = AddGenreRow(rows, 23, out lbl23);
            img24 = AddGenreRow(rows, 24, out lbl24);

            Content = new ScrollView { Content = rows };
        }

        /// <summary>
        /// Rows are numbered from 1. For example, row 3 shows genres[2] and gets the StyleIds
        /// "img3" and "lbl3".
        /// </summary>
        private ImageButton AddGenreRow(StackLayout rows, int row, out Label label)
        {
            var image = new ImageButton
            {
                StyleId = "img" + row,
                Source = genres[row - 1].Image,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            image.Clicked += imgGenre_Clicked;

            string fontFamily = null;
            // On any other platform fontFamily stays null, so the label uses the default font.
            if (Device.RuntimePlatform == Device.Android)
                fontFamily = "gothic.ttf#gothic";
            else if (Device.RuntimePlatform == Device.iOS)
                fontFamily = "Optima-Regular";

            label = new Label
            {
                StyleId = "lbl" + row,
                Text = genres[row - 1].Name,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromRgb(24, 150, 175),
                Padding = new Thickness(30),
                FontFamily = fontFamily
            };

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10)
            };
            Grid.SetRow(layout, row);
            layout.Children.Add(image);
            layout.Children.Add(label);
            // Rows appear in the order they are added, which is the order of the calls in
            // InitializeComponent.
            rows.Children.Add(layout);
            return image;
        }

        async void imgGenre_Clicked(object sender, EventArgs e)
        {
            var selected = (ImageButton)sender;
            // The page receives the StyleId string, such as "img5", not the genre's name or index.
            MusicPage pg = new MusicPage(selected.StyleId);
            await Navigation.PushAsync(pg);

        }
    }
}
