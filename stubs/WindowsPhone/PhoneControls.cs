// Stand-in for the Windows Phone platform: the phone's page, frame, navigation and app bar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using WindowsPhone;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        internal Uri Source;

        public NavigationService NavigationService { get; internal set; }

        public ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }

    /// <summary>
    /// Shows one page at a time; back returns to the previous page's same instance.
    /// </summary>
    public class PhoneApplicationFrame : FrameworkElement
    {
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationPage Content { get; private set; }

        /// <summary>
        /// Takes effect once the current input's handlers have run.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => Open(source));
            return true;
        }

        void Open(Uri source)
        {
            Type app = Application.Current.GetType();
            string pageClass = XamlLoader.Read(app.Assembly, source.OriginalString.TrimStart('/')).Root.Attribute(XamlLoader.X + "Class").Value;
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(app.Assembly.GetType(pageClass));
            if (Emulator.Current.Ended)
            {
                return;
            }
            page.Source = source;
            page.NavigationService = new NavigationService(this);
            if (Content != null)
            {
                Content.OnNavigatedFrom(new NavigationEventArgs());
                backStack.Push(Content);
            }
            Show(page);
        }

        /// <summary>
        /// The hardware back key: the page may cancel it; on the first page it closes the app.
        /// </summary>
        internal void GoBack()
        {
            CancelEventArgs e = new CancelEventArgs();
            Content.OnBackKeyPress(e);
            if (e.Cancel)
            {
                return;
            }
            if (backStack.Count == 0)
            {
                Emulator.Current.End("closed");
                return;
            }
            Content.OnNavigatedFrom(new NavigationEventArgs());
            Show(backStack.Pop());
        }

        void Show(PhoneApplicationPage page)
        {
            Content = page;
            page.OnNavigatedTo(new NavigationEventArgs());
            Emulator.Current.Print("page " + page.Source);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public IList Buttons { get; } = new ArrayList();
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }

        public bool IsEnabled { get; set; } = true;

        public event EventHandler Click;

        internal void OnClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
    }
}

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        /// <summary>
        /// Only Navigate exists here, while the phone's NavigationService also offers GoBack and
        /// CanGoBack.
        /// </summary>
        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }

    /// <summary>
    /// This carries nothing here, unlike the phone's NavigationEventArgs, which gives the Uri and
    /// the Content of the navigation.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
    }
}
