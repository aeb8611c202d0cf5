// Stand-in for the phone's screen and a finger on it: finds what a person sees on the current page
// (the visible controls in visual-tree order, each named by its x:Name) and prints it, and does what
// a tap, typing or a pick does to a control, through the control's own events and commands.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace PhoneHost;

internal sealed class Screen
{
    private readonly Phone _phone;
    private readonly Dictionary<Element, string> _names = new(ReferenceEqualityComparer.Instance);
    private readonly HashSet<Element> _learned = new(ReferenceEqualityComparer.Instance);

    public Screen(Phone phone) => _phone = phone;

    // ---- what is shown -------------------------------------------------------------------------

    /// <summary>The page a person sees: the top modal page, else the window's page, down through
    /// Shell, NavigationPage, TabbedPage and FlyoutPage to the one shown.</summary>
    public static Page CurrentPage(Window window)
    {
        if (window == null) return null;
        var modal = window.Navigation.ModalStack;
        return Leaf(modal.Count > 0 ? modal[^1] : window.Page);
    }

    private static Page Leaf(Page page)
    {
        switch (page)
        {
            case Shell shell:
                return shell.CurrentPage == null ? shell : Leaf(shell.CurrentPage);
            case NavigationPage nav:
                return nav.CurrentPage == null ? nav : Leaf(nav.CurrentPage);
            case TabbedPage tabs:
                return tabs.CurrentPage == null ? tabs : Leaf(tabs.CurrentPage);
            case FlyoutPage flyout:
                return flyout.Detail == null ? flyout : Leaf(flyout.Detail);
            default:
                return page;
        }
    }

    public static Shell ShownShell(Window window) => window?.Page as Shell;

    /// <summary>Every page the window holds (for handlers): its page, modal pages, stacks, tabs, Shell content.</summary>
    public static IEnumerable<Page> PagesOf(Window window)
    {
        var result = new List<Page>();
        void Add(Page p)
        {
            if (p == null || result.Contains(p)) return;
            result.Add(p);
            switch (p)
            {
                case Shell shell:
                    foreach (var item in shell.Items)
                        foreach (var section in item.Items)
                        {
                            foreach (var content in section.Items)
                                Add(((IShellContentController)content).Page);
                            foreach (var pushed in section.Stack) Add(pushed);
                            foreach (var modal in section.Navigation.ModalStack) Add(modal);
                        }
                    break;
                case NavigationPage nav:
                    foreach (var child in nav.Navigation.NavigationStack) Add(child);
                    break;
                case TabbedPage tabs:
                    foreach (var child in tabs.Children) Add(child);
                    break;
                case FlyoutPage flyout:
                    Add(flyout.Flyout);
                    Add(flyout.Detail);
                    break;
            }
        }
        Add(window.Page);
        foreach (var modal in window.Navigation.ModalStack) Add(modal);
        return result;
    }

    public static string PageLine(Page page) =>
        page == null ? "[page] (none)" : "[page] " + (string.IsNullOrEmpty(page.Title) ? "" : page.Title + " ") + "(" + page.GetType().Name + ")";

    public void Show()
    {
        var page = CurrentPage(_phone.Window);
        _phone.Print(PageLine(page));
        if (page == null) return;

        string tabs = TabsLine(page);
        if (tabs != null) _phone.Print(tabs);
        var toolbar = page.ToolbarItems.Select(t => (t.Text ?? NameOf(t) ?? "(icon)") + (t.IsEnabled ? "" : " (disabled)")).ToList();
        if (toolbar.Count > 0) _phone.Print("toolbar: " + string.Join(" | ", toolbar));
        if (page is Shell) return;

        foreach (var e in Walk(page))
        {
            if (e.List != null) continue; // inside a list item: printed with its list
            foreach (var line in Lines(e.Element)) _phone.Print(line);
        }
    }

    private string TabsLine(Page page)
    {
        // A TabbedPage above the page, else the tabs of the Shell's current item.
        for (Element p = page; p != null; p = p.Parent)
        {
            if (p is TabbedPage tp)
                return "tabs" + (string.IsNullOrEmpty(tp.Title) ? "" : " (" + tp.Title + ")") + ": "
                    + string.Join(" | ", tp.Children.Select(c => (c == tp.CurrentPage ? "*" : "") + c.Title));
        }
        if (ShownShell(_phone.Window) is Shell shell && _phone.Window.Navigation.ModalStack.Count == 0 && shell.CurrentItem != null)
        {
            var sections = shell.CurrentItem.Items.Where(s => s.IsVisible).ToList();
            var parts = new List<string>();
            if (sections.Count > 1)
                parts.Add("tabs: " + string.Join(" | ", sections.Select(s => (s == shell.CurrentItem.CurrentItem ? "*" : "") + s.Title)));
            var contents = shell.CurrentItem.CurrentItem?.Items.Where(c => c.IsVisible).ToList();
            if (contents != null && contents.Count > 1)
                parts.Add("top tabs: " + string.Join(" | ", contents.Select(c => (c == shell.CurrentItem.CurrentItem.CurrentItem ? "*" : "") + c.Title)));
            return parts.Count == 0 ? null : string.Join("\n", parts);
        }
        return null;
    }

