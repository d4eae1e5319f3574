// Stands in for the Silverlight plug-in in the browser: starts the application, shows its
// RootVisual as text, and reads the user's clicks and typing as commands from input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Stubs
{
    public static class PluginHost
    {
        public static void Run(Application app, TextReader input)
        {
            Guard(app, app.OnStartup);
            Show(app);
            string line;
            while ((line = input.ReadLine()) != null && line != "quit")
            {
                var words = line.Split(' ', 3);
                var element = words.Length > 1 ? Shown(app.RootVisual.FindName(words[1]) as FrameworkElement) : null;
                if (words[0] == "click" && words.Length == 2 && element is Button button)
                    Guard(app, button.OnClick);
                else if (words[0] == "type" && element is TextBox box)
                    box.Text = words.Length > 2 ? words[2] : "";
                else
                {
                    Console.WriteLine("usage: click NAME | type NAME TEXT | quit");
                    continue;
                }
                Show(app);
            }
            app.OnExit();
        }

        // An exception out of the app's code goes to UnhandledException, and stops the host only
        // when nothing handled it.
        private static void Guard(Application app, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var args = new ApplicationUnhandledExceptionEventArgs(e);
                app.OnUnhandledException(args);
                if (!args.Handled) throw;
            }
        }

        private static void Show(Application app)
        {
            // Posted work runs only here, after each input and before drawing, and work that it
            // posts itself runs in the same pass; Silverlight's dispatcher runs it on the UI
            // thread without waiting for input.
            var posted = Deployment.Current.Dispatcher.Posted;
            while (posted.Count > 0) Guard(app, posted.Dequeue());
            Console.WriteLine(Render(app.RootVisual) + "\n");
        }

        private static FrameworkElement Shown(FrameworkElement element)
        {
            for (var e = element; e != null; e = e.Parent)
                if (e.Visibility == Visibility.Collapsed) return null;
            return element;
        }

        private static string Render(FrameworkElement element)
        {
            if (element.Visibility == Visibility.Collapsed) return "";
            switch (element)
            {
                case Button button:
                    return "[" + (string.IsNullOrEmpty(button.Content as string) ? " " : button.Content) + "]";
                case TextBlock block:
                    return block.Text;
                case TextBox box:
                    return box.Name + "=\"" + box.Text + "\"" + (box.GetValue(ToolTipService.ToolTipProperty) is object tip ? " (" + tip + ")" : "");
                case UserControl control:
                    return Render(control.Content);
                case Grid grid:
                    // Each row on a line of its own, its cells in column order.
                    return Join("\n", grid.Children.GroupBy(c => (int)c.GetValue(Grid.RowProperty)).OrderBy(row => row.Key)
                        .Select(row => Join(" ", row.OrderBy(c => (int)c.GetValue(Grid.ColumnProperty)).Select(Render))));
                case StackPanel panel:
                    return Join(panel.Orientation == Orientation.Horizontal ? " " : "\n", panel.Children.Select(Render));
            }
            return "";
        }

        private static string Join(string separator, IEnumerable<string> parts) => string.Join(separator, parts.Where(p => p != ""));
    }
}
