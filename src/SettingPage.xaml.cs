/*
 * A settings page that edits the stored refresh speed and manual heading offset and hosts a
 * compass calibration view. On construction it loads the shared Settings from isolated storage,
 * binds the content panel to it and creates the sensor. It then runs a short warm-up: the sensor
 * starts after 200 ms and stops 500 ms later unless calibration is showing. The app bar button
 * rebuilds the sensor and opens the calibration panel, whose readings colour the accuracy text.
 * Closing the panel disposes the sensor, and settings are written back when the page is left.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Devices.Sensors;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using EzCompass.Languages;
using System.ComponentModel;

namespace EzCompass
{
    public partial class SettingPage : PhoneApplicationPage
    {
        #region 属性、字段、构造函数

        /// <summary>
        /// The Tick handler does nothing and this timer is never started. warmUpTimer runs the
        /// start-up warm-up of the sensor.
        /// </summary>
        private DispatcherTimer timer;//计时器
        /// <summary>
        /// Its Interval doubles as a step marker: 200 ms means the sensor has not been started yet,
        /// and 500 ms means it has.
        /// </summary>
        private DispatcherTimer warmUpTimer;
        private Compass compass;//指南针类
        /// <summary>
        /// Holds the absolute value of the latest HeadingAccuracy. It is written on the sensor
        /// thread and read in the posted UI callback.
        /// </summary>
        double headingAccuracy;

        //页面加载状态
        bool _load = false;

        bool _isCalibrationPanelShow;

        /// <summary>
        /// 标定界面是否显示
        /// </summary>
        private bool IsCalibrationPanelShow
        {
            get
            {
                return _isCalibrationPanelShow;
            }
            set
            {
                if (value != _isCalibrationPanelShow)
                {
                    _isCalibrationPanelShow = value;

                    //如果是显示
                    if (value == true)
                    {
                        // Opacity goes back to 1 because Storyboard_Completed leaves the panel at
                        // 0 after it hides.
                        calibrationStackPanel.Opacity = 1;
                        //显示标定界面
                        VisualStateManager.GoToState(this, "Show", true);
                        //开启指南针
                        StartCompass();

                        ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IsEnabled = false;
                    }
                    else
                    {
                        //隐藏标定界面
                        VisualStateManager.GoToState(this, "Hide", true);
                        // The calibrate button is enabled only when the last reading reports a
                        // non-zero HeadingAccuracy; it is read before the sensor is disposed.
                        if (compass.CurrentValue.HeadingAccuracy == 0)
                        {
                            ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IsEnabled = false;
                        }
                        else
                        {
                            ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IsEnabled = true;
                        }
                        //关闭指南针，回收数据
                        StopCompassAndDispose();
                    }
                }
            }
        }

        /// <summary>
        /// LoadSettings replaces this with the stored instance, and ContentPanel is bound to that
        /// instance.
        /// </summary>
        Settings settings = new Settings();
        IsolatedStorageSettings isoSettings = IsolatedStorageSettings.ApplicationSettings;

        public SettingPage()
        {
            // _load stays false until construction finishes, and OnBackKeyPress blocks Back while
            // it is false.
            _load = false;
            InitializeComponent();
            ((ApplicationBarIconButton)(ApplicationBar.Buttons[0])).Text = StringLibrary.appbartxt_Calibrate;

            // LoadSettings must run first so the text boxes bind to the stored object. Both timers
            // and the compass must exist before warmUpTimer starts.
            LoadSettings();
            InitiateTimer();
            InitiateCompass();

            warmUpTimer.Start();
            _load = true;
        }
        #endregion

        #region 页面设置


        /// <summary>
        /// Writes the whole settings entry back whenever a change is reported.
        /// </summary>
        void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SaveSettings();
        }



        private void timer_Tick(object sender, EventArgs e)
        {
        }
        private void txtBox_RefreshSpeed_TextInput(object sender, TextCompositionEventArgs e)
        {

        }

        #endregion

        #region 保存、读取设置

        /// <summary>
        /// 加载保存的设置
        /// </summary>
        private void LoadSettings()
        {
            //读取的默认设置为400ms
            if (!isoSettings.TryGetValue<Settings>("general", out settings))
            {
                settings = new Settings();
                isoSettings.Add("general", settings);
            }
            // Binding the content panel to the loaded object lets its controls show the stored
            // values.
            ContentPanel.DataContext = settings;
        }
        /// <summary>
        /// 保存设置
        /// </summary>
        private void SaveSettings()
        {
            // Remove comes before Add because Add throws for an existing key.
            isoSettings.Remove("general");
            isoSettings.Add("general", settings);
        }

        /// <summary>
        /// Empty text sets the speed to 0. Unparsable text such as "4a" makes double.Parse throw,
        /// so the message is shown and the previous value stays.
        /// </summary>
        private void txtBox_RefreshSpeed_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtBox_RefreshSpeed.Text))
                {
                    settings.RefreshSpeed = 0;
                }
                else
                {
                    settings.RefreshSpeed = double.Parse(txtBox_RefreshSpeed.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion




        #region 指南针控制
        /// <summary>
        /// Only creates and wires the timers; starting them is left to the caller.
        /// </summary>
        private void InitiateTimer()
        {
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(30);
            timer.Tick += new EventHandler(timer_Tick);

            warmUpTimer = new DispatcherTimer();
            warmUpTimer.Interval = TimeSpan.FromMilliseconds(200);
            warmUpTimer.Tick += new EventHandler(warmUpTimer_Tick);
        }

        /// <summary>
        /// Works in two ticks. The first, after 200 ms, starts the sensor and switches the interval
        /// to 500 ms. The second stops the sensor unless the calibration panel is open, then ends
        /// the timer. compass must be non-null on both ticks.
        /// </summary>
        void warmUpTimer_Tick(object sender, EventArgs e)
        {
            if (warmUpTimer.Interval != TimeSpan.FromMilliseconds(500))
            {
                compass.Start();
                warmUpTimer.Interval = TimeSpan.FromMilliseconds(500);
            }
            else
            {
                if (IsCalibrationPanelShow == false)
                {
                    compass.Stop();
                }
                warmUpTimer.Stop();
            }
        }

        /// <summary>
        /// Each call builds a new sensor with 100 ms updates and attaches both handlers. It
        /// overwrites the field, so callers release any earlier instance first, as
        /// ApplicationBarIconButton_Click does.
        /// </summary>
        private void InitiateCompass()
        {
            compass = new Compass();
            compass.TimeBetweenUpdates = TimeSpan.FromMilliseconds(100);
            compass.CurrentValueChanged += new EventHandler<SensorReadingEventArgs<CompassReading>>(compass_CurrentValueChanged);
            compass.Calibrate += new EventHandler<CalibrationEventArgs>(compass_Calibrate);
        }

        /// <summary>
        /// Starts only the sensor and reports a failure in a message box.
        /// </summary>
        private void StartCompassAndTimer()
        {
            try
            {
                compass.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        #endregion



        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // Release the previous instance, if any, and build a fresh one; hiding the panel disposes it.
            StopCompassAndDispose();
            InitiateCompass();
            //开启标定界面
            IsCalibrationPanelShow = true;
        }
        #region 指南针响应

        /// <summary>
        /// Accuracy of 10 or less counts as calibrated and shows green text. Above that, the value
        /// itself is shown in red with one decimal place, so 12.34 shows as "12.3".
        /// </summary>
        private void compass_CurrentValueChanged(object sender, SensorReadingEventArgs<CompassReading> e)
        {
            headingAccuracy = Math.Abs(e.SensorReading.HeadingAccuracy);
            Dispatcher.BeginInvoke(() =>
            {
                if (headingAccuracy <= 10d)
                {
                    calibrationTextBlock.Foreground = new SolidColorBrush(Colors.Green);
                    calibrationTextBlock.Text = StringLibrary.txt_Calibrated;
                }
                else
                {
                    calibrationTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                    calibrationTextBlock.Text = headingAccuracy.ToString("0.0");
                }
            });
        }

        /// <summary>
        /// A sensor calibration request opens the panel on the UI thread. The setter does nothing
        /// if the panel is already open, and any exception it throws is swallowed.
        /// </summary>
        void compass_Calibrate(object sender, CalibrationEventArgs e)
        {
            Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    IsCalibrationPanelShow = true;
                }
                catch
                {
                }
            });
        }
        #endregion

        #region 标定界面

        /// <summary>
        /// Closing the panel also disposes the sensor; the app bar button builds a new one for the
        /// next calibration.
        /// </summary>
        private void calibrationButton_Click(object sender, RoutedEventArgs e)
        {
            IsCalibrationPanelShow = false;
        }

        #endregion

        /// <summary>
        /// Back first closes an open calibration panel and stays on the page. Otherwise it is
        /// blocked until construction has finished; after that it releases the sensor and lets
        /// navigation proceed.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            if (IsCalibrationPanelShow == true)
            {
                IsCalibrationPanelShow = false;
                e.Cancel = true;
            }
            else
            {
                if (_load == false)
                {
                    e.Cancel = true;
                }
                else
                {
                    // Release the sensor before leaving, unless closing the calibration panel already
                    // did. compass is null afterwards, and StartCompass checks for that.
                    if (compass != null)
                    {
                        compass.Stop();
                        compass.Dispose();
                        compass = null;
                    }
                    e.Cancel = false;
                }
            }
            base.OnBackKeyPress(e);
        }

        /// <summary>
        /// Leaves the panel fully transparent once the hide animation ends; the show path restores
        /// opacity to 1.
        /// </summary>
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            calibrationStackPanel.Opacity = 0;
        }

        /// <summary>
        /// Resumes the sensor on return only when a sensor exists and the calibration panel is
        /// open.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (compass != null)
            {
                if (IsCalibrationPanelShow == true)
                {
                    StartCompass();
                }
            }
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Saving comes first, so it still happens if stopping the sensor throws, for example when
        /// Back has already set compass to null.
        /// </summary>
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                SaveSettings();
                compass.Stop();
            }
            catch
            {
            }
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Does nothing without a sensor; failures to start are swallowed.
        /// </summary>
        private void StartCompass()
        {
            if (compass != null)
            {
                try
                {
                    compass.Start();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// The field is cleared even if Stop or Dispose throws, so a second call does nothing.
        /// </summary>
        private void StopCompassAndDispose()
        {
            if (compass != null)
            {
                try
                {
                    compass.Stop();
                    compass.Dispose();
                }
                catch
                {
                }
                compass = null;
            }
        }
        #region 手动调节指南针

        /// <summary>
        /// Follows the same rules as the refresh speed: empty text means 0, and bad text shows the
        /// parse error. The main page adds this value to each heading, so 5 turns a raw 358 into 3.
        /// </summary>
        private void txtBox_ManualAcurracy_Changed(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtBox_ManualAcurracy.Text))
                {
                    settings.ManualAurracy = 0;
                }
                else
                {
                    settings.ManualAurracy = double.Parse(txtBox_ManualAcurracy.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

    }
}
