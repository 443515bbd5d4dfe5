/*
 * Module window code-behind. Once the plugin opens, it fills its side bar with a one-branch menu
 * whose leaf switches to MoneyFundyieldLogic, and on close it drops its cached logic by key before
 * closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;
using System.Reflection;

using HSUCF.WPF.Core;
using HSUCF.WPF.Controls;

using Lorrolor.Common.Core;
using Lorrolor.Common.Utils;
using System.Linq;
using System.Windows.Controls;

namespace Lorrolor.DataMainte.MoneyFundyield
{
    /// <summary>
    /// MoneyFundyieldView.xaml 的交互逻辑
    /// </summary>
    public partial class MoneyFundyieldView : BizViewForModule
    {
        public MoneyFundyieldView()
            : base()
        {
            InitializeComponent();
        }

        protected override void OnPluginOpened(RoutedEventArgs e)
        {
            base.OnPluginOpened(e);

            // Only the root's children are bound, so the root node itself is not shown.
            TreeModel _tree = GetTreeMenu(base.PluginTitle);
            this.SideBar.ItemsSource = _tree.Children;
        }

        protected TreeModel GetTreeMenu(string RootName = "")
        {
            TreeModel tree = new TreeModel();

            tree.Id = module.ModuleCode;
            tree.Name = string.IsNullOrEmpty(RootName) ? "功能菜单" : RootName;
            tree.Children = new List<TreeModel>();
            //次级菜单主要业务功能
            #region FuncMenu
            TreeModel FuncMenu = new TreeModel("", "货币基金万份收益", tree);
            FuncMenu.Children = new List<TreeModel>() {
                new TreeModel("MoneyFundyield", "货币基金万份收益", FuncMenu, typeof(MoneyFundyieldLogic), true, true, null)      };
            tree.Children.Add(FuncMenu);
            #endregion

            return tree;
        }

        protected override void OnPluginClosed(RoutedEventArgs e)
        {
            // The cache key comes from the first inner parameter; if it is empty, the method
            // returns before base.OnPluginClosed runs.
            string key = (string)base.InnerParams[0];
            if (string.IsNullOrEmpty(key)) return;

            if (BizLogicCache.Keys.Contains(key))
                BizLogicCache.Remove(key);

            GC.Collect();

            base.OnPluginClosed(e);
        }


        private void SideBar_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            TreeModel tree = (TreeModel)e.NewValue;
            // Nodes without a logic type are ignored when selected.
            if (tree.Type != null)
                base.SwitchLogic(tree, Assembly.GetExecutingAssembly(), true);
        }
    }
}
