/*
 * View-model for the record dialog. The caller sets DataEntity and SourceEntity and then calls
 * RenderData, which copies the record into bindable properties whose setters write back into
 * DataEntity.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Lorrolor.Common.Core;
using HSUCF.WPF.Core;
using Lorrolor.Common.Utils;

namespace Lorrolor.DataMainte.MoneyFundyield
{
    public class MoneyFundyieldDialogLogic : BizLogicForDialog
    {
        public MoneyFundyieldService service;

        public MoneyFundyieldDialogLogic()
        {
            service = new MoneyFundyieldService();
            // The null checks make sure an entity exists before any bound setter writes into it;
            // callers may replace both entities afterwards.
            if (DataEntity == null) { DataEntity = new MoneyFundyieldData(); }
            if (SourceEntity == null) { SourceEntity = new MoneyFundyieldData(); }
        }

        public MoneyFundyieldData DataEntity {get; set;}
        public MoneyFundyieldData SourceEntity {get; set;}

        public DateTime DatePrice
        {
            get { return GetValue(() => DatePrice); }
            set
            {
                SetValue(() => DatePrice, value);
                // Turns the picked date back into the integer form stored in date_price.
                DataEntity.date_price = HsDateFormat.DateFormat(value);
            }
        }

        public SelectItem SecurityId
        {
            get { return GetValue(() => SecurityId); }
            set
            {
                SetValue(() => SecurityId, value);
                DataEntity.security_id = Convert.ToInt32(value.Value);
            }
        }

        public SelectItem MarketNo
        {
            get { return GetValue(() => MarketNo); }
            set
            {
                SetValue(() => MarketNo, value);
                // A cleared selection stores 0 instead of failing.
                DataEntity.market_no = value == null ? 0 : Convert.ToInt32(value.Value);
            }
        }

        public List<SelectItem> MarketNoList
        {
            get { return GetValue(() => MarketNoList); }
            set { SetValue(() => MarketNoList, value); }
        }

        public decimal FundYield
        {
            get { return GetValue(() => FundYield); }
            set
            {
                // The displayed value is rounded to four places, so 1.23456 shows as 1.2346, while
                // fund_yield keeps the unrounded input.
                string roundedYield = String.Format("{0:N4}", Convert.ToDouble(value));
                SetValue(() => FundYield, Convert.ToDecimal(roundedYield));
                DataEntity.fund_yield = value;
            }
        }

        #region Event
        public void RenderData(MoneyFundyieldData data)
        {
            try
            {
                this.StopDataLinkage(); //开始加载数据前先关闭联动绑定
                // An integer date that cannot be turned into a DateTime falls back to today.
                DatePrice = HsDateFormat.DateFormat(data.date_price) == null ? DateTime.Now : HsDateFormat.DateFormat(data.date_price).Value;
                SecurityId = FaDictionary.GetSecurity(0, data.security_id);
                // The market list has to be loaded before MarketNo is picked from it.
                MarketNoList = FaDictionary.GetDictList("DA0010");
                MarketNo = SelectItemHelper.Get(MarketNoList, data.market_no,true);
                FundYield = data.fund_yield;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Running in finally turns linkage back on even when loading throws.
                this.StartDataLinkage();//加载完数据后开启联动绑定
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                // Closes the dialog passed as the command parameter; a null parameter does
                // nothing.
                return new RelayCommand<MoneyFundyieldDialog>((sender) =>
                {
                    if (sender != null) { sender.Close(); }
                });
            }
        }
        #endregion
    }
}
