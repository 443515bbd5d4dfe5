// Stand-in for the Lorrolor.Common.Core framework: the plain types that the module calls.
using System;
using System.Collections.Generic;
using System.Linq;
using HSUCF.WPF.Controls;

namespace Lorrolor.Common.Core
{
    public enum CellAlignment { Center, Right }
    public enum ToastMode { Error }
    public enum OperationMode { View }
    public enum AuthorityLevel { None }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertiesAttribute : Attribute
    {
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        public CellAlignment Alignment { get; set; }
        public Type ConverterType { get; set; }
        public int SortId { get; set; }
        public string DictNo { get; set; }
        public string Format { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FilterOptionAttribute : Attribute
    {
        public string LabelContent { get; set; }
        public string Watermark { get; set; }
    }

    public class SelectItem
    {
        public string Value { get; set; }
        public string Text { get; set; }
        public override string ToString() { return Text; }
    }

    public static class SelectItemHelper
    {
        public static SelectItem Get(List<SelectItem> list, int value, bool allowNull)
        {
            return list.FirstOrDefault(o => o.Value == value.ToString()) ?? (allowNull ? null : list.FirstOrDefault());
        }
    }

    #region filter options
    public class DateRangeFilterOption
    {
        public DateTime? DateBegin { get; set; }
        public DateTime? DateEnd { get; set; }
        public DateTime? GetDateBegin() { return DateBegin; }
        public DateTime? GetDateEnd() { return DateEnd; }
    }

    public class ComboBoxFilterOption
    {
        public ComboBoxFilterOption(List<SelectItem> items) { Items = items; }
        public List<SelectItem> Items { get; private set; }
        public SelectItem SelectedItem { get; set; }
        public object GetValue() { return SelectedItem == null ? null : SelectedItem.Value; }
    }

    public class AutoCompleteBoxFilterOption
    {
        public AutoCompleteBoxFilterOption(ISuggestionProvider provider) { Provider = provider; }
        public ISuggestionProvider Provider { get; private set; }
        public SelectItem SelectedItem { get; set; }
    }

    public class TextBoxFilterOption
    {
        public string Value { get; set; }
    }
    #endregion

    public class GridDefinition
    {
        public Type RowType { get; set; }
    }

    public class ExecuteResult
    {
        private readonly int code;
        public ExecuteResult(int code) { this.code = code; }
        public int GetCode() { return code; }
    }

    public class QueryResult<T>
    {
        public T rows { get; set; }
        public int row_count { get; set; }
    }

    /// <summary>The plug-in that the shell opened.</summary>
    public class PluginBase
    {
        public string Title { get; set; }
        public string ModuleCode { get; set; }
        public object[] InnerParams { get; set; }
    }

    public class TreeModel
    {
        public TreeModel() { }
        public TreeModel(string id, string name, TreeModel parent) { Id = id; Name = name; }
        public TreeModel(string id, string name, TreeModel parent, Type type, bool isLeaf, bool isEnabled, object parameter)
            : this(id, name, parent) { Type = type; }

        public string Id { get; set; }
        public string Name { get; set; }
        public List<TreeModel> Children { get; set; }
        public Type Type { get; set; }
    }
}
