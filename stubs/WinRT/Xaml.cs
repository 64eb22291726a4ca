// Stand-in for the Windows Runtime's XAML: LoadComponent makes the page's Buttons and TextBlocks from
// its XAML file (layout, styles and theme resources are ignored), and the window is the console.
// Activate prints the page; Application.Start runs the UI loop on its one thread, where typing a
// Button's content clicks it, and the page is printed again once the click's work has ended.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Windows.ApplicationModel.Activation
{
    public sealed class LaunchActivatedEventArgs { }
}

namespace Windows.UI.Xaml.Navigation
{
    public sealed class NavigationEventArgs { }
}

namespace Windows.UI.Xaml
{
    public class RoutedEventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class Application
    {
        private static Application current;

        public Application() { current = this; }

        protected virtual void OnLaunched(LaunchActivatedEventArgs args) { }

        public static void Start(Action<object> callback)
        {
            var context = new UIThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            // The callback gets null here. On Windows, Start passes it an
            // ApplicationInitializationCallbackParams object.
            callback(null);
            current.OnLaunched(new LaunchActivatedEventArgs());
            context.RunUntilIdle();
            for (string line; (line = Console.ReadLine()) != null;)
            {
                Button button = (Window.Current.Content as Page)?.Elements.OfType<Button>()
                    .FirstOrDefault(b => b.Content as string == line.Trim());
                if (button == null)
                {
                    Console.WriteLine("There is no button named \"" + line + "\" on this page.");
                    continue;
                }
                button.OnClick();
                context.RunUntilIdle();
                Window.Current.Activate();
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            string file = Path.Combine(AppContext.BaseDirectory, resourceLocator.AbsolutePath.TrimStart('/'));
            foreach (XElement element in XDocument.Load(file).Descendants())
            {
                object made;
                if (element.Name.LocalName == "Button")
                {
                    // Content is read only from the attribute, as a string. Content given as child
                    // elements gives null here, whereas Windows accepts it.
                    var button = new Button { Content = (string)element.Attribute("Content") };
                    // If no method on the page has the Click name, loading ends here in a
                    // NullReferenceException. On Windows, the XAML compiler rejects such a name at
                    // build time.
                    string handler = (string)element.Attribute("Click");
                    if (handler != null)
                        button.Click += (RoutedEventHandler)component.GetType().GetMethod(handler, members)
                            .CreateDelegate(typeof(RoutedEventHandler), component);
                    made = button;
                }
                else if (element.Name.LocalName == "TextBlock") made = new TextBlock { Text = (string)element.Attribute("Text") ?? "" };
                else continue;
                (component as Page)?.Elements.Add(made);
                string name = (string)element.Attribute(x + "Name");
                if (name != null) component.GetType().GetField(name, members)?.SetValue(component, made);
            }
        }
    }

    public sealed class Window
    {
        public static Window Current { get; } = new Window();

        public object Content { get; set; }

        public void Activate()
        {
            foreach (object element in (Content as Page)?.Elements ?? new List<object>())
                Console.WriteLine(element is Button button ? "[" + button.Content + "]" : ((TextBlock)element).Text);
            Console.WriteLine("----");
        }
    }

    /// <summary>
    /// Runs what async handlers post back on the UI thread, until every started handler has ended.
    /// </summary>
    internal sealed class UIThreadContext : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private int operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        internal void RunUntilIdle()
        {
            while (Volatile.Read(ref operations) > 0 || queue.Count > 0)
            {
                var (callback, state) = queue.Take();
                callback(state);
            }
        }
    }
}

namespace Windows.UI.Xaml.Controls
{
    public class Page
    {
        internal readonly List<object> Elements = new List<object>();

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
    }

    public class Button
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class TextBlock
    {
        public string Text { get; set; }
    }
}
