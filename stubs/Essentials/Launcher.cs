// Stand-in for the Launcher of the phone's platform build of Xamarin.Essentials. The stand-in
// phone has no apps installed, so only web addresses (http and https) can be opened; opening one
// prints it.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task<bool> CanOpenAsync(string uri)
        {
            return Task.FromResult(IsWebAddress(new Uri(uri)));
        }

        public static Task OpenAsync(string uri)
        {
            return OpenAsync(new Uri(uri));
        }

        public static Task OpenAsync(Uri uri)
        {
            if (!IsWebAddress(uri))
            {
                throw new NotSupportedException("No app on this phone opens " + uri);
            }
            Console.WriteLine("launcher: opening " + uri.AbsoluteUri);
            return Task.CompletedTask;
        }

        private static bool IsWebAddress(Uri uri)
        {
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }
    }
}
