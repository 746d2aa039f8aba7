// Stand-in for the Windows Phone platform: the elements, brushes, animations and event arguments that the
// pages name in XAML or code.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
    }

    public class StackPanel : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";

        public Brush Foreground { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        string text = "";
        INotifyPropertyChanged source;

        /// <summary>
        /// The source property of a one-way {Binding} on Text, or null.
        /// </summary>
        internal string BindingPath;

        public string Text
        {
            get { return text; }
            set
            {
                if (value != text)
                {
                    text = value;
                    if (TextChanged != null)
                    {
                        TextChanged(this, new TextChangedEventArgs());
                    }
                }
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
#pragma warning disable CS0067 // the phone's keyboard raises it; the stand-in phone types whole texts
        public event EventHandler<Input.TextCompositionEventArgs> TextInput;
#pragma warning restore CS0067

        /// <summary>
        /// Takes the bound property's value from the DataContext, and follows that source's changes.
        /// </summary>
        internal void Bind()
        {
            object context = DataContext;
            if (context == null)
            {
                return;
            }
            if (context != source)
            {
                if (source != null)
                {
                    source.PropertyChanged -= Source_PropertyChanged;
                }
                source = context as INotifyPropertyChanged;
                if (source != null)
                {
                    source.PropertyChanged += Source_PropertyChanged;
                }
            }
            Text = Convert.ToString(context.GetType().GetProperty(BindingPath).GetValue(context), CultureInfo.CurrentCulture);
        }

        void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == BindingPath)
            {
                Bind();
            }
        }
    }

    public class Button : FrameworkElement
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void OnClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
        }
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Shapes
{
    public class Line : FrameworkElement
    {
    }

    public class Ellipse : FrameworkElement
    {
    }
}

namespace System.Windows.Media
{
    /// <summary>
    /// ToString here prints the record's fields, unlike the phone's Color, which prints the
    /// #AARRGGBB hex form; there is also no FromArgb here.
    /// </summary>
    public readonly record struct Color(byte A, byte R, byte G, byte B);

    /// <summary>
    /// Only Green and Red exist here, while the phone's Colors also names many others, such as
    /// Black, White and Blue.
    /// </summary>
    public static class Colors
    {
        public static Color Green
        {
            get { return new Color(255, 0, 128, 0); }
        }

        public static Color Red
        {
            get { return new Color(255, 255, 0, 0); }
        }
    }

    public class Brush : DependencyObject
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class RotateTransform : DependencyObject
    {
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Nothing is drawn, so a storyboard completes as soon as it begins.
    /// </summary>
    public class Storyboard : DependencyObject
    {
        public event EventHandler Completed;

        /// <summary>
        /// Completed runs inside Begin, before Begin returns, and no animated property changes. On
        /// the phone, Begin returns at once and Completed follows once the animations' durations
        /// have run out.
        /// </summary>
        public void Begin()
        {
            if (Completed != null)
            {
                Completed(this, EventArgs.Empty);
            }
        }
    }

    public class DoubleAnimation : DependencyObject
    {
        public double? From { get; set; }

        public double? To { get; set; }

        public Duration Duration { get; set; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
    }

    public class TextCompositionEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