    // ---- the visual tree -----------------------------------------------------------------------

    internal sealed record Seen(Element Element, Element List, int Index);

    /// <summary>Visible elements in visual-tree order; the contents of list items follow their list.</summary>
    private List<Seen> Walk(Element root)
    {
        var result = new List<Seen>();
        if (root == null) return result;
        Learn(root);
        Visit(root, null, -1, result);
        return result;
    }

    private void Visit(Element e, Element list, int index, List<Seen> result)
    {
        // Only IsVisible hides an element here. Controls that are scrolled out of view, covered or
        // at Opacity 0 still count as shown, unlike on a device screen.
        if (e is VisualElement ve && !ve.IsVisible) return;
        Learn(e);
        result.Add(new Seen(e, list, index));
        if (e is ItemsView || e is ListView)
        {
            var items = Items(e);
            for (int i = 0; i < items.Count; i++)
                if (items[i].View != null) Visit(items[i].View, e, i, result);
            return;
        }
        if (IsLeaf(e)) return;
        foreach (var child in Children(e)) Visit(child, list, index, result);
    }

    /// <summary>What is on screen inside an element (a SwipeView's items show only when swiped).</summary>
    private static IEnumerable<Element> Children(Element e)
    {
        if (e is SwipeView sv) return sv.Content == null ? Array.Empty<Element>() : new Element[] { sv.Content };
        return e is IVisualTreeElement vte ? vte.GetVisualChildren().OfType<Element>() : Array.Empty<Element>();
    }

    private static bool IsLeaf(Element e) => e is Label || e is Button || e is ImageButton || e is InputView || e is Picker
        || e is DatePicker || e is TimePicker || e is CheckBox || e is Switch || e is RadioButton || e is Slider || e is Stepper
        || e is ProgressBar || e is ActivityIndicator || e is Image || e is WebView || e is BoxView || e is SearchBar
        || e is Microsoft.Maui.Controls.Shapes.Shape || e is IndicatorView || CheckedProperty(e) != null;

