// Stand-in for the shell: a main window that opens the module as a plug-in and closes it with the window.
using System;
using System.Windows;
using Lorrolor.Common.Core;
using Lorrolor.DataMainte.MoneyFundyield;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var view = new MoneyFundyieldView();
            var window = new Window { Title = "货币基金万份收益", Content = view, Width = 1200, Height = 700 };
            view.OpenPlugin(new PluginBase { Title = "货币基金万份收益", ModuleCode = "DataMainte.MoneyFundyield", InnerParams = new object[] { "MoneyFundyield" } });
            window.Closed += (s, e) => view.ClosePlugin();
            app.Run(window);
        }
    }
}
