using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace FTPFileProcessing
{
    /// <summary>
    /// What the XAML compiler writes for MainPage.xaml: the named elements that the page's code uses,
    /// and InitializeComponent, which loads the page.
    /// </summary>
    partial class MainPage
    {
        private TextBlock lblWarning;
        private TextBlock lblWarning2;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("ms-appx:///MainPage.xaml"));
        }
    }
}
