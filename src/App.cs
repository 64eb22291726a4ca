using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;

namespace FTPFileProcessing
{
    /// <summary>
    /// Starts the program and shows MainPage in its window.
    /// </summary>
    sealed partial class App : Application
    {
        public static void Main(string[] args)
        {
            Application.Start(p => new App());
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            Window.Current.Content = new MainPage();
            Window.Current.Activate();
        }
    }
}
