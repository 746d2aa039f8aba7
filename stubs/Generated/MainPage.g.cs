// Stand-in for the code that the phone SDK's XAML compiler generates from src/MainPage.xaml: a field for
// each x:Name, and InitializeComponent, which loads the XAML and finds the named elements.
namespace EzCompass
{
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Media.Animation.Storyboard Story_Rotate;
        internal System.Windows.Media.Animation.Storyboard HelpPanelShow;
        internal System.Windows.Media.Animation.Storyboard HelpPanelHide;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.VisualStateGroup VisualStateGroup;
        internal System.Windows.VisualState Start;
        internal System.Windows.VisualState Pause;
        internal System.Windows.VisualStateGroup VisualStateGroup1;
        internal System.Windows.VisualState Rotate;
        internal System.Windows.VisualState VisualState;
        internal System.Windows.VisualStateGroup VisualStateGroup2;
        internal System.Windows.VisualState HelpPanel_Show;
        internal System.Windows.VisualState HelpPanel_Hide;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.Grid headingGrid;
        internal System.Windows.Media.Animation.Storyboard clockStoryboard;
        internal System.Windows.Media.Animation.DoubleAnimation secondAnimation;
        internal System.Windows.Shapes.Line magneticLine;
        internal System.Windows.Shapes.Line trueLine;
        internal System.Windows.Media.RotateTransform secondHandTransform;
        internal System.Windows.Shapes.Ellipse ellipse;
        internal System.Windows.Controls.TextBlock txt_Direction;
        internal System.Windows.Controls.Grid HelpPanel;
        internal System.Windows.Controls.TextBlock txt_Help;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/EzCompass;component/MainPage.xaml", System.UriKind.Relative));
            this.Story_Rotate = ((System.Windows.Media.Animation.Storyboard)(this.FindName("Story_Rotate")));
            this.HelpPanelShow = ((System.Windows.Media.Animation.Storyboard)(this.FindName("HelpPanelShow")));
            this.HelpPanelHide = ((System.Windows.Media.Animation.Storyboard)(this.FindName("HelpPanelHide")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.VisualStateGroup = ((System.Windows.VisualStateGroup)(this.FindName("VisualStateGroup")));
            this.Start = ((System.Windows.VisualState)(this.FindName("Start")));
            this.Pause = ((System.Windows.VisualState)(this.FindName("Pause")));
            this.VisualStateGroup1 = ((System.Windows.VisualStateGroup)(this.FindName("VisualStateGroup1")));
            this.Rotate = ((System.Windows.VisualState)(this.FindName("Rotate")));
            this.VisualState = ((System.Windows.VisualState)(this.FindName("VisualState")));
            this.VisualStateGroup2 = ((System.Windows.VisualStateGroup)(this.FindName("VisualStateGroup2")));
            this.HelpPanel_Show = ((System.Windows.VisualState)(this.FindName("HelpPanel_Show")));
            this.HelpPanel_Hide = ((System.Windows.VisualState)(this.FindName("HelpPanel_Hide")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.headingGrid = ((System.Windows.Controls.Grid)(this.FindName("headingGrid")));
            this.clockStoryboard = ((System.Windows.Media.Animation.Storyboard)(this.FindName("clockStoryboard")));
            this.secondAnimation = ((System.Windows.Media.Animation.DoubleAnimation)(this.FindName("secondAnimation")));
            this.magneticLine = ((System.Windows.Shapes.Line)(this.FindName("magneticLine")));
            this.trueLine = ((System.Windows.Shapes.Line)(this.FindName("trueLine")));
            this.secondHandTransform = ((System.Windows.Media.RotateTransform)(this.FindName("secondHandTransform")));
            this.ellipse = ((System.Windows.Shapes.Ellipse)(this.FindName("ellipse")));
            this.txt_Direction = ((System.Windows.Controls.TextBlock)(this.FindName("txt_Direction")));
            this.HelpPanel = ((System.Windows.Controls.Grid)(this.FindName("HelpPanel")));
            this.txt_Help = ((System.Windows.Controls.TextBlock)(this.FindName("txt_Help")));
        }
    }
}
