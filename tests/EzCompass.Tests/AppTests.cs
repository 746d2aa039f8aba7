using System;
using System.Globalization;
using System.IO;
using WindowsPhone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EzCompass.Tests
{
    /// <summary>
    /// Drives the app through the stand-in phone, as the start command does, and reads what the pages show.
    /// </summary>
    public class AppTests : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Each test instance gets its own temporary store. Reusing it across Start calls is what
        /// lets a restarted app read its saved settings, and Dispose deletes it along with its
        /// contents.
        /// </summary>
        readonly string store = Directory.CreateTempSubdirectory().FullName;
        Emulator phone;

        public AppTests()
        {
            // xUnit builds a new instance for each test, so every test begins on a just-started
            // phone that has a compass.
            Start(true);
        }

        public void Dispose()
        {
            Directory.Delete(store, true);
        }

        /// <summary>
        /// The old emulator is dropped without being ended; only the writer and store are shared
        /// with the new one.
        /// </summary>
        void Start(bool hasCompass)
        {
            phone = new Emulator(output, store, hasCompass);
            phone.Start(typeof(App));
        }

        string Run(params string[] commands)
        {
            // Start-up output written before the first Run is discarded here too.
            output.GetStringBuilder().Clear();
            foreach (string command in commands)
            {
                phone.Execute(command);
            }
            return output.ToString();
        }

        void OpenSettings()
        {
            // The route to the settings page is: start the compass, send a calibration request so
            // the help panel shows, then tap that panel.
            Assert.Contains("page /SettingPage.xaml", Run("tap ellipse", "calibrate", "tap HelpPanel"));
        }

        [Fact]
        public void FirstRunHelpShowsAfterOneSecondForFourSeconds()
        {
            // Hidden at 999 ms and shown at 1000 ms; still shown at 4999 ms, hidden at 5000 ms, so
            // it stays up for exactly 4000 ms.
            Assert.Contains("HelpPanel: Opacity 0", Run("wait 999", "show"));
            string shown = Run("wait 1", "show");
            Assert.Contains("HelpPanel: Opacity 1", shown);
            Assert.Contains("VisualStateGroup2: HelpPanel_Show", shown);
            Assert.Contains("txt_Help: \"点击圆球开始指南针", shown);
            Assert.Contains("HelpPanel: Opacity 1", Run("wait 3999", "show"));
            Assert.Contains("HelpPanel: Opacity 0", Run("wait 1", "show"));

            Start(true);
            // After a restart, a tap on txt_Direction before the first second passes keeps the
            // panel hidden through the whole window.
            Assert.Contains("HelpPanel: Opacity 0", Run("tap txt_Direction", "wait 5000", "show"));
        }

        [Fact]
        public void ReadingTurnsTheDialTheShortWay()
        {
            string shown = Run("tap ellipse", "compass 45 5", "show");
            Assert.Contains("txt_Direction: \"45.0° NE-东北\"", shown);
            // The dial's angle is the negated heading. The first reading animates from 0 to -45
            // over 400 ms, the refresh speed the settings page shows by default.
            Assert.Contains("secondAnimation: From -0 To -45 Duration 400 ms", shown);
            // Going from 350 to 10 turns the dial to -370, that is 20° onward instead of 340°
            // back; going from 10 back to 350 runs -10 to 10.
            Assert.Contains("From -350 To -370", Run("compass 350 5", "compass 10 5", "show"));
            Assert.Contains("From -10 To 10", Run("compass 350 5", "show"));
            // A 2° change from 350 leaves the text at 350.0, and a reading of -30 wraps to 330.
            Assert.Contains("\"350.0° N-北\"", Run("compass 352 5", "show"));
            Assert.Contains("\"330.0° NW-西北\"", Run("compass -30 5", "show"));
        }

        [Fact]
        public void TapOnTheBallStartsAndPauses()
        {
            // Taps alternate Start and Pause. While paused, a 180 reading leaves the text at 90;
            // after the next tap, 180 shows.
            Assert.Contains("VisualStateGroup: Pause", Run("tap ellipse", "tap ellipse", "show"));
            Assert.Contains("VisualStateGroup: Start", Run("tap ellipse", "compass 90 5", "show"));
            string paused = Run("tap ellipse", "compass 180 5", "show");
            Assert.Contains("VisualStateGroup: Pause", paused);
            Assert.Contains("\"90.0° E-东\"", paused);
            Assert.Contains("\"180.0° S-南\"", Run("tap ellipse", "compass 180 5", "show"));
        }

        [Fact]
        public void CalibrationRequestLeadsToTheSettingsPageOnce()
        {
            string shown = Run("tap ellipse", "calibrate", "show");
            Assert.Contains("HelpPanel: Opacity 1", shown);
            Assert.Contains("txt_Help: \"指南针需要校准", shown);
            Assert.Contains("page /SettingPage.xaml", Run("tap HelpPanel"));
            // After going back, a second tap on the panel prints nothing, so only the navigation
            // line from "back" remains.
            Assert.Equal("page /MainPage.xaml" + Environment.NewLine, Run("back", "tap HelpPanel"));
        }

        [Fact]
        public void SettingsPageChangesRefreshSpeedAndOffset()
        {
            OpenSettings();
            string shown = Run("show");
            Assert.Contains("txtBox_RefreshSpeed: \"400\"", shown);
            Assert.Contains("txtBox_ManualAcurracy: \"0\"", shown);
            // A refresh speed typed as empty text shows as "0".
            Assert.Contains("txtBox_RefreshSpeed: \"0\"", Run("type txtBox_RefreshSpeed", "show"));
            Assert.Contains("MessageBox: ", Run("type txtBox_RefreshSpeed 200", "type txtBox_ManualAcurracy 10", "type txtBox_RefreshSpeed abc"));
            // With an offset of 10 and a 200 ms speed, a reading of 100 shows 110. A reading of
            // 355 plus 10 wraps to 5, and the dial turns back from -110 to -5 (105°) rather than
            // 255° onward.
            shown = Run("back", "tap ellipse", "compass 100 5", "show");
            Assert.Contains("\"110.0° E-东\"", shown);
            Assert.Contains("Duration 200 ms", shown);
            shown = Run("compass 355 5", "show");
            Assert.Contains("\"5.0° N-北\"", shown);
            Assert.Contains("From -110 To -5", shown);
        }

        [Fact]
        public void CalibrationPanelShowsAccuracy()
        {
            OpenSettings();
            // Waiting 300 ms passes the 200 ms warm-up before the reading arrives. An accuracy of
            // 15 shows red with app bar button 0 disabled, and -10 shows "已校准" in green.
            string shown = Run("wait 300", "calibrate", "wait 500", "compass 0 15", "show");
            Assert.Contains("calibrationStackPanel: Opacity 1", shown);
            Assert.Contains("calibrationTextBlock: \"15.0\" Red", shown);
            Assert.Contains("appbar 0: \"校准\" disabled", shown);
            Assert.Contains("calibrationTextBlock: \"已校准\" Green", Run("compass 0 -10", "show"));
            shown = Run("click calibrationButton", "show");
            Assert.Contains("calibrationStackPanel: Opacity 0", shown);
            Assert.Contains("appbar 0: \"校准\" enabled", shown);
            Assert.Contains("calibrationStackPanel: Opacity 1", Run("appbar 0", "show"));
            // Back with the calibration panel open stays on the settings page, hides the panel and
            // leaves the app bar button disabled; only the second back returns to the main page.
            shown = Run("back", "show");
            Assert.Contains("page /SettingPage.xaml", shown);
            Assert.Contains("calibrationStackPanel: Opacity 0", shown);
            Assert.Contains("appbar 0: \"校准\" disabled", shown);
            Assert.Equal("page /MainPage.xaml" + Environment.NewLine, Run("back"));
        }

        [Fact]
        public void SettingsPageCompassWarmsUpFrom200To700Milliseconds()
        {
            OpenSettings();
            // Timed from opening the page: a reading at 199 ms is ignored and one at 200 ms shows.
            // A reading at 699 ms still updates the text, but one at 700 ms leaves it at 20.0.
            Assert.Contains("calibrationTextBlock: \"\"", Run("wait 199", "compass 0 15", "show"));
            Assert.Contains("calibrationTextBlock: \"15.0\"", Run("wait 1", "compass 0 15", "show"));
            Assert.Contains("calibrationTextBlock: \"20.0\"", Run("wait 499", "compass 0 20", "show"));
            Assert.Contains("calibrationTextBlock: \"20.0\"", Run("wait 1", "compass 0 25", "show"));
        }

        [Fact]
        public void PhoneWithoutCompassEndsTheApp()
        {
            // No Run call clears the writer here, so it is cleared by hand before the restart. The
            // expected output is exactly the message box line followed by the termination line.
            output.GetStringBuilder().Clear();
            Start(false);
            Assert.Equal("MessageBox: 此手机不支持指南针" + Environment.NewLine + "app terminated" + Environment.NewLine, output.ToString());
            Assert.True(phone.Ended);
        }

        [Fact]
        public void SettingsLastToTheNextStart()
        {
            OpenSettings();
            // Backing out of the settings page and then the main page closes the app, and a new
            // start over the same store animates at 200 ms.
            Assert.Contains("app closed", Run("type txtBox_RefreshSpeed 200", "back", "back"));
            Start(true);
            Assert.Contains("Duration 200 ms", Run("tap ellipse", "compass 100 5", "show"));
        }

        /// <summary>
        /// Each bound still belongs to the lower sector and a tenth of a degree past it starts the
        /// next: 23 gives N-北 and 23.1 gives NE-东北, up to 338 giving NW-西北 and 338.1 giving N-北
        /// again. A heading of 360 keeps its value and prints as "360.0° N-北", not 0.0.
        /// </summary>
        [Fact]
        public void ConvertersGiveTextForEachSector()
        {
            HeadingConverter converter = new HeadingConverter();
            string[] names = { "N-北", "NE-东北", "E-东", "SE-东南", "S-南", "SW-西南", "W-西", "NW-西北", "N-北" };
            int[] bounds = { 23, 68, 113, 158, 203, 248, 293, 338 };
            for (int i = 0; i < bounds.Length; i++)
            {
                Assert.EndsWith(" " + names[i], (string)converter.Convert((double)bounds[i], typeof(string), null, CultureInfo.InvariantCulture));
                Assert.EndsWith(" " + names[i + 1], (string)converter.Convert(bounds[i] + 0.1, typeof(string), null, CultureInfo.InvariantCulture));
            }
            Assert.Equal("360.0° N-北", converter.Convert(360.0, typeof(string), null, CultureInfo.InvariantCulture));

            BoolToStringConventer onOff = new BoolToStringConventer();
            Assert.Equal("开", onOff.Convert(true, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("关", onOff.Convert(false, typeof(string), null, CultureInfo.InvariantCulture));
            // Only an actual bool maps to on or off; null and the string "true" both give the
            // unknown-state text.
            Assert.Equal("未知状态", onOff.Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("未知状态", onOff.Convert("true", typeof(string), null, CultureInfo.InvariantCulture));
        }
    }
}
