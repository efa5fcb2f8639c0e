using Xamarin.Forms;

namespace MimeFen
{
    /// <summary>
    /// The app's main page; it holds the logged-in merchant.
    /// </summary>
    public class MainPage : ContentPage
    {
        public static int UserID;

        public static string AdSoyad;
    }
}
