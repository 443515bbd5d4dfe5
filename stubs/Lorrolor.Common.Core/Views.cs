// Stand-in for the shell's views: the module's frame with its side bar and a plain page built from the logic,
// the dialog window and the date converter.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Lorrolor.Common.Utils;

namespace Lorrolor.Common.Core
{
    public class BizViewForDialog : Window { }

    /// <summary>yyyyMMdd 整数显示为日期</summary>
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? date = HsDateFormat.DateFormat((int)value);
            return date == null ? "" : date.Value.ToString("yyyy-MM-dd");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class BizViewForModule : UserControl
    {
        public static readonly DependencyProperty PageProperty = DependencyProperty.Register("Page", typeof(object), typeof(BizViewForModule));
        protected static readonly Dictionary<string, BizLogicForModule> BizLogicCache = new Dictionary<string, BizLogicForModule>();
        protected PluginBase module;

        public BizViewForModule()
        {
            // 左侧为模块自身内容（侧栏），右侧为所选功能的页面
            var side = new FrameworkElementFactory(typeof(ContentPresenter));
            side.SetValue(DockPanel.DockProperty, Dock.Left);
            var page = new FrameworkElementFactory(typeof(ContentControl));
            page.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(PageProperty));
            var frame = new FrameworkElementFactory(typeof(DockPanel));
            frame.AppendChild(side);
            frame.AppendChild(page);
            Template = new ControlTemplate(typeof(BizViewForModule)) { VisualTree = frame };
        }

        public object Page { get { return GetValue(PageProperty); } set { SetValue(PageProperty, value); } }
        protected string PluginTitle { get { return module.Title; } }
        protected object[] InnerParams { get { return module.InnerParams; } }

        public void OpenPlugin(PluginBase plugin)
        {
            module = plugin;
            OnPluginOpened(new RoutedEventArgs());
        }

        public void ClosePlugin() { OnPluginClosed(new RoutedEventArgs()); }
        protected virtual void OnPluginOpened(RoutedEventArgs e) { }
        protected virtual void OnPluginClosed(RoutedEventArgs e) { }

        protected void SwitchLogic(TreeModel tree, Assembly assembly, bool cache)
        {
            BizLogicForModule logic;
            if (!BizLogicCache.TryGetValue(tree.Id, out logic))
            {
                logic = (BizLogicForModule)assembly.CreateInstance(tree.Type.FullName, false,
                    BindingFlags.Public | BindingFlags.Instance, null, new object[] { module }, null, null);
                if (cache) BizLogicCache[tree.Id] = logic;
            }
            Page = BuildPage(logic);
        }

        private static UIElement BuildPage(BizLogicForModule logic)
        {
            var bar = new WrapPanel();
            PropertyInfo[] properties = logic.GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                var filter = p.GetCustomAttribute<FilterOptionAttribute>();
                if (filter == null) continue;
                bar.Children.Add(new Label { Content = filter.LabelContent });
                bar.Children.Add(Input(p.GetValue(logic), filter.Watermark));
            }
            foreach (PropertyInfo p in properties.Where(p => p.PropertyType == typeof(ICommand)))
                bar.Children.Add(new Button { Content = p.Name, Command = (ICommand)p.GetValue(logic), CommandParameter = logic, Margin = new Thickness(4) });

            var grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, "GridItemsSource");
            grid.SetBinding(Selector.SelectedItemProperty, "GridSelected");
            logic.GetType().GetProperty("GridSelectedItems").SetValue(logic, grid.SelectedItems);
            var definition = (GridDefinition)logic.GetType().GetProperty("GridDefinition").GetValue(logic);
            foreach (var column in definition.RowType.GetProperties()
                .Select(p => new { p.Name, Attribute = p.GetCustomAttribute<PropertiesAttribute>() })
                .Where(c => c.Attribute != null && c.Attribute.Visible).OrderBy(c => c.Attribute.SortId))
            {
                grid.Columns.Add(new DataGridTextColumn
                {
                    Header = column.Attribute.Caption,
                    Width = column.Attribute.Width,
                    Binding = new Binding(column.Name)
                    {
                        StringFormat = column.Attribute.Format,
                        Converter = column.Attribute.ConverterType == null ? null : (IValueConverter)Activator.CreateInstance(column.Attribute.ConverterType)
                    }
                });
            }

            var pageText = new TextBlock { Margin = new Thickness(8), VerticalAlignment = VerticalAlignment.Center };
            Func<int> pageCount = () => Math.Max(1, (logic.RecordCount + logic.PageSize - 1) / logic.PageSize);
            PropertyChangedEventHandler showPage = (s, e) => pageText.Text = string.Format("第 {0} / {1} 页，共 {2} 条", logic.CurrentPageIndex, pageCount(), logic.RecordCount);
            logic.PropertyChanged += showPage;
            showPage(null, null);
            var previous = new Button { Content = "上一页" };
            previous.Click += (s, e) => { if (!logic.IsBusy && logic.CurrentPageIndex > 1) { logic.CurrentPageIndex--; logic.Query(); } };
            var next = new Button { Content = "下一页" };
            next.Click += (s, e) => { if (!logic.IsBusy && logic.CurrentPageIndex < pageCount()) { logic.CurrentPageIndex++; logic.Query(); } };
            var pager = new StackPanel { Orientation = Orientation.Horizontal, Children = { previous, pageText, next } };

            var page = new DockPanel { DataContext = logic };
            DockPanel.SetDock(bar, Dock.Top);
            DockPanel.SetDock(pager, Dock.Bottom);
            page.Children.Add(bar);
            page.Children.Add(pager);
            page.Children.Add(grid);
            return page;
        }

        private static UIElement Input(object option, string watermark)
        {
            var range = option as DateRangeFilterOption;
            if (range != null)
                return new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Children = { Bind(new DatePicker(), DatePicker.SelectedDateProperty, range, "DateBegin"), Bind(new DatePicker(), DatePicker.SelectedDateProperty, range, "DateEnd") }
                };
            var combo = option as ComboBoxFilterOption;
            if (combo != null)
                return Bind(new ComboBox { ItemsSource = combo.Items, Width = 100 }, Selector.SelectedItemProperty, combo, "SelectedItem");
            var auto = option as AutoCompleteBoxFilterOption;
            if (auto != null)
            {
                // 输入文字时按候选来源刷新下拉项，选中的证券存入 SelectedItem
                var box = Bind(new ComboBox { IsEditable = true, ToolTip = watermark, Width = 160 }, Selector.SelectedItemProperty, auto, "SelectedItem");
                box.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((s, e) =>
                {
                    if (box.SelectedItem != null) return;
                    box.ItemsSource = auto.Provider.GetSuggestions(box.Text);
                    box.IsDropDownOpen = true;
                }));
                return box;
            }
            return Bind(new TextBox { Width = 100 }, TextBox.TextProperty, option, "Value");
        }

        private static T Bind<T>(T element, DependencyProperty property, object source, string path) where T : FrameworkElement
        {
            element.SetBinding(property, new Binding(path) { Source = source, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            return element;
        }
    }
}
