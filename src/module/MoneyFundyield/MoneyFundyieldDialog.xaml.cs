/*
 * Dialog window code-behind that builds its XAML and binds a new MoneyFundyieldDialogLogic as the
 * data context, so each dialog instance gets its own logic object.
 */
using System.Windows;
using System.Windows.Media.Animation;

using Lorrolor.Common.Core;
using HSUCF.WPF.Core;
using HSUCF.WPF.Controls;

namespace Lorrolor.DataMainte.MoneyFundyield
{
    /// <summary>
    /// MoneyFundyieldDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MoneyFundyieldDialog : BizViewForDialog
    {
        public MoneyFundyieldDialog() : base()
        {
            InitializeComponent();
            this.DataContext = new MoneyFundyieldDialogLogic();
        }
    }
}
