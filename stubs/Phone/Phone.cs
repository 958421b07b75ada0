// Stand-in for the phone that runs the app: it does the platform's part, creates the app as an
// iOS AppDelegate does, shows the current page as text and takes a person's taps.
using Radio_iOS;
using Radio_iOS.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone
    {
        public static readonly Audio Audio = new Audio();
        private static readonly List<string> alerts = new List<string>();
        private static bool platformReady;

        public App App { get; private set; }

        /// <summary>
        /// Every alert the running app has shown, as "title: message".
        /// </summary>
        public static IReadOnlyList<string> Alerts
        {
            get
            {
                lock (alerts)
                {
                    return alerts.ToList();
                }
            }
        }

        public static void Main()
        {
            Phone phone = Start();
            Console.WriteLine("commands: tap NAME, tab N, back, quit; an empty line shows the screen again");
            Console.WriteLine(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    phone.Command(line.Trim());
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                Console.WriteLine(phone.Screen());
            }
        }

        /// <summary>
        /// Sets up the platform once, then starts the app on the main thread.
        /// </summary>
        public static Phone Start()
        {
            var phone = new Phone();
            MainThread.Run(() =>
            {
                if (!platformReady)
                {
                    var services = new PlatformServices();
                    Device.PlatformServices = services;
                    Device.SetIdiom(TargetIdiom.Phone);
                    DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
                    DependencyService.RegisterSingleton<IStreamingBackgroundService>(Audio);
                    platformReady = true;
                }
                // A new app starts in a new process on a phone: nothing that an earlier app of this
                // process left playing or subscribed may reach it.
                Audio.Reset();
                typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, ShowAlert);
                lock (alerts)
                {
                    alerts.Clear();
                }
                phone.App = new App();
                var tabs = (TabbedPage)phone.App.MainPage;
                tabs.IsPlatformEnabled = true;
                foreach (NavigationPage tab in tabs.Children)
                {
                    tab.IsPlatformEnabled = true;
                    tab.RootPage.IsPlatformEnabled = true;
                    tab.Pushed += (sender, e) => e.Page.IsPlatformEnabled = true;
                }
                return true;
            });
            return phone;
        }

        private static void ShowAlert(Page page, AlertArguments alert)
        {
            Console.WriteLine($"alert: {alert.Title}: {alert.Message} [{alert.Cancel}]");
            lock (alerts)
            {
                alerts.Add(alert.Title + ": " + alert.Message);
            }
            alert.SetResult(false);
        }

        public TabbedPage Tabs => (TabbedPage)App.MainPage;

        public NavigationPage CurrentTab => (NavigationPage)Tabs.CurrentPage;

        /// <summary>
        /// Runs one of a person's commands: tap NAME, tab N, back; an empty one does nothing.
        /// </summary>
        public void Command(string command)
        {
            if (command.StartsWith("tap "))
            {
                Tap(command.Substring(4).Trim());
            }
            else if (command.StartsWith("tab "))
            {
                Tab(int.Parse(command.Substring(4)));
            }
            else if (command == "back")
            {
                Back();
            }
            else if (command != "")
            {
                throw new ArgumentException("unknown command: " + command);
            }
            // A person looks at the screen a moment after the tap, not in the same instant.
            Thread.Sleep(300);
        }

        public void Tab(int index)
        {
            MainThread.Run(() => Tabs.CurrentPage = Tabs.Children[index]);
        }

        public void Back()
        {
            MainThread.Run(() => CurrentTab.PopAsync());
        }

        /// <summary>
        /// Taps the visible button, image button or tappable view whose StyleId (its x:Name) or
        /// text is name.
        /// </summary>
        public void Tap(string name)
        {
            MainThread.Run(() =>
            {
                View view = VisibleViews(CurrentTab.CurrentPage).OfType<View>()
                    .FirstOrDefault(v => v.StyleId == name || (v as Button)?.Text == name);
                if (view == null)
                {
                    throw new InvalidOperationException("nothing named " + name + " on the screen");
                }
                if (view is IButtonController button)
                {
                    if (view.IsEnabled)
                    {
                        button.SendClicked();
                    }
                    return true;
                }
                TapGestureRecognizer tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap == null)
                {
                    throw new InvalidOperationException(name + " can't be tapped");
                }
                tap.SendTapped(view);
                return true;
            });
        }

        /// <summary>
        /// Waits until the condition, read on the main thread, holds; fails with the screen after
        /// the given seconds.
        /// </summary>
        public void WaitUntil(Func<bool> condition, int seconds = 15)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!MainThread.Run(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("waited in vain; the screen:\n" + Screen());
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The screen as text: the tabs, the current page's title and its visible views in order.
        /// </summary>
        public string Screen()
        {
            return MainThread.Run(() =>
            {
                var text = new StringBuilder();
                for (int i = 0; i < Tabs.Children.Count; i++)
                {
                    var tab = (NavigationPage)Tabs.Children[i];
                    text.Append(tab == CurrentTab ? "(" : " [").Append($"tab {i} {tab.IconImageSource}: {tab.RootPage.Title}").Append(tab == CurrentTab ? ")" : "]");
                }
                text.AppendLine().AppendLine("== " + CurrentTab.CurrentPage.Title + " ==");
                foreach (Element element in VisibleViews(CurrentTab.CurrentPage))
                {
                    string line = Describe(element);
                    if (line != null)
                    {
                        text.AppendLine(line);
                    }
                }
                return text.ToString();
            });
        }

        private static IEnumerable<Element> VisibleViews(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            yield return element;
            if (element is CarouselView carousel && carousel.ItemsSource != null)
            {
                // The renderer would build each item from the template; the phone does the same.
                foreach (object item in carousel.ItemsSource)
                {
                    var itemView = (View)carousel.ItemTemplate.CreateContent();
                    itemView.BindingContext = item;
                    yield return itemView;
                }
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                foreach (Element visible in VisibleViews(child))
                {
                    yield return visible;
                }
            }
        }

        private static string Describe(Element element)
        {
            string name = element.StyleId == null ? "" : " " + element.StyleId;
            string tap = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? " (tap)" : "";
            switch (element)
            {
                // An empty label or an image without a source shows nothing.
                case Label label when string.IsNullOrEmpty(label.FormattedText?.ToString() ?? label.Text):
                case Image image when image.Source == null:
                    return null;
                case Label label:
                    return $"[label{name}{tap}] " + (label.FormattedText?.ToString() ?? label.Text);
                case Button button:
                    return $"[button{name}] " + button.Text;
                case ImageButton imageButton:
                    return $"[imagebutton{name}] " + imageButton.Source;
                case Image image:
                    return $"[image{name}{tap}] " + image.Source;
                case WebView webView:
                    return $"[webview{name}] " + (webView.Source as UrlWebViewSource)?.Url;
                default:
                    return null;
            }
        }
    }
}
