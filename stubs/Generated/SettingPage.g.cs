// Stand-in for the code that the phone SDK's XAML compiler generates from src/SettingPage.xaml: a field for
// each x:Name, and InitializeComponent, which loads the XAML and finds the named elements.
namespace EzCompass
{
    public partial class SettingPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.VisualStateGroup VisualStateGroup;
        internal System.Windows.VisualState Show;
        internal System.Windows.VisualState Hide;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.TextBox txtBox_RefreshSpeed;
        internal System.Windows.Controls.TextBox txtBox_ManualAcurracy;
        internal System.Windows.Controls.StackPanel calibrationStackPanel;
        internal System.Windows.Controls.TextBlock calibrationTextBlock;
        internal System.Windows.Controls.Button calibrationButton;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/EzCompass;component/SettingPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.VisualStateGroup = ((System.Windows.VisualStateGroup)(this.FindName("VisualStateGroup")));
            this.Show = ((System.Windows.VisualState)(this.FindName("Show")));
            this.Hide = ((System.Windows.VisualState)(this.FindName("Hide")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.txtBox_RefreshSpeed = ((System.Windows.Controls.TextBox)(this.FindName("txtBox_RefreshSpeed")));
            this.txtBox_ManualAcurracy = ((System.Windows.Controls.TextBox)(this.FindName("txtBox_ManualAcurracy")));
            this.calibrationStackPanel = ((System.Windows.Controls.StackPanel)(this.FindName("calibrationStackPanel")));
            this.calibrationTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("calibrationTextBlock")));
            this.calibrationButton = ((System.Windows.Controls.Button)(this.FindName("calibrationButton")));
        }
    }
}
