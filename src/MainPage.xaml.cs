/*
 * Runs the main compass screen. Tapping the ellipse creates a Compass sensor on first use and
 * toggles it through IsStarted, which also switches the Start and Pause visual states. Each
 * reading is normalized and shifted by the stored manual offset. When it moves at least 3 degrees,
 * it is stored in TrueHeading and animated on the dial through the UI dispatcher. Settings are
 * read from isolated storage on construction and on each arrival, so refresh speed changes apply
 * on return. A timed help panel can show at start-up, and a calibration request reuses it to offer
 * the settings page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Devices.Sensors;
using System.Windows.Threading;
using Microsoft.Xna.Framework.Media;
using System.Windows.Input;
using Microsoft.Xna.Framework;

using System.ComponentModel;
using EzCompass.Languages;
using System.IO.IsolatedStorage;



namespace EzCompass
{
    public partial class MainPage : PhoneApplicationPage , INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until the first ellipse tap. IsStarted can only become true after that, so
        /// setting it to false from OnNavigatedFrom never touches a null compass.
        /// </summary>
        private Compass compass;//指南针类
        #region 计时器
        // Timeline for indicating current reading
        private DispatcherTimer timer;//计时器
        /// <summary>
        /// Created only when the stored settings ask for start-up help, so it can be null;
        /// LayoutRoot_Tap checks for that.
        /// </summary>
        private DispatcherTimer helpTimer;
        #endregion

        #region 属性、字段、构造函数
        #region 指北进度

        //现在的指北进度
        double _trueHeading;
        /// <summary>
        /// Last accepted heading in degrees, with the manual offset already added. It stays above 0
        /// and at most 360 once a reading has arrived, and it starts at 0 before any reading.
        /// </summary>
        public double TrueHeading
        {
            get
            {
                return _trueHeading;
            }
            set
            {
                if (value != _trueHeading)
                {
                    _trueHeading = value;
                    NotifyPropertyChanged("TrueHeading");

                }
            }
        }

        //原先的指北进度
        private double oldTrueHeading;
        #endregion

        /// <summary>
        /// 是否开始计时设置
        /// </summary>
        public bool IsStarted
        {
            get
            {
                return _isStarted;
            }
            // compass must be non-null before setting this. Start may throw
            // InvalidOperationException, which ellipse_Tap catches; the flag then keeps its value.
            set
            {
                // Acting only on a real change keeps Start and Stop calls paired and avoids
                // replaying the same visual state transition.
                if (_isStarted != value)
                {
                    if (value == true)//如果是开始状态
                    {
                        compass.Start();

                        //进入指南针定向状态
                        VisualStateManager.GoToState(this, "Start", true);

                    }
                    else
                    {
                        compass.Stop();

                        //进入暂停指南针定向状态
                        VisualStateManager.GoToState(this, "Pause", true);
                    }

                    _isStarted = value;
                }
            }
        }

        /// <summary>
        /// 指南针是否需要标定（需要手动标定）
        /// </summary>
        bool IsCalibrationNeeded = false;

        bool _isStarted;

        /// <summary>
        /// 帮助界面是否显示
        /// </summary>
        public bool IsHelpPanelShow
        {
            get
            {
                return _isHelpPanelShow;
            }
            set
            {
                if (_isHelpPanelShow != value)
                {
                    _isHelpPanelShow = value;

                    // Opacity is put back to 1 before the show transition because the hide
                    // storyboard's Completed handler leaves the panel at 0.
                    if (value == true)//如果是显示状态
                    {
                        //显示帮助界面
                        HelpPanel.Opacity = 1;
                        VisualStateManager.GoToState(this, "HelpPanel_Show", true);
                    }
                    else
                    {
                        //隐藏帮助界面
                        VisualStateManager.GoToState(this, "HelpPanel_Hide", true);
                    }
                }
            }
        }

        bool _isHelpPanelShow;

        /// <summary>
        /// LoadSettings in the constructor overwrites this with the object held in
        /// ApplicationSettings under "general".
        /// </summary>
        Settings settings = new Settings();
        IsolatedStorageSettings isoSettings = IsolatedStorageSettings.ApplicationSettings;


        /// <summary>
        /// Settings are loaded before the sensor check so the help decision below can read
        /// IsHelpWillShow. On devices without a compass, a message is shown and the app quits
        /// before any timer is created.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            DataContext = this;
            LoadSettings();
            if (Compass.IsSupported == false)
            {
                MessageBox.Show(StringLibrary.txt_CompassNotSupported);
                App.Quit();
            }
            else
            {
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(510);
                timer.Tick += new EventHandler(timer_Tick);
                // The help timer waits one second first. helpTimer_Tick then shows the panel and
                // lengthens the interval before hiding it.
                if (settings.IsHelpWillShow == true)
                {
                    helpTimer = new DispatcherTimer();
                    helpTimer.Interval = TimeSpan.FromSeconds(1);
                    helpTimer.Tick += new EventHandler(helpTimer_Tick);
                    helpTimer.Start();
                }
            }
        }

        /// <summary>
        /// A two-tick sequence. The first tick shows the help and sets a 4 s interval; the second
        /// hides it and stops the timer, so the panel stays up about four seconds. If the panel is
        /// already showing when the first tick fires, that tick hides it and stops the timer
        /// instead.
        /// </summary>
        private void helpTimer_Tick(object sender, EventArgs e)
        {
            if (IsHelpPanelShow == false)
            {
                IsHelpPanelShow = true;
                helpTimer.Interval = TimeSpan.FromSeconds(4);
            }
            else
            {
                IsHelpPanelShow = false;
                helpTimer.Stop();
            }
        }


        #endregion

        #region 保存、恢复设置
        /// <summary>
        /// 加载保存的设置
        /// </summary>
        private void LoadSettings()
        {
            //读取的默认设置为400ms
            if (!isoSettings.TryGetValue<Settings>("general", out settings))
            {
                // A missing entry gets a new Settings with default values, registered under the
                // same key so later loads find it.
                settings = new Settings();
                isoSettings.Add("general", settings);
            }
        }
        /// <summary>
        /// 保存设置
        /// </summary>
        private void SaveSettings()
        {
            // Remove comes before Add because Add throws when the key already exists; the entry
            // then points at the current settings object.
            isoSettings.Remove("general");
            isoSettings.Add("general", settings);
        }

        #endregion

        //页面导航
        #region 页面导航开关

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Stops sensor updates while the page is hidden. Nothing restarts the sensor on
            // return, so the user taps the ellipse again.
            IsStarted = false;
            base.OnNavigatedFrom(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                // Reloading on each arrival picks up a refresh speed changed on the settings page.
                // The interval is applied here only if the sensor already exists; otherwise
                // ellipse_Tap applies it on creation. Any exception is swallowed so navigation
                // still completes.
                LoadSettings();
                if (compass != null)
                {
                    compass.TimeBetweenUpdates = TimeSpan.FromMilliseconds(settings.RefreshSpeed);
                }
            }
            catch
            {
            }

            base.OnNavigatedTo(e);
        }
        #endregion

        #region AppBar响应

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {

        }
        #endregion


        #region 重力计

        private void accelerometer_CurrentValueChanged(object sender, SensorReadingEventArgs<AccelerometerReading> e)
        {
            Vector3 va = e.SensorReading.Acceleration;
            if (Math.Abs(va.Z) < Math.Cos(Math.PI / 4))
            {
                double xAngle = va.Y;
                double yAngle = Math.Sin(Math.PI * 7 / 4);
            }
        }
        #endregion

        #region 指南针相关控件



        /// <summary>
        /// Runs off the UI thread, so every change to page elements is posted through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private void compass_CurrentValueChanged(object sender, SensorReadingEventArgs<CompassReading> e)
        {
            try
            {

                // Negative true headings are moved into range, so -10 becomes 350; a reading of
                // exactly 0 becomes 360.
                double heading = e.SensorReading.TrueHeading > 0 ? e.SensorReading.TrueHeading : 360 + e.SensorReading.TrueHeading;
                // The manual offset can push the value outside 0–360, so it is wrapped back the
                // same way, e.g. 365 becomes 5.
                heading += settings.ManualAurracy;
                heading %= 360;
                // After the modulo, zero or negative results move up by 360. For example, a raw 10
                // with an offset of -30 gives -20, which becomes 340.
                heading = heading > 0 ? heading : 360 + heading;
                //角度差过小，忽略不计
                if (Math.Abs(heading - TrueHeading) < 3d)
                {
                    return;
                }
                // The previous heading is captured before TrueHeading changes because it is the
                // animation's starting angle.
                oldTrueHeading = TrueHeading;
                TrueHeading = heading;

                //角度超出范围则忽略
                if (TrueHeading < 0 || TrueHeading > 360)
                {
                    return;
                }

                Dispatcher.BeginInvoke(() =>
                {
                    // The dial rotates by the negative heading. When the jump exceeds 180, the
                    // target is shifted by 360 so the needle takes the short way round. For
                    // example, old 350 and new 10 give a range of -340, so the animation goes from
                    // -350 to -370, a 20-degree turn.
                    double range = TrueHeading - oldTrueHeading;
                    if (range > 0)//正向旋转
                    {
                        secondAnimation.From = -1 * oldTrueHeading;
                        if (Math.Abs(range) > 180)
                        {
                            secondAnimation.To = -1 * (TrueHeading - 360);
                        }
                        else
                        {
                            secondAnimation.To = -1 * TrueHeading;
                        }
                    }
                    else
                    {
                        secondAnimation.From = -1 * oldTrueHeading;
                        if (Math.Abs(range) > 180)
                        {
                            secondAnimation.To = -1 * (TrueHeading + 360);
                        }
                        else
                        {
                            secondAnimation.To = -1 * TrueHeading;
                        }
                    }


                    // The duration matches the sensor update interval, so each turn ends about
                    // when the next reading is due.
                    secondAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(settings.RefreshSpeed));

                    clockStoryboard.Begin();

                    //方位显示文本框数据变化
                    txt_Direction.Text = Convert(TrueHeading);
                });
            }
            catch (Exception ex)
            {
                // The message box is posted to the UI thread because this handler runs off it.
                Dispatcher.BeginInvoke(() => MessageBox.Show(ex.Message));
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Marks calibration as pending and shows the need-calibration text in the help panel.
        /// HelpPanel_Tap then takes the user to the settings page.
        /// </summary>
        void compass_Calibrate(object sender, CalibrationEventArgs e)
        {
            Dispatcher.BeginInvoke(() =>
            {
                IsCalibrationNeeded = true;
                IsHelpPanelShow = true;
                txt_Help.Text = StringLibrary.txt_NeedCalibration;
            });
        }


        #region 开始标志球响应
        private void ellipse_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
 


            // Tapping toggles the compass. With a started compass it stops; otherwise the
            // compass is created on first use and started.
            if (compass != null && IsStarted)
            {
                try
                {
                    IsStarted = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                if(compass==null)
                {
                    // The sensor and its two handlers are set up only once; later taps reuse the
                    // same instance and just start or stop it.
                    compass = new Compass();
                    // Uses the refresh speed loaded at this moment; later changes arrive through
                    // OnNavigatedTo.
                    compass.TimeBetweenUpdates = TimeSpan.FromMilliseconds( settings.RefreshSpeed);
                    compass.CurrentValueChanged += new EventHandler<SensorReadingEventArgs<CompassReading>>(compass_CurrentValueChanged);
                    compass.Calibrate += new EventHandler<CalibrationEventArgs>(compass_Calibrate);
                }
                try
                {
                    IsStarted = true;
                }
                catch (InvalidOperationException)
                {
                    // Only InvalidOperationException is caught here; any other exception from
                    // Start leaves the tap handler.
                    MessageBox.Show(StringLibrary.str_Error + "\n" + StringLibrary.str_FailedToOpenCompass);
                }
            }
        }

        private void ellipse_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {

        }

        /// <summary>
        /// A tap anywhere closes the help panel. It also stops the help timer, so a pending first
        /// tick cannot open the panel afterwards.
        /// </summary>
        private void LayoutRoot_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            IsHelpPanelShow = false;
            if (helpTimer != null)
            {
                helpTimer.Stop();
            }
        }

        #endregion


        /// <summary>
        /// 角度数字转换为方位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string Convert(object value)
        {

            // Uses the same eight sectors and thresholds as HeadingConverter, but with names from
            // StringLibrary. For example, 100 passes the test for more than 68 and reads "100.0°
            // E" followed by the localized east text.
            double heading = (double)value;


            string headingString = "";

            if (heading > 338)
            {
                headingString = "N" + StringLibrary.direction_North;
            }
            else if (heading > 293)
            {
                headingString = "NW" + StringLibrary.direction_WestNorth;

            }
            else if (heading > 248)
            {
                headingString = "W" + StringLibrary.direction_West;

            }
            else if (heading > 203)
            {
                headingString = "SW" + StringLibrary.direction_WestSouth;
            }
            else if (heading > 158)
            {
                headingString = "S" + StringLibrary.direction_South;
            }
            else if (heading > 113)
            {
                headingString = "SE" + StringLibrary.direction_EastSouth;
            }
            else if (heading > 68)
            {
                headingString = "E" + StringLibrary.direction_East;

            }
            else if (heading > 23)
            {
                headingString = "NE" + StringLibrary.direction_EastNorth;
            }
            else
            {
                headingString = "N" + StringLibrary.direction_North;
            }

            return heading.ToString("0.0") + "° " + headingString;
        }

        /// <summary>
        /// Zero opacity keeps the panel invisible once the hide animation ends; the show path in
        /// IsHelpPanelShow restores it to 1.
        /// </summary>
        private void Storyboard_HelpPanel_Hide_Completed(object sender, EventArgs e)
        {
            HelpPanel.Opacity = 0;
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String p)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }

        #endregion

        /// <summary>
        /// Only a panel opened by compass_Calibrate leads to the settings page. The flag is cleared
        /// first, so one calibration request navigates once. A tap on the start-up help panel does
        /// nothing here.
        /// </summary>
        private void HelpPanel_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if(IsCalibrationNeeded==true)
            {
                IsCalibrationNeeded = false;
                this.NavigationService.Navigate(new Uri("/SettingPage.xaml", UriKind.Relative));
            }
        }
    }
}
