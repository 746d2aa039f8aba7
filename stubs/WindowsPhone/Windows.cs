// Stand-in for the Windows Phone platform: the System.Windows core types that the app calls.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using WindowsPhone;

namespace System.Windows
{
    public class DependencyObject
    {
        static readonly Dispatcher dispatcher = new Dispatcher();

        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }
    }

    public class FrameworkElement : DependencyObject
    {
        object dataContext;

        /// <summary>
        /// The element that holds this one in its XAML; set by the XAML loader.
        /// </summary>
        internal FrameworkElement Parent;

        /// <summary>
        /// On the element that loaded a XAML file: its named elements, state groups and bound text boxes.
        /// </summary>
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        internal readonly List<VisualStateGroup> StateGroups = new List<VisualStateGroup>();
        internal readonly List<TextBox> Bindings = new List<TextBox>();

        public double Opacity { get; set; } = 1;

        /// <summary>
        /// Inherited from the XAML parent when not set here; setting it updates the bindings below.
        /// </summary>
        public object DataContext
        {
            get { return dataContext ?? (Parent == null ? null : Parent.DataContext); }
            set
            {
                dataContext = value;
                Root.Bindings.ForEach(box => box.Bind());
            }
        }

        FrameworkElement Root
        {
            get { return Parent == null ? this : Parent.Root; }
        }

        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> Hold;

        public object FindName(string name)
        {
            object element;
            return Names.TryGetValue(name, out element) ? element : null;
        }

        /// <summary>
        /// A touch goes to this element's handlers, then bubbles to each XAML ancestor's.
        /// </summary>
        internal void OnGesture(bool hold, GestureEventArgs e)
        {
            EventHandler<GestureEventArgs> handler = hold ? Hold : Tap;
            if (handler != null)
            {
                handler(this, e);
            }
            if (Parent != null)
            {
                Parent.OnGesture(hold, e);
            }
        }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public FrameworkElement RootVisual { get; set; }

        public void Terminate()
        {
            Emulator.Current.End("terminated");
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Emulator.Current.Print("MessageBox: " + messageBoxText);
        }
    }

    public static class VisualStateManager
    {
        /// <summary>
        /// The group that holds the state takes it as its current state, and the state's storyboard begins.
        /// </summary>
        public static bool GoToState(FrameworkElement control, string stateName, bool useTransitions)
        {
            foreach (VisualStateGroup group in control.StateGroups)
            {
                VisualState state = group.States.Find(s => s.Name == stateName);
                if (state != null)
                {
                    group.CurrentState = state;
                    if (state.Storyboard != null)
                    {
                        state.Storyboard.Begin();
                    }
                    return true;
                }
            }
            return false;
        }
    }

    public class VisualStateGroup : DependencyObject
    {
        internal readonly List<VisualState> States = new List<VisualState>();

        public VisualState CurrentState { get; internal set; }
    }

    public class VisualState : DependencyObject
    {
        public string Name { get; set; }

        public Storyboard Storyboard { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public readonly record struct Duration(TimeSpan TimeSpan);
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Actions wait in the phone's queue, which runs after each input and each timer tick.
    /// </summary>
    public class Dispatcher
    {
        internal Dispatcher()
        {
        }

        public void BeginInvoke(Action a)
        {
            Emulator.Current.Queue.Enqueue(a);
        }
    }

    /// <summary>
    /// Ticks on the phone's clock: the next tick is due Interval after the last one, read after Tick ran.
    /// </summary>
    public class DispatcherTimer
    {
        internal TimeSpan Due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            Due = Emulator.Current.Now + Interval;
            if (!Emulator.Current.Timers.Contains(this))
            {
                Emulator.Current.Timers.Add(this);
            }
        }

        public void Stop()
        {
            Emulator.Current.Timers.Remove(this);
        }

        internal void OnTick()
        {
            if (Tick != null)
            {
                Tick(this, EventArgs.Empty);
            }
            Due = Emulator.Current.Now + Interval;
        }
    }
}
