// Stand-in for the phone (not rebuilt): starts the app's real App, creates Shell content as a
// renderer would, shows the current page as text and acts out a finger's taps, typing and swipes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Plugin.PaystackInline.Forms.Plugin;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VALTETIA.Host
{
    public sealed class Phone
    {
        sealed class Target
        {
            public string Text;
            public Action Tap;
            public IList<SwipeItem> SwipeItems;
        }

        readonly MainLoop loop;
        readonly List<Target> targets = new List<Target>();
        readonly List<object> alerts = new List<object>();
        Page shown;
        TextWriter output = Console.Out;

        public Application App { get; private set; }
        Shell Shell => (Shell)App.MainPage;

        Phone(MainLoop loop) => this.loop = loop;

        /// <summary>Sets up the platform on this thread, then creates and starts the app's own App.</summary>
        public static Phone Start()
        {
            var loop = new MainLoop();
            SynchronizationContext.SetSynchronizationContext(loop);
            var platform = new HostPlatformServices(loop);
            Device.PlatformServices = platform;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
            var phone = new Phone(loop);
            loop.WaitingOnUser = () => phone.alerts.Count > 0;
            MessagingCenter.Subscribe<Page, AlertArguments>(phone, Page.AlertSignalName, (page, args) => phone.Raise(args, $"ALERT {args.Title}: {args.Message} [{string.Join(", ", new[] { args.Accept, args.Cancel }.Where(b => b != null))}]"));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(phone, Page.ActionSheetSignalName, (page, args) => phone.Raise(args, $"ACTIONSHEET {args.Title} [{string.Join(", ", new[] { args.Cancel, args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null))}]"));
            phone.Capture(() =>
            {
                phone.App = new VALTETIA.Mobile.App();
                // As on a phone, an animated push or pop finishes after the call that asked for it.
                foreach (var section in phone.Shell.Items.SelectMany(i => i.Items))
                    ((IShellSectionController)section).NavigationRequested += (sender, args) => args.Task = args.Animated ? phone.NextTurn() : null;
                // Set by hand here; on a phone the platform sets IsPlatformEnabled on a page only
                // when it attaches a renderer to it.
                phone.App.MainPage.IsPlatformEnabled = true;
                phone.App.SendStart();
                phone.App.MainPage.SendAppearing();
            });
            return phone;
        }

        System.Threading.Tasks.Task<bool> NextTurn()
        {
            var done = new System.Threading.Tasks.TaskCompletionSource<bool>();
            loop.Post(_ => done.SetResult(true), null);
            return done.Task;
        }

        void Raise(object args, string text)
        {
            alerts.Add(args);
            output.WriteLine(text.Replace("\n", " "));
        }

        void Capture(Action action)
        {
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                loop.Pump(TimeSpan.FromMilliseconds(50), TimeSpan.FromSeconds(5));
                action();
                loop.Pump(TimeSpan.FromMilliseconds(400), TimeSpan.FromSeconds(15));
                Render();
            }
            catch (Exception ex)
            {
                output.WriteLine("CRASH " + ex.GetBaseException().Message);
                Console.Error.WriteLine(ex);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>Waits for work of the app's own on the main thread, running what it posts meanwhile.</summary>
        public T Wait<T>(System.Threading.Tasks.Task<T> task)
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            while (!task.IsCompleted)
            {
                if (DateTime.UtcNow > until)
                    throw new TimeoutException("The app's work did not finish");
                loop.Pump(TimeSpan.FromMilliseconds(20), TimeSpan.FromMilliseconds(100));
            }
            return task.GetAwaiter().GetResult();
        }

        /// <summary>Runs one command and returns what the phone showed.</summary>
        public string Run(string command)
        {
            var writer = new StringWriter();
            output = writer;
            try { Execute(command); }
            finally { output = Console.Out; }
            return writer.ToString();
        }

        public void Execute(string command)
        {
            var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            var verb = words[0].ToLowerInvariant();
            var rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            output.WriteLine("> " + command.Trim());
            Capture(() =>
            {
                switch (verb)
                {
                    case "show": ShowFlyout(); break;
                    case "go": Shell.GoToAsync("//" + rest); Shell.FlyoutIsPresented = false; break;
                    case "tap": Find(rest)?.Tap(); break;
                    case "swipe": Swipe(rest); break;
                    case "type": Type(rest); break;
                    case "pick": Pick(rest); break;
                    case "pull": Pull(); break;
                    case "back": Back(); break;
                    case "answer": Answer(rest); break;
                    default: output.WriteLine("UNKNOWN COMMAND " + verb); break;
                }
            });
        }

        IEnumerable<ShellItem> FlyoutItems => Shell.Items.Where(i => i.FlyoutItemIsVisible && !string.IsNullOrEmpty(i.Title));

        void ShowFlyout() => output.WriteLine("FLYOUT " + string.Join(" | ", FlyoutItems.Select(i => i.Title)));

        Target Find(string text, Func<Target, bool> fits = null)
        {
            var candidates = targets.Where(fits ?? (t => true)).ToList();
            var found = candidates.FirstOrDefault(t => string.Equals(t.Text, text, StringComparison.OrdinalIgnoreCase))
                ?? candidates.FirstOrDefault(t => t.Text != null && t.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            if (found == null)
                output.WriteLine("NOT FOUND " + text);
            return found;
        }

        void Swipe(string rest)
        {
            var at = rest.LastIndexOf(' ');
            var n = 0;
            var target = at > 0 && int.TryParse(rest.Substring(at + 1), out n) ? Find(rest.Substring(0, at), t => t.SwipeItems?.Count > 0) : null;
            if (target?.SwipeItems == null || n < 1 || n > target.SwipeItems.Count)
            {
                output.WriteLine("NO SWIPE ITEM " + rest);
                return;
            }
            ((IMenuItemController)target.SwipeItems[n - 1]).Activate();
        }

        void Type(string rest)
        {
            // Text is set straight on the first InputView whose placeholder begins the command.
            // Unlike typing on a phone, the view is never focused, and no Completed event follows.
            foreach (var entry in Views(CurrentPage()).OfType<InputView>())
            {
                var name = entry is Entry e ? e.Placeholder : ((Editor)entry).Placeholder;
                if (!string.IsNullOrEmpty(name) && rest.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase))
                {
                    entry.Text = rest.Substring(name.Length + 1);
                    return;
                }
                if (!string.IsNullOrEmpty(name) && string.Equals(rest, name, StringComparison.OrdinalIgnoreCase))
                {
                    entry.Text = string.Empty;
                    return;
                }
            }
            output.WriteLine("NO ENTRY " + rest);
        }

        void Pick(string rest)
        {
            foreach (var picker in Views(CurrentPage()).OfType<Picker>())
            {
                var name = picker.Title ?? string.Empty;
                if (name.Length > 0 && rest.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase))
                {
                    var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, rest.Substring(name.Length + 1), StringComparison.OrdinalIgnoreCase)));
                    if (index >= 0)
                    {
                        picker.SelectedIndex = index;
                        return;
                    }
                }
            }
            output.WriteLine("NO PICKER ITEM " + rest);
        }

        void Pull()
        {
            var refresh = Views(CurrentPage()).OfType<RefreshView>().FirstOrDefault();
            if (refresh == null)
                output.WriteLine("NOTHING TO PULL");
            else
                refresh.SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
        }

        void Back()
        {
            // Pops directly. Unlike the hardware back button on Android, the page's
            // OnBackButtonPressed is never asked, so it cannot cancel the pop.
            if (Shell.Navigation.ModalStack.Count > 0)
                Shell.Navigation.PopModalAsync();
            else if (Shell.Navigation.NavigationStack.Count > 1)
                Shell.Navigation.PopAsync();
            else
                output.WriteLine("NOTHING TO GO BACK TO");
        }

        void Answer(string button)
        {
            var args = alerts.LastOrDefault();
            if (args is AlertArguments alert && (button.Equals(alert.Accept, StringComparison.OrdinalIgnoreCase) || button.Equals(alert.Cancel, StringComparison.OrdinalIgnoreCase)))
                alert.SetResult(button.Equals(alert.Accept, StringComparison.OrdinalIgnoreCase));
            else if (args is ActionSheetArguments sheet)
                sheet.SetResult(button);
            else
            {
                output.WriteLine("NO ALERT WITH " + button);
                return;
            }
            alerts.Remove(args);
        }

        /// <summary>The page on top: a modal page, else the Shell section's pushed page, else its content (created as a renderer would).</summary>
        public Page CurrentPage()
        {
            var modal = Shell.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
                return modal is NavigationPage navigation ? navigation.CurrentPage : modal;
            var section = Shell.CurrentItem?.CurrentItem;
            if (section == null)
                return Shell;
            var stack = section.Stack;
            if (stack.Count > 1)
                return stack[stack.Count - 1];
            return (Page)((IShellContentController)section.CurrentItem).GetOrCreateContent();
        }

        static IEnumerable<Element> Views(Element root)
        {
            yield return root;
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
                foreach (var view in Views(child))
                    yield return view;
        }

        void Render()
        {
            // A page shown for the first time gets Appearing; what that starts may show another.
            var page = CurrentPage();
            // At most three pages get Appearing for each command. A phone sends it to every page
            // that comes on screen, however many follow one another.
            for (var tries = 0; tries < 3 && page != shown; tries++)
            {
                shown?.SendDisappearing();
                shown = page;
                page.IsPlatformEnabled = true;
                page.SendAppearing();
                loop.Pump(TimeSpan.FromMilliseconds(400), TimeSpan.FromSeconds(15));
                page = CurrentPage();
            }
            targets.Clear();
            // The flyout's menu items (Logout) can be tapped from any page.
            foreach (var item in FlyoutItems.Where(i => i is IMenuItemController))
                targets.Add(new Target { Text = item.Title, Tap = ((IMenuItemController)item).Activate });
            output.WriteLine($"== {page.GetType().Name}: {page.Title}");
            RenderElement(page, null, null);
            foreach (var args in alerts)
                output.WriteLine(args is AlertArguments a ? $"ALERT (waiting) {a.Title}: {a.Message?.Replace("\n", " ")} [{string.Join(", ", new[] { a.Accept, a.Cancel }.Where(b => b != null))}]" : "ACTIONSHEET (waiting)");
        }

        /// <summary>Writes one element and its children; inside a list row, the row's texts are gathered instead.</summary>
        void RenderElement(Element element, List<string> row, string rowName)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        text = text.Replace("\n", " ").Trim();
                        Show("LABEL", text, row, rowName, TapOf(label));
                    }
                    return;
                case Button button:
                    Show("BUTTON", string.IsNullOrEmpty(button.Text) ? IconName(button.ImageSource) : button.Text, null, rowName, () => ((IButtonController)button).SendClicked());
                    return;
                case ImageButton imageButton:
                    Show("BUTTON", IconName(imageButton.Source), null, rowName, () => ((IButtonController)imageButton).SendClicked());
                    return;
                case Image image:
                    var imageTap = TapOf(image);
                    if (imageTap != null)
                        Show("IMAGE", IconName(image.Source), null, rowName, imageTap);
                    return;
                case Xamarin.CommunityToolkit.UI.Views.AvatarView avatar:
                    Show("AVATAR", avatar.Text, null, rowName, TapOf(avatar));
                    return;
                case Entry entry:
                    Show("ENTRY", $"{entry.Placeholder} = {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "***" : entry.Text)}", null, rowName, null);
                    return;
                case Picker picker:
                    Show("PICKER", $"{picker.Title}: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")} [{string.Join(", ", picker.Items)}]", null, rowName, null);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        output.WriteLine("BUSY");
                    return;
                case WebView web:
                    // Nothing is loaded here, unlike in a phone's WebView. Only the address is
                    // written, so the Navigating and Navigated events never fire.
                    output.WriteLine("WEB " + (web.Source as UrlWebViewSource)?.Url);
                    return;
                case PaystackWebView payment:
                    output.WriteLine("PAYMENT " + payment.Data);
                    Show("BUTTON", "Close payment", null, rowName, payment.Close);
                    return;
                case ListView list:
                    RenderItems(list, list.ItemsSource, list.ItemTemplate, null);
                    return;
                case ItemsView items:
                    RenderItems(items, items.ItemsSource, items.ItemTemplate, items.EmptyView as View);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                RenderElement(child, row, rowName);
        }

        void RenderItems(VisualElement list, IEnumerable source, DataTemplate template, View emptyView)
        {
            // Every row is built from the template at once. A phone's ListView or CollectionView
            // creates rows only as they scroll into view, so a long list shows rows here that a
            // phone would not yet have created.
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0)
            {
                if (emptyView != null)
                    RenderElement(emptyView, null, null);
                return;
            }
            for (int index = 0; index < items.Count; index++)
            {
                var item = items[index];
                var itemTemplate = template is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : template;
                var content = itemTemplate?.CreateContent();
                if (content is ViewCell cell)
                {
                    cell.BindingContext = item;
                    content = cell.View;
                }
                var view = content as View;
                if (view == null)
                {
                    output.WriteLine($"ROW {index + 1}: {item}");
                    continue;
                }
                view.BindingContext = item;
                var rowName = (index + 1).ToString();
                var texts = new List<string>();
                var position = index;
                Action select = list switch
                {
                    ListView listView => () => listView.NotifyRowTapped(position, null),
                    CarouselView carousel => () => carousel.CurrentItem = item,
                    SelectableItemsView selectable => () => selectable.SelectedItem = item,
                    _ => null
                };
                var writer = output;
                var rowOutput = new StringWriter();
                output = rowOutput;
                try { RenderElement(view, texts, rowName); }
                finally { output = writer; }
                var rowText = string.Join(" | ", texts);
                output.WriteLine($"ROW {rowName}: {rowText}");
                output.Write(rowOutput);
                var carouselItem = list as CarouselView;
                // A finger reaches a carousel card's buttons only once that card is shown.
                if (carouselItem != null)
                    foreach (var target in targets.Where(t => t.Text.StartsWith(rowName + ":")).ToList())
                    {
                        var tap = target.Tap;
                        target.Tap = () => { carouselItem.CurrentItem = item; tap(); };
                    }
                targets.Add(new Target { Text = rowText, Tap = select, SwipeItems = SwipeItemsOf(view) });
            }
        }

        static IList<SwipeItem> SwipeItemsOf(Element view) =>
            Views(view).OfType<SwipeView>().SelectMany(s => (s.RightItems ?? new SwipeItems()).Concat(s.LeftItems ?? new SwipeItems())).OfType<SwipeItem>().ToList();

        void Show(string kind, string text, List<string> row, string rowName, Action tap)
        {
            if (row != null && kind == "LABEL")
                row.Add(text);
            var name = rowName == null ? text : rowName + ":" + text;
            if (row == null || kind != "LABEL" || tap != null)
                output.WriteLine($"{(rowName == null ? "" : "  ")}{kind} {name}");
            if (tap != null)
                targets.Add(new Target { Text = name, Tap = tap });
        }

        /// <summary>What a finger on this view runs: its own or an ancestor's tap gesture or touch command.</summary>
        static Action TapOf(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer gesture)
                    return () => gesture.SendTapped(view);
                var command = TouchEffect.GetCommand(e);
                if (command != null)
                {
                    var parameter = TouchEffect.GetCommandParameter(e);
                    return () => command.Execute(parameter);
                }
            }
            return null;
        }

        static string IconName(ImageSource source) => source switch
        {
            FontImageSource font when !string.IsNullOrEmpty(font.Glyph) => "icon-" + string.Concat(font.Glyph.Select(c => ((int)c).ToString("x"))),
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            _ => "icon"
        };
    }
}
