// Stand-in for Lorrolor.Common.Utils, HSUCF.WPF.Core and HSUCF.WPF.Controls: the members that the module calls.
using System;
using System.Collections;
using System.Windows.Input;
using Newtonsoft.Json;

namespace Lorrolor.Common.Utils
{
    public static class HsDateFormat
    {
        /// <summary>日期转为 yyyyMMdd 整数，空为 0</summary>
        public static int DateFormat(DateTime? date)
        {
            return date == null ? 0 : date.Value.Year * 10000 + date.Value.Month * 100 + date.Value.Day;
        }

        /// <summary>yyyyMMdd 整数转为日期，0 为空</summary>
        public static DateTime? DateFormat(int date)
        {
            return date == 0 ? (DateTime?)null : new DateTime(date / 10000, date / 100 % 100, date % 100);
        }
    }

    public enum CloneMode { Deep }

    public static class Tools
    {
        public static T Clone<T>(T source, CloneMode mode)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }
    }
}

namespace HSUCF.WPF.Core
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        public RelayCommand(Action<T> execute) { this.execute = execute; }
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) { return true; }
        public void Execute(object parameter) { execute((T)parameter); }
    }
}

namespace HSUCF.WPF.Controls
{
    /// <summary>自动完成输入框的候选项来源</summary>
    public interface ISuggestionProvider
    {
        IEnumerable GetSuggestions(string filter);
    }
}
