// Stand-in for the phone that runs the app: it starts App on the platform stand-in, marks the
// pages in view platform-enabled and sends them Appearing, prints the page in view as text and
// takes typed taps. The console program and the tests drive it alike: a command in, the screen out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using WorkoutTracker;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone
    {
        static readonly BindablePropertyKey IsFocusedPropertyKey = (BindablePropertyKey)typeof(VisualElement)
            .GetField("IsFocusedPropertyKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        readonly StringBuilder output = new StringBuilder();
        readonly List<object> dialogs = new List<object>();
        readonly HashSet<NavigationPage> watched = new HashSet<NavigationPage>();
        readonly List<Page> covered = new List<Page>();
        List<Page> pagesInView = new List<Page>();

        public MainLoop Loop { get; } = new MainLoop();
        public Store Store { get; } = new Store();
        public App App { get; private set; }

        public Phone(string runtimePlatform = "Android")
        {
            Loop.OnError = exception => Print($"ERROR {exception.GetType().Name}: {exception.Message.Split('\n')[0]}");
            Device.PlatformServices = new PlatformServices(Loop, runtimePlatform);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.RegisterSingleton<IPurchaseService>(Store);
            DependencyService.RegisterSingleton<IProcessMembership>(Store);
            DependencyService.RegisterSingleton<IClipboardService>(new Clipboard());
            DependencyService.RegisterSingleton<ILocalNotification>(new LocalNotification(this));
            var storeApp = new StoreApp(this);
            DependencyService.RegisterSingleton<IRequestReview>(storeApp);
            DependencyService.RegisterSingleton<ILaunchPlayStoreApp>(storeApp);

            // One App at a time hears the pages' messages.
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).Invoke(MessagingCenter.Instance, null);
            // A platform shows alerts and action sheets as native dialogs. Here they are queued in
            // dialogs, printed as text by Screen and settled only by the answer command.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => dialogs.Add(args));
        }

        public string Start() => OnMainThread(() => App = new App());

        public string Run(string command)
        {
            var parts = command.Trim().Split(' ', 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            return OnMainThread(() => Do(parts[0], argument));
        }

        public void Print(string line) => output.AppendLine(line);

        string OnMainThread(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(Loop);
            try
            {
                Loop.Thread = Thread.CurrentThread;
                Loop.Run(action);
                for (var i = 0; i < 20; i++)
                {
                    Loop.Pump(TimeSpan.FromSeconds(15), () => Loop.Operations == 0 || dialogs.Count > 0);
                    if (!UpdatePagesInView())
                        break;
                }
                var text = output + Screen();
                output.Clear();
                return text;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        void Do(string verb, string argument)
        {
            if (dialogs.Count > 0 && verb != "answer" && verb != "wait")
            {
                Print("(an alert is open: answer it)");
                return;
            }
            var lastSpace = argument.LastIndexOf(' ');
            var firstSpace = argument.IndexOf(' ');
            switch (verb)
            {
                case "tap":
                    Tap(argument);
                    break;
                case "swipe":
                    var cell = Rows(Views()).First(row => row.Matches(argument.Substring(0, lastSpace))).Cell;
                    ((IMenuItemController)cell.ContextActions.First(item => item.Text == argument.Substring(lastSpace + 1))).Activate();
                    break;
                case "type":
                    var input = (InputView)Find(argument.Substring(0, firstSpace < 0 ? argument.Length : firstSpace));
                    // The text is set in one step, so TextChanged fires once with the whole value,
                    // whereas typing on a device raises it for each keystroke. Completed is never
                    // raised here.
                    input.Text = firstSpace < 0 ? string.Empty : argument.Substring(firstSpace + 1);
                    Unfocus(input);
                    break;
                case "pick":
                    var picker = (Picker)Find(argument.Substring(0, firstSpace));
                    var items = picker.ItemsSource ?? (System.Collections.IEnumerable)picker.Items;
                    picker.SelectedItem = items.Cast<object>().First(item => item.ToString() == argument.Substring(firstSpace + 1));
                    Unfocus(picker);
                    break;
                case "answer":
                    Answer(argument);
                    break;
                case "back":
                    var modal = Leaf(App.MainPage).Navigation.ModalStack.LastOrDefault();
                    if (modal != null)
                        modal.Navigation.PopModalAsync();
                    else
                        App.MainPage.SendBackButtonPressed();
                    break;
                case "menu":
                    if (App.MainPage is MasterDetailPage root)
                        root.IsPresented = !root.IsPresented;
                    break;
                case "wait":
                    Loop.Pump(TimeSpan.FromSeconds(double.Parse(argument, CultureInfo.InvariantCulture)), () => false);
                    break;
                case "":
                    break;
                default:
                    Print("(unknown command: " + verb + ")");
                    break;
            }
        }

        void Tap(string text)
        {
            var toolbarItem = Leaf(InView()).ToolbarItems.FirstOrDefault(item => item.Text == text);
            if (toolbarItem != null)
            {
                ((IMenuItemController)toolbarItem).Activate();
                return;
            }
            var element = Elements(Views()).FirstOrDefault(e => Named(e, text));
            if (element is Button button)
            {
                if (button.IsEnabled)
                    button.SendClicked();
                else
                    Print("(" + text + " is disabled)");
                return;
            }
            for (var view = element as View; view != null; view = view.Parent as View)
            {
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    // SendTapped fires the first recognizer at once, ignoring
                    // NumberOfTapsRequired, whereas on a device a recognizer that needs two taps
                    // waits for both.
                    tap.SendTapped(view);
                    return;
                }
            }
            var row = Rows(Views()).FirstOrDefault(r => r.Matches(text));
            if (row.Cell == null)
                Print("(nothing to tap: " + text + ")");
            else if (!row.Cell.IsEnabled)
                Print("(" + text + " is disabled)");
            else if (row.List.IsGroupingEnabled)
                row.List.NotifyRowTapped(row.Group, row.Index, row.Cell);
            else
                row.List.NotifyRowTapped(row.Index, row.Cell);
        }

        void Answer(string button)
        {
            if (dialogs.FirstOrDefault() is AlertArguments alert && (button == alert.Accept || button == alert.Cancel))
                alert.SetResult(button == alert.Accept);
            else if (dialogs.FirstOrDefault() is ActionSheetArguments sheet && SheetButtons(sheet).Contains(button))
                sheet.SetResult(button);
            else
            {
                Print("(no button " + button + ")");
                return;
            }
            dialogs.RemoveAt(0);
        }

        static IEnumerable<string> SheetButtons(ActionSheetArguments sheet) =>
            sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null);

        static void Unfocus(VisualElement element)
        {
            ((IElementController)element).SetValueFromRenderer(IsFocusedPropertyKey, true);
            ((IElementController)element).SetValueFromRenderer(IsFocusedPropertyKey, false);
        }

        // The pages in view, outermost first: a modal page or the main page, down to the current page.
        Page InView() => Leaf(App.MainPage).Navigation.ModalStack.LastOrDefault() ?? App.MainPage;

        static Page Leaf(Page page) => page is NavigationPage navigation ? Leaf(navigation.CurrentPage)
            : page is MasterDetailPage root ? Leaf(root.Detail) : page;

        List<Page> PagesInView()
        {
            var pages = new List<Page>();
            for (var page = InView(); page != null;)
            {
                pages.Add(page);
                if (page is MasterDetailPage root && root.IsPresented)
                    pages.Add(root.Master);
                page = page is NavigationPage navigation ? navigation.CurrentPage : (page as MasterDetailPage)?.Detail;
            }
            return pages;
        }

        // As on a platform, a page that a push covered appears again when it is uncovered.
        bool UpdatePagesInView()
        {
            var pages = PagesInView();
            foreach (var page in pages)
                page.IsPlatformEnabled = true;
            foreach (var navigation in pages.OfType<NavigationPage>().Where(watched.Add))
                navigation.Pushed += (sender, e) => covered.AddRange(navigation.Navigation.NavigationStack.Reverse().Skip(1).Take(1));
            foreach (var page in pagesInView.Except(pages).Concat(covered))
                page.SendDisappearing();
            var appeared = pages.Except(pagesInView.Except(covered)).ToList();
            covered.Clear();
            pagesInView = pages;
            foreach (var page in appeared)
                Loop.Run(page.SendAppearing);
            return appeared.Count > 0;
        }

        // The menu when it is shown, then the current page.
        List<Page> Views()
        {
            var views = new List<Page>();
            if (InView() is MasterDetailPage root && root.IsPresented)
                views.Add(root.Master);
            views.Add(Leaf(InView()));
            views.ForEach(LearnNames);
            return views;
        }

        Element Find(string name) => Elements(Views()).First(element => Named(element, name));

        static IEnumerable<Element> Elements(IEnumerable<Element> roots)
        {
            foreach (var root in roots)
            {
                if (root is VisualElement visual && !visual.IsVisible)
                    continue;
                yield return root;
                if (!(root is ListView))
                    foreach (var child in Elements(((IElementController)root).LogicalChildren))
                        yield return child;
            }
        }

        readonly Dictionary<Element, string> names = new Dictionary<Element, string>();

        bool Named(Element element, string text) =>
            (names.TryGetValue(element, out var name) && name == text) || (element as Label)?.Text == text || (element as Button)?.Text == text;

        void LearnNames(Page page)
        {
            foreach (var field in page.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                if (field.GetValue(page) is Element element)
                    names[element] = field.Name;
        }

        struct Row
        {
            public ListView List;
            public int Group;
            public int Index;
            public Cell Cell;
            public string Text;

            public bool Matches(string text) => Text == text || Text.Split(" | ").Contains(text);
        }

        static IEnumerable<Row> Rows(IEnumerable<Element> roots)
        {
            foreach (var list in Elements(roots).OfType<ListView>())
            {
                var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                if (!list.IsGroupingEnabled)
                {
                    for (var i = 0; i < items.Count; i++)
                        yield return new Row { List = list, Index = i, Cell = items[i], Text = CellText(items[i]) };
                    continue;
                }
                for (var g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    yield return new Row { List = list, Group = g, Index = -1, Text = "# " + CellText(group.HeaderContent) };
                    for (var i = 0; i < group.Count; i++)
                        yield return new Row { List = list, Group = g, Index = i, Cell = group[i], Text = CellText(group[i]) };
                }
            }
        }

        static string CellText(Cell cell)
        {
            var texts = cell is TextCell textCell ? new[] { textCell.Text, textCell.Detail }
                : Elements(new[] { ((ViewCell)cell).View }).OfType<Label>().Select(label => label.Text);
            return string.Join(" | ", texts.Where(text => !string.IsNullOrEmpty(text)));
        }

        string Screen()
        {
            if (App?.MainPage == null)
                return "(no page)\n";
            var screen = new StringBuilder();
            var page = Leaf(InView());
            screen.AppendLine($"=== {page.GetType().Name}: {page.Title}");
            if (page.ToolbarItems.Count > 0)
                screen.AppendLine("toolbar: " + string.Join(" ", page.ToolbarItems.Select(item => "[" + item.Text + "]")));
            foreach (var view in Views().AsEnumerable().Reverse())
            {
                if (view != page)
                    screen.AppendLine("--- menu");
                Render(view, screen);
            }
            foreach (var dialog in dialogs.Take(1))
            {
                if (dialog is AlertArguments alert)
                    screen.AppendLine($"ALERT {alert.Title}: {alert.Message} " + string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => "[" + b + "]")));
                if (dialog is ActionSheetArguments sheet)
                    screen.AppendLine($"SHEET {sheet.Title}: " + string.Join(" ", SheetButtons(sheet).Select(b => "[" + b + "]")));
            }
            return screen.ToString();
        }

        void Render(Page page, StringBuilder screen)
        {
            foreach (var element in Elements(new[] { page }))
            {
                names.TryGetValue(element, out var name);
                var label = element.GetType().Name + (name == null ? "" : " " + name) + ": ";
                switch (element)
                {
                    case Label l:
                        screen.AppendLine(label + l.Text);
                        break;
                    case Button b:
                        screen.AppendLine(label + "[" + b.Text + "]" + (b.IsEnabled ? "" : " (disabled)"));
                        break;
                    case InputView input:
                        var placeholder = (input as Entry)?.Placeholder;
                        var color = (input as Entry)?.TextColor ?? Color.Default;
                        screen.AppendLine(label + (string.IsNullOrEmpty(input.Text) ? "(" + placeholder + ")" : input.Text)
                            + (color == Color.Default ? "" : " (color " + color.ToHex() + ")"));
                        break;
                    case Picker p:
                        screen.AppendLine(label + p.SelectedItem);
                        break;
                    case Image i when name != null:
                        screen.AppendLine(label + (i.Source as FileImageSource)?.File);
                        break;
                    case WebView w:
                        screen.AppendLine(label + (w.Source as UrlWebViewSource)?.Url);
                        break;
                    case ListView:
                        foreach (var row in Rows(new[] { element }))
                            screen.AppendLine((row.Cell == null ? "  " : "  - ") + row.Text + (row.Cell?.IsEnabled == false ? " (disabled)" : ""));
                        break;
                }
            }
        }
    }
}
