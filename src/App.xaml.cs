/*
 * The constructor loads the app's XAML and makes one new phone frame both the static RootFrame and
 * the visual root; Quit ends the running app.
 */
using System.Windows;
using Microsoft.Phone.Controls;

namespace EzCompass
{
    public partial class App : Application
    {
        /// <summary>
        /// 应用的根框架
        /// </summary>
        public static PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();
            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }

        /// <summary>
        /// 退出应用
        /// </summary>
        public static void Quit()
        {
            Application.Current.Terminate();
        }
    }
}
