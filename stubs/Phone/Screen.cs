// Stand-in for the phone's screen and touch: shows the app's pages, alerts and sheets as text on the console
// and takes typed lines as taps, text input, answers and the back button.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Screen
    {
        static readonly object gate = new object();
        static readonly List<Action<string>> taps = new List<Action<string>>();
        static readonly Queue<Action<string>> questions = new Queue<Action<string>>();
        static Application app;
        static Page shown;

        /// <summary>The page on top: the last modal page, else the main page or its navigation page's current page.</summary>
        public static Page Top
        {
            get
            {
                var modals = app.NavigationProxy.ModalStack;
                var page = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
                return page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;
            }
        }

        static Screen()
        {
            // Xamarin.Forms' Android platform answers these page messages with native dialogs;
            // this asks on the console instead. An alert's result is true only when the answer
            // equals its accept text.
            MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, async (page, alert) =>
                alert.SetResult(await Ask(alert.Title, alert.Message, alert.Accept, alert.Cancel) == alert.Accept));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, async (page, sheet) =>
                sheet.SetResult(await Ask(sheet.Title, null, sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).ToArray())));
        }

        internal static void Load(Application application)
        {
            lock (gate) questions.Clear();
            app = application;
            shown = null;
            app.ModalPushed += (sender, e) => Show();
            app.ModalPopped += (sender, e) => Show();
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage))
                    return;
                if (app.MainPage is NavigationPage navigationPage)
                {
                    navigationPage.Pushed += (s, a) => Show();
                    navigationPage.Popped += (s, a) => Show();
                }
                Show();
            };
            Show();
            app.SendStart();
        }

        static void Show()
        {
            lock (gate)
            {
                var top = Top;
                if (top != shown)
                {
                    shown?.SendDisappearing();
                    shown = top;
                    for (Element element = top; element is VisualElement visual; element = element.Parent)
                        visual.IsPlatformEnabled = true;
                    app.MainPage.SendAppearing();
                    top.SendAppearing();
                }
                Print();
            }
        }

        /// <summary>Prints the page on top and numbers what can be tapped or typed into.</summary>
        public static void Print()
        {
            lock (gate)
            {
                taps.Clear();
                var top = Top;
                Console.WriteLine($"== {top.Title} ==");
                Print(top);
            }
        }

        static void Print(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label when label.Text != null:
                    Console.WriteLine(label.Text);
                    break;
                case Button button:
                    Add(button.Text, text => button.SendClicked());
                    break;
                case InputView input:
                    Add($"{input.Placeholder}: {input.Text}", text => input.Text = text ?? input.Text);
                    break;
                case ListView list:
                    list.PropertyChanged -= RefreshEnded;
                    list.PropertyChanged += RefreshEnded;
                    var row = 0;
                    foreach (var cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems.ToList())
                    {
                        var index = row++;
                        Add((cell as TextCell)?.Text, text => list.NotifyRowTapped(index, cell));
                        foreach (var action in cell.ContextActions)
                            Add("  " + action.Text, text => ((IMenuItemController)action).Activate());
                    }
                    return;
            }
            foreach (var child in element.LogicalChildren)
                Print(child);
        }

        /// <summary>A list that stops refreshing is drawn again.</summary>
        static void RefreshEnded(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ListView.IsRefreshingProperty.PropertyName && !((ListView)sender).IsRefreshing)
                Print();
        }

        static void Add(string text, Action<string> tap)
        {
            taps.Add(tap);
            Console.WriteLine($"[{taps.Count}] {text}");
        }

        /// <summary>Shows a question and waits for the next typed line: a button's number or text (anything else
        /// picks the last button, the cancel), or, without buttons, the line itself.</summary>
        public static Task<string> Ask(string title, string message, params string[] buttons)
        {
            var answer = new TaskCompletionSource<string>();
            buttons = buttons.Where(button => button != null).ToArray();
            lock (gate)
            {
                Console.WriteLine($"!! {title}");
                if (message != null)
                    Console.WriteLine(message);
                for (var i = 0; i < buttons.Length; i++)
                    Console.WriteLine($"[{i + 1}] {buttons[i]}");
                questions.Enqueue(line => answer.SetResult(buttons.Length == 0 ? line
                    : int.TryParse(line, out var n) && n > 0 && n <= buttons.Length ? buttons[n - 1]
                    : buttons.Contains(line) ? line : buttons.Last()));
            }
            return answer.Task;
        }

        /// <summary>Takes one typed line: the answer to a waiting question, else empty (print the page again),
        /// "n" (tap n), "n text" (type text into entry n; "n " empties it) or "back".</summary>
        public static void Type(string line)
        {
            Action<string> answer = null;
            lock (gate)
                if (questions.Count > 0)
                    answer = questions.Dequeue();
            if (answer != null)
                answer(line);
            else if (line == "")
                Print();
            else if (line == "back")
            {
                if (app.NavigationProxy.ModalStack.Count > 0)
                    app.MainPage.Navigation.PopModalAsync();
                else
                    app.MainPage.Navigation.PopAsync();
            }
            else
            {
                var words = line.Split(new[] { ' ' }, 2);
                Action<string> tap = null;
                lock (gate)
                    if (int.TryParse(words[0], out var n) && n > 0 && n <= taps.Count)
                        tap = taps[n - 1];
                tap?.Invoke(words.Length > 1 ? words[1] : null);
            }
        }
    }
}
