using System;
using System.Linq;
using System.Threading;
using Lorrolor.Common.Core;
using Lorrolor.DataMainte.MoneyFundyield;
using Xunit;

namespace MoneyFundyield.Tests
{
    public class MoneyFundyieldTests
    {
        private static MoneyFundyieldLogic Open()
        {
            // 查询完成事件不回到 xunit 的同步上下文
            SynchronizationContext.SetSynchronizationContext(null);
            return new MoneyFundyieldLogic(new PluginBase { Title = "货币基金万份收益", ModuleCode = "DataMainte.MoneyFundyield", InnerParams = new object[] { "MoneyFundyield" } });
        }

        private static void Wait(MoneyFundyieldLogic logic)
        {
            // SpinUntil returns false after 10000 ms, so a query that is still busy fails here
            // instead of leaving stale rows for the asserts.
            Assert.True(SpinWait.SpinUntil(() => !logic.IsBusy, 10000));
        }

        [Fact]
        public void OpeningOffersMarkets124Only()
        {
            Assert.Equal(new[] { "1", "2", "4" }, Open().MarketNo.Items.Select(o => o.Value));
        }

        [Fact]
        public void SearchGivesMatchingRowsAPageAtATime()
        {
            var logic = Open();
            logic.DateRange.DateBegin = new DateTime(2026, 12, 2);
            logic.DateRange.DateEnd = new DateTime(2026, 12, 3);
            logic.MarketNo.SelectedItem = logic.MarketNo.Items.Single(o => o.Value == "1");
            // Single fails the test unless the text matches exactly one candidate security.
            logic.SecurityId.SelectedItem = logic.SecurityId.Provider.GetSuggestions("银华").Cast<SelectItem>().Single();
            // Page 3 is set before the search; the asserts below require the search to start again
            // from page 1.
            logic.CurrentPageIndex = 3;
            logic.Command.Execute(logic);
            Wait(logic);
            Assert.Equal(new[] { 20261202, 20261203 }, logic.GridItemsSource.Select(r => r.date_price));
            Assert.All(logic.GridItemsSource, r => Assert.Equal("511880", r.security_code));
            Assert.Equal(2, logic.RecordCount);
            Assert.Equal(1, logic.CurrentPageIndex);

            // With one row per page, page 2 must hold only the later date, while RecordCount stays
            // 2, because the server counts matches before it skips and takes a page.
            logic.PageSize = 1;
            logic.CurrentPageIndex = 2;
            logic.Query();
            Wait(logic);
            Assert.Equal(20261203, logic.GridItemsSource.Single().date_price);
            Assert.Equal(2, logic.RecordCount);
        }

        [Fact]
        public void FundYieldThatIsNoNumberIsNoFilter()
        {
            var logic = Open();
            logic.FundYield.Value = "0.3987";
            logic.Command.Execute(logic);
            Wait(logic);
            Assert.Equal(2, logic.RecordCount);

            // A value that is not a number must not narrow the search: 0.3987 gives 2 rows, and
            // this text must give the wider count of 12.
            logic.FundYield.Value = "万份";
            logic.Command.Execute(logic);
            Wait(logic);
            Assert.Equal(12, logic.RecordCount);
        }

        [Fact]
        public void ViewRendersTheRecordAndAMissingOneIsIncomplete()
        {
            var dialog = new MoneyFundyieldDialogLogic();
            dialog.DataEntity = dialog.service.Get(1001, 20261202);
            dialog.RenderData(dialog.DataEntity);
            Assert.Equal(new DateTime(2026, 12, 2), dialog.DatePrice);
            Assert.Equal("1001", dialog.SecurityId.Value);
            // Same, not Equal: SelectItem keeps reference equality, so RenderData must take the
            // item from MarketNoList itself.
            Assert.Same(dialog.MarketNoList.Single(o => o.Value == "1"), dialog.MarketNo);
            Assert.Equal(0.4522m, dialog.FundYield);

            // A date with no record must come back as an entity with default fields, not as null.
            var missing = dialog.service.Get(1001, 20261204);
            Assert.True(missing.fund_yield == 0 && missing.security_code == null && missing.date_make == 0 && missing.market_no == 0);
        }
    }
}
