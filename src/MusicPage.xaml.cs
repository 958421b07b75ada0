using RadioModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Radio_iOS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MusicPage : ContentPage
    {
        /// <summary>
        /// Shows one genre, named by the StyleId of its GenrePage row: "img12" is the 12th genre
        /// of GenreDb.
        /// </summary>
        public MusicPage(string genreId)
        {
            InitializeComponent();
            Genre genre = GenreDb.ReadAll()[int.Parse(genreId.Substring(3)) - 1];
            Title = genre.Name;
            imgGenre.Source = genre.Image;
        }
    }
}