    /// <summary>Names from the x:Name fields of the page and of custom views (the field name), else StyleId.</summary>
    private void Learn(Element e)
    {
        var type = e.GetType();
        if (type.Assembly == typeof(Element).Assembly || !_learned.Add(e)) return;
        for (var t = type; t != null && t.Assembly != typeof(Element).Assembly && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!typeof(Element).IsAssignableFrom(f.FieldType) || f.Name.Contains('<')) continue;
                if (f.GetValue(e) is Element value && !_names.ContainsKey(value)) _names[value] = f.Name;
            }
        }
    }

    public string NameOf(Element e)
    {
        if (_names.TryGetValue(e, out var n)) return n;
        if (!string.IsNullOrEmpty(e.StyleId)) return e.StyleId;
        if (!string.IsNullOrEmpty(e.AutomationId)) return e.AutomationId;
        return null;
    }

    // ---- list items ----------------------------------------------------------------------------

    internal sealed record Item(object Data, Element View, string Text, int Group, int InGroup, string GroupHeader);

    private sealed class Realized
    {
        public object Source;
        public object Template;
        public List<object> Data;
        public List<Item> Items;
    }

    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Element, Realized> Cache = new();

    /// <summary>The items of a CollectionView/CarouselView/ListView, each realized from its template
    /// with the item as BindingContext (as the platform's list does for what it shows).</summary>
    private List<Item> Items(Element list)
    {
        if (list is ListView lv) return ListViewItems(lv);
        var iv = (ItemsView)list;
        var data = new List<object>();
        var groups = new List<(int group, int inGroup, object header)>();
        bool grouped = iv is GroupableItemsView g && g.IsGrouped;
        int gi = 0;
        foreach (var x in iv.ItemsSource ?? Array.Empty<object>())
        {
            if (grouped && x is IEnumerable inner && x is not string)
            {
                int k = 0;
                foreach (var y in inner) { data.Add(y); groups.Add((gi, k++, x)); }
                gi++;
            }
            else { data.Add(x); groups.Add((0, data.Count - 1, null)); }
        }
        var template = iv.ItemTemplate;
        if (Cache.TryGetValue(list, out var r) && ReferenceEquals(r.Source, iv.ItemsSource) && ReferenceEquals(r.Template, template)
            && r.Data.Count == data.Count && r.Data.Zip(data).All(p => ReferenceEquals(p.First, p.Second) || Equals(p.First, p.Second)))
        {
            return r.Items;
        }
        if (r != null)
            foreach (var old in r.Items)
                if (old.View != null && old.View.Parent == list) list.RemoveLogicalChild(old.View);

        var items = new List<Item>();
        // Every item is realized at once, unlike a device's CollectionView or ListView, which
        // create views only for the rows on screen. The views made here are reused while the
        // source, template and data stay the same.
        for (int i = 0; i < data.Count; i++)
        {
            Element view = null;
            if (template != null)
            {
                var t = template is DataTemplateSelector sel ? sel.SelectTemplate(data[i], list) : template;
                var content = t?.CreateContent();
                view = content as View ?? (content as ViewCell)?.View;
                if (view != null)
                {
                    view.BindingContext = data[i];
                    list.AddLogicalChild(view);
                }
            }
            string header = groups[i].header == null ? null : (groups[i].inGroup == 0 ? HeaderText(iv, groups[i].header) : null);
            items.Add(new Item(data[i], view, view == null ? Convert.ToString(data[i], CultureInfo.InvariantCulture) : null,
                groups[i].group, groups[i].inGroup, header));
        }
        Cache.AddOrUpdate(list, new Realized { Source = iv.ItemsSource, Template = template, Data = data, Items = items });
        return items;
    }

    private string HeaderText(ItemsView iv, object group)
    {
        if (iv is GroupableItemsView g && g.GroupHeaderTemplate != null && g.GroupHeaderTemplate.CreateContent() is View v)
        {
            v.BindingContext = group;
            return string.Join(" | ", Texts(v));
        }
        return Convert.ToString(group, CultureInfo.InvariantCulture);
    }

    private List<Item> ListViewItems(ListView lv)
    {
        var items = new List<Item>();
        var templated = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
        if (lv.IsGroupingEnabled)
        {
            for (int g = 0; g < templated.Count; g++)
            {
                var group = templated.GetGroup(g);
                string header = templated[g] is Cell hc ? string.Join(" | ", CellTexts(hc)) : null;
                for (int k = 0; k < group.Count; k++)
                {
                    var cell = group[k];
                    items.Add(new Item(cell.BindingContext, cell, null, g, k, k == 0 ? header : null));
                }
            }
        }
        else
        {
            for (int i = 0; i < templated.Count; i++)
            {
                var cell = templated[i];
                items.Add(new Item(cell.BindingContext, cell, null, 0, i, null));
            }
        }
        return items;
    }

    private IEnumerable<string> CellTexts(Cell cell) => cell switch
    {
        TextCell tc => new[] { tc.Text, tc.Detail }.Where(s => !string.IsNullOrEmpty(s)),
        SwitchCell sc => new[] { sc.Text, sc.On ? "on" : "off" },
        EntryCell ec => new[] { ec.Label, Quote(ec.Text) },
        ViewCell vc when vc.View != null => Texts(vc.View),
        _ => new[] { Convert.ToString(cell.BindingContext, CultureInfo.InvariantCulture) },
    };

    private string ItemText(Item item)
    {
        if (item.Text != null) return item.Text;
        if (item.View is Cell cell) return string.Join(" | ", CellTexts(cell));
        return string.Join(" | ", Texts(item.View));
    }

    /// <summary>The texts a person reads in a piece of the screen, in order.</summary>
    private IEnumerable<string> Texts(Element root)
    {
        var texts = new List<string>();
        void Go(Element e)
        {
            if (e is VisualElement ve && !ve.IsVisible) return;
            string v = e switch
            {
                Label l => LabelText(l),
                Button b => "[" + b.Text + "]",
                ImageButton => null,
                Entry en => Quote(en.Text),
                Editor ed => Quote(ed.Text),
                CheckBox cb => cb.IsChecked ? "[x]" : "[ ]",
                Switch sw => sw.IsToggled ? "on" : "off",
                RadioButton rb => (rb.IsChecked ? "(o) " : "( ) ") + ContentText(rb.Content),
                _ => GenericText(e),
            };
            if (!string.IsNullOrWhiteSpace(v)) texts.Add(OneLine(v));
            if (e is ItemsView || e is ListView)
            {
                foreach (var item in Items(e)) texts.Add(ItemText(item));
                return;
            }
            if (IsLeaf(e)) return;
            foreach (var c in Children(e)) Go(c);
        }
        Go(root);
        return texts;
    }

    // ---- one control, as lines -----------------------------------------------------------------

    private IEnumerable<string> Lines(Element e)
    {
        string name = NameOf(e) ?? "-";
        string kind = e.GetType().Name;
        bool tap = HasTap(e);
        string value = Value(e);
        if (e is ItemsView || e is ListView)
        {
            var items = Items(e);
            object selected = e is SelectableItemsView s ? s.SelectedItem : (e as ListView)?.SelectedItem;
            IList many = (e as SelectableItemsView)?.SelectedItems as IList;
            yield return name + " " + kind + ": " + items.Count + (items.Count == 1 ? " item" : " items");
            if (items.Count == 0 && e is ItemsView iv && iv.EmptyView != null)
                yield return "  (empty) " + (iv.EmptyView is string es ? es : iv.EmptyView is View ev ? string.Join(" | ", Texts(ev)) : iv.EmptyView.ToString());
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].GroupHeader != null) yield return "  group: " + items[i].GroupHeader;
                bool isSel = (selected != null && Equals(items[i].Data, selected)) || (many != null && many.Contains(items[i].Data));
                yield return "  [" + i + "]" + (isSel ? "*" : "") + " " + ItemText(items[i]);
            }
            yield break;
        }
        if (e is Picker picker)
        {
            yield return name + " " + kind + ": " + (string.IsNullOrEmpty(picker.Title) ? "" : "(" + picker.Title + ") ")
                + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(none)")
                + Disabled(picker);
            for (int i = 0; i < picker.Items.Count; i++)
                yield return "  [" + i + "]" + (i == picker.SelectedIndex ? "*" : "") + " " + picker.Items[i];
            yield break;
        }
        if (value == null && !tap) yield break;
        if (value == null && NameOf(e) == null && !tap) yield break;
        yield return name + " " + kind + (tap ? " (tap)" : "") + (value == null ? "" : ": " + value);
    }

    private string Value(Element e) => e switch
    {
        Label l => OneLine(LabelText(l)) ?? "",
        Button b => "[" + b.Text + "]" + Disabled(b),
        ImageButton ib => "[image " + SourceText(ib.Source) + "]" + Disabled(ib),
        SearchBar sb => Quote(sb.Text) + Hint(sb.Text, sb.Placeholder) + Disabled(sb),
        Entry en => Quote(en.Text) + Hint(en.Text, en.Placeholder) + (en.IsPassword ? " (password)" : "") + (en.IsReadOnly ? " (read-only)" : "") + Disabled(en),
        Editor ed => Quote(ed.Text) + Hint(ed.Text, ed.Placeholder) + (ed.IsReadOnly ? " (read-only)" : "") + Disabled(ed),
        DatePicker dp => (dp.Date is DateTime d ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "(none)") + Disabled(dp),
        TimePicker tp => (tp.Time is TimeSpan t ? t.ToString(@"hh\:mm", CultureInfo.InvariantCulture) : "(none)") + Disabled(tp),
        CheckBox cb => (cb.IsChecked ? "[x]" : "[ ]") + Disabled(cb),
        Switch sw => (sw.IsToggled ? "on" : "off") + Disabled(sw),
        RadioButton rb => (rb.IsChecked ? "(o) " : "( ) ") + ContentText(rb.Content) + (string.IsNullOrEmpty(rb.GroupName) ? "" : " (group " + rb.GroupName + ")") + Disabled(rb),
        Slider s => s.Value.ToString(CultureInfo.InvariantCulture),
        Stepper s => s.Value.ToString(CultureInfo.InvariantCulture),
        ProgressBar p => p.Progress.ToString(CultureInfo.InvariantCulture),
        ActivityIndicator a => a.IsRunning ? "running" : "stopped",
        Image i => SourceText(i.Source),
        WebView w => WebText(w.Source),
        _ => GenericText(e),
    };

    private static string GenericText(Element e)
    {
        var check = CheckedProperty(e);
        var textProp = e.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance);
        string text = textProp?.PropertyType == typeof(string) ? textProp.GetValue(e) as string : null;
        if (check != null) return ((bool)check.GetValue(e) ? "[x]" : "[ ]") + (string.IsNullOrEmpty(text) ? "" : " " + text);
        if (e is Layout || e is ContentView || e is ScrollView || e is Border || e is Page) return null;
        return string.IsNullOrEmpty(text) ? null : OneLine(text);
    }

    /// <summary>A custom control's bool IsChecked (InputKit-style check boxes and radio buttons).</summary>
    private static PropertyInfo CheckedProperty(Element e)
    {
        if (e is CheckBox || e is RadioButton) return null;
        var p = e.GetType().GetProperty("IsChecked", BindingFlags.Public | BindingFlags.Instance);
        return p != null && p.PropertyType == typeof(bool) && p.CanWrite ? p : null;
    }

    private static string LabelText(Label l) =>
        l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

    private string ContentText(object content) => content switch
    {
        null => "",
        string s => s,
        View v => string.Join(" | ", Texts(v)),
        _ => content.ToString(),
    };

    private static string SourceText(ImageSource source) => source switch
    {
        null => "(none)",
        FileImageSource f => f.File,
        UriImageSource u => u.Uri?.ToString(),
        FontImageSource f => "font " + f.Glyph,
        StreamImageSource => "(stream)",
        _ => source.ToString(),
    };

    private static string WebText(WebViewSource source) => source switch
    {
        null => "(none)",
        UrlWebViewSource u => u.Url,
        HtmlWebViewSource h => "html: " + Shorten(OneLine(h.Html), 300),
        _ => source.ToString(),
    };

    private static string Shorten(string s, int max) => s == null || s.Length <= max ? s : s.Substring(0, max) + "...";
    private static string OneLine(string s) => s == null ? null : string.Join(" ", s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
    private static string Quote(string s) => "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
    private static string Hint(string text, string placeholder) => string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(placeholder) ? " (" + placeholder + ")" : "";
    private static string Disabled(VisualElement v) => v.IsEnabled ? "" : " (disabled)";

    private static bool HasTap(Element e) => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    // ---- finding what a command names ----------------------------------------------------------

    /// <summary>The text a person would call a control by.</summary>
    private string CallText(Element e) => e switch
    {
        Label l => OneLine(LabelText(l)),
        Button b => b.Text,
        ImageButton ib => SourceText(ib.Source),
        RadioButton rb => ContentText(rb.Content),
        Entry en => en.Placeholder,
        Editor ed => ed.Placeholder,
        SearchBar sb => sb.Placeholder,
        Picker p => p.Title,
        _ => e.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance)?.GetValue(e) as string,
    };

    /// <summary>Visible controls called by the first words of `what` (x:Name first, then their
    /// text), in screen order, taking as few words as match; `rest` is the text after them.</summary>
    private List<Seen> Find(Element page, string what, Func<Element, bool> accept, out string rest)
    {
        var seen = Walk(page).Where(s => accept(s.Element)).ToList();
        rest = "";
        int end = 0;
        while (end < what.Length)
        {
            // the next word boundary
            while (end < what.Length && what[end] == ' ') end++;
            while (end < what.Length && what[end] != ' ') end++;
            var hits = Match(seen, what.Substring(0, end).Trim());
            if (hits.Count > 0)
            {
                rest = end < what.Length ? what.Substring(end + 1) : "";
                return hits;
            }
        }
        return new List<Seen>();
    }

    private List<Seen> Match(List<Seen> seen, string key)
    {
        if (key.Length == 0) return new List<Seen>();
        var byName = seen.Where(s => NameOf(s.Element) == key).ToList();
        if (byName.Count == 0) byName = seen.Where(s => string.Equals(NameOf(s.Element), key, StringComparison.OrdinalIgnoreCase)).ToList();
        if (byName.Count > 0) return byName;
        return seen.Where(s => string.Equals(CallText(s.Element)?.Trim(), key, StringComparison.OrdinalIgnoreCase)).ToList();
    }

    /// <summary>Resolves "NAME [TEXT]" or "NAME N" (the N-th, from 0, of several called NAME) to one
    /// control; prints why not when it cannot (unless quiet).</summary>
    private Seen FindOne(Element page, string what, Func<Element, bool> accept, string kinds, out string rest, bool quiet = false)
    {
        rest = "";
        what = what.Trim();
        if (what.Length == 0)
        {
            if (!quiet) _phone.Print("[host] say which " + kinds);
            return null;
        }
        var hits = Find(page, what, accept, out rest);
        int n = 0;
        int space = what.LastIndexOf(' ');
        if (hits.Count == 0 && space > 0 && int.TryParse(what.Substring(space + 1), out n))
        {
            hits = Match(Walk(page).Where(s => accept(s.Element)).ToList(), what.Substring(0, space).Trim());
            rest = "";
        }
        else if (hits.Count > 1 && int.TryParse(rest.Trim(), out n))
            rest = "";
        if (hits.Count == 0)
        {
            if (!quiet) _phone.Print("[host] no " + kinds + " \"" + what + "\" on this page");
            return null;
        }
        if (n < 0 || n >= hits.Count)
        {
            if (!quiet) _phone.Print("[host] only " + hits.Count + " of \"" + what + "\" on this page");
            return null;
        }
        return hits[n];
    }

    private Page Page()
    {
        var page = CurrentPage(_phone.Window);
        if (page == null) _phone.Print("[host] no page is shown");
        return page;
    }

    // ---- commands ------------------------------------------------------------------------------

    public void Type(string args)
    {
        var page = Page();
        if (page == null) return;
        var hit = FindOne(page, args, e => e is InputView, "entry", out string text);
        if (hit == null) return;
        var ve = (VisualElement)hit.Element;
        if (!ve.IsEnabled) { _phone.Print("[host] " + Who(hit) + " is disabled"); return; }
        if (hit.Element is InputView iv && iv.IsReadOnly) { _phone.Print("[host] " + Who(hit) + " is read-only"); return; }
        if (hit.Element is InputView { MaxLength: >= 0 } limited && text.Length > limited.MaxLength)
            text = text.Substring(0, limited.MaxLength);
        // A single Text assignment stands in for typing, so TextChanged fires once with the whole
        // text rather than once per keystroke as on a device.
        ve.Focus();
        ((InputView)hit.Element).Text = text;
        ve.Unfocus();
    }

    public void Enter(string args)
    {
        var page = Page();
        if (page == null) return;
        var hit = FindOne(page, args, e => e is Entry || e is SearchBar, "entry", out _);
        if (hit == null) return;
        if (hit.Element is Entry en) en.SendCompleted();
        else ((SearchBar)hit.Element).OnSearchButtonPressed();
    }

    public void Tap(string args)
    {
        var page = Page();
        if (page == null) return;
        // A toolbar item of the page, by its text.
        var tool = page.ToolbarItems.FirstOrDefault(t => string.Equals(t.Text, args, StringComparison.OrdinalIgnoreCase) || NameOf(t) == args);
        if (tool != null)
        {
            if (!tool.IsEnabled) { _phone.Print("[host] " + tool.Text + " is disabled"); return; }
            ((IMenuItemController)tool).Activate();
            return;
        }
        var hit = FindOne(page, args, e => e is VisualElement, "control", out _, quiet: true);
        if (hit != null) { TapElement(hit); return; }
        // A swipe item of a SwipeView, or a context action of a list cell, by its text.
        var menus = MenuItemsOn(page).ToList();
        string key = args;
        int n = 0;
        var found = menus.Where(m => string.Equals(m.Text?.Trim(), key, StringComparison.OrdinalIgnoreCase)).ToList();
        int sp = args.LastIndexOf(' ');
        if (found.Count == 0 && sp > 0 && int.TryParse(args.Substring(sp + 1), out n))
        {
            key = args.Substring(0, sp).Trim();
            found = menus.Where(m => string.Equals(m.Text?.Trim(), key, StringComparison.OrdinalIgnoreCase)).ToList();
        }
        if (found.Count > n && n >= 0)
        {
            var item = found[n];
            if (!item.IsEnabled) { _phone.Print("[host] " + item.Text + " is disabled"); return; }
            if (item is Microsoft.Maui.ISwipeItem swipe) swipe.OnInvoked();
            else ((IMenuItemController)item).Activate();
            return;
        }
        FindOne(page, args, e => e is VisualElement, "control", out _);
    }

    /// <summary>Swipe items and cell context actions on the page, in screen order.</summary>
    private IEnumerable<MenuItem> MenuItemsOn(Page page)
    {
        foreach (var s in Walk(page))
        {
            if (s.Element is SwipeView sv)
                foreach (var items in new[] { sv.LeftItems, sv.RightItems, sv.TopItems, sv.BottomItems })
                    if (items != null)
                        foreach (var i in items.OfType<MenuItem>()) yield return i;
            if (s.Element is Cell cell)
                foreach (var i in cell.ContextActions) yield return i;
        }
    }

    private void TapElement(Seen hit)
    {
        var e = hit.Element;
        if (e is VisualElement { IsEnabled: false }) { _phone.Print("[host] " + Who(hit) + " is disabled"); return; }
        switch (e)
        {
            case IButton button when e is Button || e is ImageButton:
                button.Pressed();
                button.Released();
                button.Clicked();
                return;
            case CheckBox cb: cb.IsChecked = !cb.IsChecked; return;
            case Switch sw: sw.IsToggled = !sw.IsToggled; return;
            case RadioButton rb: rb.IsChecked = true; return;
        }
        var check = CheckedProperty(e);
        if (check != null && !HasTap(e)) { check.SetValue(e, !(bool)check.GetValue(e)); return; }
        if (e is Entry || e is Editor || e is SearchBar) { ((VisualElement)e).Focus(); return; }
        // On a device, a tap opens the picker's list. Here nothing opens: a hint is printed, and
        // the choice is made with the pick command.
        if (e is Picker) { _phone.Print("[host] a picker opens its list: use pick " + (NameOf(e) ?? "NAME") + " INDEX"); return; }

        // The nearest tap gesture from the control up (a label in a tappable frame taps the frame).
        for (Element p = e; p != null && p != hit.List; p = p.Parent)
        {
            if (p is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } taps)
            {
                // Every tap recognizer on the view fires on this one tap, whatever its
                // NumberOfTapsRequired or Buttons. On a device, a recognizer that needs two taps
                // ignores a single one.
                foreach (var t in taps) SendTapped(t, v);
                return;
            }
            if (p is Button || p is ImageButton) { TapElement(new Seen(p, hit.List, hit.Index)); return; }
        }
        // Inside a list item with nothing else to tap: the list takes the tap as a selection.
        if (hit.List != null) { Select(hit.List, hit.Index); return; }
        _phone.Print("[host] nothing happens on a tap of " + Who(hit));
    }

    private static readonly MethodInfo SendTappedMethod = typeof(TapGestureRecognizer)
        .GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

    private static void SendTapped(TapGestureRecognizer tap, View view)
    {
        var args = SendTappedMethod.GetParameters().Length == 2 ? new object[] { view, null } : new object[] { view };
        try { SendTappedMethod.Invoke(tap, args); }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
        }
    }

    public void Check(string args)
    {
        var page = Page();
        if (page == null) return;
        var hit = FindOne(page, args, e => e is CheckBox || e is Switch || e is RadioButton || CheckedProperty(e) != null, "check box, switch or radio button", out _);
        if (hit == null) return;
        if (hit.Element is VisualElement { IsEnabled: false }) { _phone.Print("[host] " + Who(hit) + " is disabled"); return; }
        switch (hit.Element)
        {
            case CheckBox cb: cb.IsChecked = !cb.IsChecked; break;
            case Switch sw: sw.IsToggled = !sw.IsToggled; break;
            case RadioButton rb: rb.IsChecked = true; break;
            default:
                var p = CheckedProperty(hit.Element);
                p.SetValue(hit.Element, !(bool)p.GetValue(hit.Element));
                break;
        }
    }

    public void Pick(string args)
    {
        var page = Page();
        if (page == null) return;
        var all = Walk(page);
        var words = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2) { _phone.Print("[host] pick NAME INDEX (or pick NAME TEXT)"); return; }
        string name = words[0];
        string which = string.Join(' ', words.Skip(1));

        // A radio button group, by its GroupName (or the name of a layout holding radio buttons).
        var radios = all.Select(s => s.Element).OfType<RadioButton>().Where(r => r.GroupName == name).ToList();
        if (radios.Count == 0)
        {
            var holder = all.FirstOrDefault(s => NameOf(s.Element) == name && s.Element is Layout);
            if (holder != null)
                radios = all.SkipWhile(s => s != holder).Skip(1).Select(s => s.Element).OfType<RadioButton>()
                    .Where(r => IsInside(r, holder.Element)).ToList();
        }
        if (radios.Count > 0)
        {
            int ri = IndexOf(radios.Select(r => ContentText(r.Content)).ToList(), which);
            if (ri < 0) { _phone.Print("[host] no choice \"" + which + "\" in " + name); return; }
            radios[ri].IsChecked = true;
            return;
        }

        static bool Pickable(Element e) => e is Picker || e is ItemsView || e is ListView || e is DatePicker || e is TimePicker;
        var hit = all.FirstOrDefault(s => Pickable(s.Element) && NameOf(s.Element) == name)
            ?? all.FirstOrDefault(s => Pickable(s.Element) && string.Equals(NameOf(s.Element), name, StringComparison.OrdinalIgnoreCase));
        if (hit == null) { _phone.Print("[host] no list, picker, date/time picker or radio group \"" + name + "\" on this page"); return; }
        if (hit.Element is VisualElement { IsEnabled: false }) { _phone.Print("[host] " + Who(hit) + " is disabled"); return; }
        if (hit.Element is DatePicker dp)
        {
            if (!DateTime.TryParse(which, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) { _phone.Print("[host] not a date: " + which + " (yyyy-MM-dd)"); return; }
            // The date is set directly, with no calendar dialog as on a device. MinimumDate and
            // MaximumDate are not consulted before the assignment.
            dp.Date = date.Date;
            return;
        }
        if (hit.Element is TimePicker tp)
        {
            if (!TimeSpan.TryParse(which, CultureInfo.InvariantCulture, out var time)) { _phone.Print("[host] not a time: " + which + " (HH:mm)"); return; }
            tp.Time = time;
            return;
        }
        if (hit.Element is Picker picker)
        {
            int pi = IndexOf(picker.Items.ToList(), which);
            if (pi < 0) { _phone.Print("[host] no item \"" + which + "\" in " + name + " (" + picker.Items.Count + " items)"); return; }
            picker.SelectedIndex = pi;
            return;
        }
        var items = Items(hit.Element);
        int ii = IndexOf(items.Select(ItemText).ToList(), which);
        if (ii < 0) { _phone.Print("[host] no item \"" + which + "\" in " + name + " (" + items.Count + " items)"); return; }
        Select(hit.Element, ii);
    }

    private static bool IsInside(Element e, Element holder)
    {
        for (var p = e.Parent; p != null; p = p.Parent) if (p == holder) return true;
        return false;
    }

    private static int IndexOf(IList<string> texts, string which)
    {
        if (int.TryParse(which, out int n)) return n >= 0 && n < texts.Count ? n : -1;
        for (int i = 0; i < texts.Count; i++)
            if (string.Equals(texts[i]?.Trim(), which, StringComparison.OrdinalIgnoreCase)) return i;
        for (int i = 0; i < texts.Count; i++)
            if ((texts[i] ?? "").Split(" | ").Any(p => string.Equals(p.Trim(), which, StringComparison.OrdinalIgnoreCase))) return i;
        for (int i = 0; i < texts.Count; i++)
            if ((texts[i] ?? "").Contains(which, StringComparison.OrdinalIgnoreCase)) return i;
        return -1;
    }

    /// <summary>A finger on item `index` of a list.</summary>
    private void Select(Element list, int index)
    {
        var items = Items(list);
        var item = items[index];
        if (list is ListView lv)
        {
            if (lv.IsGroupingEnabled) lv.NotifyRowTapped(item.Group, item.InGroup, item.View as Cell);
            else lv.NotifyRowTapped(index, item.View as Cell);
            return;
        }
        if (list is CarouselView cv) { cv.Position = index; return; }
        if (list is SelectableItemsView sv && sv.SelectionMode != SelectionMode.None)
        {
            if (sv.SelectionMode == SelectionMode.Multiple)
            {
                var selected = sv.SelectedItems.ToList();
                if (selected.Contains(item.Data)) selected.Remove(item.Data); else selected.Add(item.Data);
                sv.SelectedItems = selected;
            }
            else sv.SelectedItem = item.Data;
            return;
        }
        // No selection: a tap gesture on the item's view, if it has one.
        if (item.View != null)
        {
            foreach (var e in Texts0(item.View))
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } taps)
                {
                    foreach (var t in taps) SendTapped(t, v);
                    return;
                }
        }
        _phone.Print("[host] the items of " + (NameOf(list) ?? list.GetType().Name) + " cannot be selected");
    }

    private static IEnumerable<Element> Texts0(Element root)
    {
        yield return root;
        foreach (var c in Children(root))
            foreach (var x in Texts0(c)) yield return x;
    }

    private string Who(Seen s) => NameOf(s.Element) ?? ("\"" + CallText(s.Element) + "\"");

    // ---- Shell flyout and tabs -----------------------------------------------------------------

    private static string ItemTitle(Element e) => e switch
    {
        MenuItem m => m.Text,
        BaseShellItem b => !string.IsNullOrEmpty(b.Title) ? b.Title : (b is ShellItem si && si.CurrentItem?.Title is string t ? t : b.Route),
        _ => e.ToString(),
    };

    public void Menu(string args)
    {
        var shell = ShownShell(_phone.Window);
        if (shell == null) { _phone.Print("[host] this app shows no Shell flyout"); return; }
        if (_phone.Window.Navigation.ModalStack.Count > 0) { _phone.Print("[host] a modal page covers the flyout"); return; }
        if (shell.FlyoutBehavior == FlyoutBehavior.Disabled) _phone.Print("[host] (the flyout is disabled on this page)");
        var entries = ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(g => g).ToList();
        if (string.IsNullOrWhiteSpace(args))
        {
            _phone.Print("menu:");
            if (shell.FlyoutHeader is View header && Texts(header).ToList() is { Count: > 0 } head)
                _phone.Print("  header: " + string.Join(" | ", head));
            foreach (var e in entries) _phone.Print("  " + ItemTitle(e));
            if (shell.FlyoutFooter is View footer && Texts(footer).ToList() is { Count: > 0 } foot)
                _phone.Print("  footer: " + string.Join(" | ", foot));
            return;
        }
        var hit = entries.FirstOrDefault(e => string.Equals(ItemTitle(e)?.Trim(), args.Trim(), StringComparison.OrdinalIgnoreCase));
        if (hit == null)
        {
            // A control in the flyout's header or footer, by its name or text.
            foreach (var part in new[] { shell.FlyoutHeader as View, shell.FlyoutFooter as View })
            {
                var control = part == null ? null : FindOne(part, args, e => e is VisualElement, "control", out _, quiet: true);
                if (control == null) continue;
                shell.FlyoutIsPresented = true;
                TapElement(control);
                return;
            }
            _phone.Print("[host] no menu item \"" + args + "\" (menu lists them)");
            return;
        }
        shell.FlyoutIsPresented = true;
        _ = _phone.Run(() => ((IShellController)shell).OnFlyoutItemSelectedAsync(hit));
    }

    public void Tab(string args)
    {
        var page = CurrentPage(_phone.Window);
        for (Element p = page; p != null; p = p.Parent)
        {
            if (p is TabbedPage tp)
            {
                var child = tp.Children.FirstOrDefault(c => string.Equals(c.Title, args, StringComparison.OrdinalIgnoreCase));
                if (child == null) { _phone.Print("[host] no tab \"" + args + "\""); return; }
                tp.CurrentPage = child;
                return;
            }
        }
        var shell = ShownShell(_phone.Window);
        if (shell?.CurrentItem == null || _phone.Window.Navigation.ModalStack.Count > 0) { _phone.Print("[host] this page shows no tabs"); return; }
        var section = shell.CurrentItem.Items.FirstOrDefault(s => string.Equals(s.Title, args, StringComparison.OrdinalIgnoreCase));
        if (section != null)
        {
            ((IShellItemController)shell.CurrentItem).ProposeSection(section, true);
            return;
        }
        var content = shell.CurrentItem.CurrentItem?.Items.FirstOrDefault(c => string.Equals(c.Title, args, StringComparison.OrdinalIgnoreCase));
        if (content != null)
        {
            shell.CurrentItem.CurrentItem.CurrentItem = content;
            return;
        }
        _phone.Print("[host] no tab \"" + args + "\"");
    }
}
