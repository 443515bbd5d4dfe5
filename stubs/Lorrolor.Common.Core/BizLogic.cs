// Stand-in for the framework's logic bases: plain view models; only the bodies of the shell's calls use WPF.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Lorrolor.Common.Core
{
    public abstract class BizLogic : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        protected bool DataLinked = true;

        public event PropertyChangedEventHandler PropertyChanged;

        protected T GetValue<T>(Expression<Func<T>> property)
        {
            object value;
            return values.TryGetValue(NameOf(property), out value) ? (T)value : default(T);
        }

        protected void SetValue<T>(Expression<Func<T>> property, T value)
        {
            string name = NameOf(property);
            values[name] = value;
            if (DataLinked) RaisePropertyChanged(name);
        }

        protected void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        private static string NameOf<T>(Expression<Func<T>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }

    public class BizLogicForDialog : BizLogic
    {
        /// <summary>停止联动：此后赋值不通知界面</summary>
        public void StopDataLinkage() { DataLinked = false; }

        /// <summary>开启联动，并通知界面刷新全部属性</summary>
        public void StartDataLinkage()
        {
            DataLinked = true;
            RaisePropertyChanged(string.Empty);
        }
    }

    public class BizLogicForModule : BizLogic
    {
        public BizLogicForModule()
        {
            PageSize = 20;
            CurrentPageIndex = 1;
        }

        public PluginBase Plugin { get { return GetValue(() => Plugin); } set { SetValue(() => Plugin, value); } }
        public bool IsBusy { get { return GetValue(() => IsBusy); } set { SetValue(() => IsBusy, value); } }
        public int Progress { get { return GetValue(() => Progress); } set { SetValue(() => Progress, value); } }
        public int RecordCount { get { return GetValue(() => RecordCount); } set { SetValue(() => RecordCount, value); } }
        public int CurrentPageIndex { get { return GetValue(() => CurrentPageIndex); } set { SetValue(() => CurrentPageIndex, value); } }
        public int PageSize { get { return GetValue(() => PageSize); } set { SetValue(() => PageSize, value); } }

        public virtual void Query() { }

        /// <summary>表格定义：列由行类型的 PropertiesAttribute 在建表时读出</summary>
        public GridDefinition GetGridDefinition<T>()
        {
            return new GridDefinition { RowType = typeof(T) };
        }

        public void ShowToast(string message, ToastMode mode, int milliseconds)
        {
            var toast = new Window
            {
                Content = message, Padding = new Thickness(16), Foreground = Brushes.Red, Topmost = true,
                WindowStyle = WindowStyle.None, SizeToContent = SizeToContent.WidthAndHeight, ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += (s, e) => { timer.Stop(); toast.Close(); };
            toast.Show();
            timer.Start();
        }

        public void ShowMessageBox(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>打开对话框 T：init 出错时不显示，返回 -99</summary>
        public ExecuteResult ShowDialog<T>(OperationMode mode, AuthorityLevel level, Action<T, BizLogicForDialog> init) where T : new()
        {
            T dialog = new T();
            Window window = (Window)(object)dialog;
            try
            {
                init(dialog, window.DataContext as BizLogicForDialog);
            }
            catch (Exception)
            {
                window.Close();
                return new ExecuteResult(-99);
            }
            window.ShowDialog();
            return new ExecuteResult(0);
        }
    }
}
