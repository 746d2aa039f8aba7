// Stand-in for the phone itself: it starts the app, hands it the user's input, the compass sensor's readings
// and the passing of time, and prints what the app shows. The console program in stubs/Phone and the tests
// drive the app through this class. One app runs at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Devices.Sensors;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public class Emulator
    {
        readonly TextWriter output;
        PhoneApplicationFrame frame;

        internal readonly Queue<Action> Queue = new Queue<Action>();
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        internal readonly List<Compass> Compasses = new List<Compass>();
        internal TimeSpan Now;

        /// <summary>
        /// A phone that prints to output and keeps the app's isolated storage in the folder store.
        /// </summary>
        public Emulator(TextWriter output, string store, bool hasCompass)
        {
            Current = this;
            this.output = output;
            Compass.IsSupported = hasCompass;
            IsolatedStorageSettings.ApplicationSettings = new IsolatedStorageSettings(store);
        }

        public static Emulator Current { get; private set; }

        public bool Ended { get; private set; }

        /// <summary>
        /// Creates the app's Application class and opens the start page that the app's manifest names.
        /// </summary>
        public void Start(Type app)
        {
            frame = (PhoneApplicationFrame)((Application)Activator.CreateInstance(app)).RootVisual;
            XElement task = XamlLoader.Read(app.Assembly, "WMAppManifest.xml").Descendants().First(e => e.Name.LocalName == "DefaultTask");
            frame.Navigate(new Uri("/" + (string)task.Attribute("NavigationPage"), UriKind.Relative));
            RunQueue();
        }

        /// <summary>
        /// Runs one typed command (see the README), then the dispatcher's queue.
        /// </summary>
        public void Execute(string line)
        {
            if (Ended || string.IsNullOrWhiteSpace(line))
            {
                return;
            }
            string[] words = line.Split(' ', 3);
            try
            {
                switch (words[0])
                {
                    case "tap":
                    case "hold":
                        Find<FrameworkElement>(words).OnGesture(words[0] == "hold", new GestureEventArgs());
                        break;
                    case "click":
                        Find<Button>(words).OnClick();
                        break;
                    case "appbar":
                        PressAppBarButton((int)Number(words, 1));
                        break;
                    case "type":
                        Find<TextBox>(words).Text = words.Length > 2 ? words[2] : "";
                        break;
                    case "back":
                        frame.GoBack();
                        break;
                    case "compass":
                        CompassReading reading = new CompassReading { TrueHeading = Number(words, 1), HeadingAccuracy = Number(words, 2) };
                        Compasses.ToList().ForEach(compass => compass.OnReading(reading));
                        break;
                    case "calibrate":
                        Compasses.ToList().ForEach(compass => compass.OnCalibrate());
                        break;
                    case "wait":
                        Wait(TimeSpan.FromMilliseconds(Number(words, 1)));
                        break;
                    case "show":
                        Show();
                        break;
                    case "quit":
                        End("closed");
                        break;
                    default:
                        throw new BadCommand("unknown command: " + line);
                }
            }
            catch (BadCommand e)
            {
                Print("error: " + e.Message);
            }
            RunQueue();
        }

        internal void Print(string text)
        {
            output.WriteLine(text);
        }

        /// <summary>
        /// The app ends: its settings are saved to the storage folder.
        /// </summary>
        internal void End(string how)
        {
            if (!Ended)
            {
                Ended = true;
                IsolatedStorageSettings.ApplicationSettings.Save();
                Print("app " + how);
            }
        }

        void RunQueue()
        {
            while (!Ended && Queue.Count > 0)
            {
                Queue.Dequeue()();
            }
        }

        void Wait(TimeSpan time)
        {
            TimeSpan end = Now + time;
            // Time moves only inside wait: due timers tick in order on this clock, each followed
            // by the queued work, while a real phone's timers run on their own.
            while (!Ended && Timers.Count > 0)
            {
                DispatcherTimer next = Timers.MinBy(t => t.Due);
                if (next.Due > end)
                {
                    break;
                }
                Now = next.Due;
                next.OnTick();
                RunQueue();
            }
            Now = end;
        }

        void PressAppBarButton(int index)
        {
            ApplicationBar bar = frame.Content.ApplicationBar;
            if (bar == null || index < 0 || index >= bar.Buttons.Count)
            {
                throw new BadCommand("no app bar button " + index);
            }
            ApplicationBarIconButton button = (ApplicationBarIconButton)bar.Buttons[index];
            if (!button.IsEnabled)
            {
                throw new BadCommand("app bar button " + index + " is disabled");
            }
            button.OnClick();
        }

        void Show()
        {
            PhoneApplicationPage page = frame.Content;
            Print("page " + page.Source);
            foreach (KeyValuePair<string, object> named in page.Names)
            {
                string shown = named.Value switch
                {
                    TextBlock block => "\"" + block.Text + "\"" + (block.Foreground is SolidColorBrush brush ? " " + ColorName(brush.Color) : ""),
                    TextBox box => "\"" + box.Text + "\"",
                    Grid or StackPanel => "Opacity " + ((FrameworkElement)named.Value).Opacity,
                    VisualStateGroup group => group.CurrentState == null ? "no state" : group.CurrentState.Name,
                    DoubleAnimation animation => "From " + animation.From + " To " + animation.To + " Duration " + animation.Duration.TimeSpan.TotalMilliseconds + " ms",
                    _ => null
                };
                if (shown != null)
                {
                    Print("  " + named.Key + ": " + shown);
                }
            }
            for (int i = 0; page.ApplicationBar != null && i < page.ApplicationBar.Buttons.Count; i++)
            {
                ApplicationBarIconButton button = (ApplicationBarIconButton)page.ApplicationBar.Buttons[i];
                Print("  appbar " + i + ": \"" + button.Text + "\" " + (button.IsEnabled ? "enabled" : "disabled"));
            }
        }

        static string ColorName(Color color)
        {
            return typeof(Colors).GetProperties().Where(p => color.Equals(p.GetValue(null))).Select(p => p.Name).FirstOrDefault() ?? color.ToString();
        }

        T Find<T>(string[] words) where T : class
        {
            string name = words.Length > 1 ? words[1] : "";
            T found = frame.Content.FindName(name) as T;
            if (found == null)
            {
                throw new BadCommand("no " + typeof(T).Name + " named \"" + name + "\" on this page");
            }
            return found;
        }

        static double Number(string[] words, int index)
        {
            double number;
            if (words.Length <= index || !double.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new BadCommand("a number is missing: " + string.Join(" ", words));
            }
            return number;
        }

        class BadCommand : Exception
        {
            public BadCommand(string message) : base(message)
            {
            }
        }
    }
}
