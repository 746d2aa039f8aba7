// Stand-in for the code that the phone SDK's XAML compiler generates from src/App.xaml: InitializeComponent,
// which loads the XAML.
namespace EzCompass
{
    public partial class App : System.Windows.Application
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/EzCompass;component/App.xaml", System.UriKind.Relative));
        }
    }
}
