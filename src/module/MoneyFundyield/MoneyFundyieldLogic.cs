/*
 * Module view-model for browsing money fund yields. It builds four filter options and a grid
 * definition, runs paged queries through MoneyFundyieldService on a BackgroundWorker, and opens a
 * read-only dialog for one selected row. Command starts a search at page one, while Query, used by
 * QueryCommand and the base class, reloads whatever page is current. Both use IsBusy as a guard so
 * only one query runs at a time, and both read the filter options on the worker thread when they
 * build the request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using Lorrolor.Common.Core;
using HSUCF.WPF.Core;
using Lorrolor.Common.Utils;
using HSUCF.WPF.Controls;
using System.Windows;
using System.Collections;
using System.ComponentModel;

namespace Lorrolor.DataMainte.MoneyFundyield
{
    public class MoneyFundyieldLogic : BizLogicForModule
    {
        #region field
        /// <summary>
        /// Shared by the list queries and by the setup of the view dialog.
        /// </summary>
        public MoneyFundyieldService service;

        #endregion
        #region  constructor
        public MoneyFundyieldLogic(PluginBase plugin)
        {
            service = new MoneyFundyieldService();
            Plugin = plugin;
            // Columns are derived from MoneyFundyieldData, the same type the queries return as
            // rows.
            GridDefinition = GetGridDefinition<MoneyFundyieldData>();

            PrepareFilterOptions();
        }

        #endregion
               
        #region filter

        [FilterOption(LabelContent = "行情日期")]
        public DateRangeFilterOption DateRange
        {
            get { return GetValue(() => DateRange); }
            set { SetValue(() => DateRange, value); }
        }

        [FilterOption(LabelContent = "交易市场")]
        public ComboBoxFilterOption MarketNo
        {
            get { return GetValue(() => MarketNo); }
            set { SetValue(() => MarketNo, value); }
        }

        [FilterOption(LabelContent = "证券代码", Watermark = "输入证券代码或名称")]
        public AutoCompleteBoxFilterOption SecurityId
        {
            get { return GetValue(() => SecurityId); }
            set { SetValue(() => SecurityId, value); }
        }

        [FilterOption(LabelContent = "万份收益")]
        public TextBoxFilterOption FundYield
        {
            get { return GetValue(() => FundYield); }
            set { SetValue(() => FundYield, value); }
        }

        public void PrepareFilterOptions()
        {           

            DateRange = new DateRangeFilterOption();

            // Only market entries whose Value is "1", "2" or "4" are offered. The comparison is on
            // the string value, so every other entry in the dictionary list is dropped.
            List<SelectItem> markets = FaDictionary.GetMarketNo(4);
            List<SelectItem> shownMarkets = new List<SelectItem>();
            foreach (SelectItem market in markets)
            {
                if ("1".Equals(market.Value) || "2".Equals(market.Value) || "4".Equals(market.Value))
                {
                    shownMarkets.Add(market);
                }
            }
            MarketNo = new ComboBoxFilterOption(shownMarkets);

            // Suggestions are limited by the asset type, type and extended asset type values given
            // here; the chosen item's Value becomes the security_id sent with queries.
            SecurityId = new AutoCompleteBoxFilterOption(new SecuritySuggestionProvider { AssetTypes = "4", Type = 3, AssetEx2s = "5" });

            // Free text that is parsed as a decimal only when a query runs.
            FundYield = new TextBoxFilterOption();
        }
        #endregion
        #region grid
        public GridDefinition GridDefinition
        {
            get { return GetValue(() => GridDefinition); }
            set { SetValue(() => GridDefinition, value); }
        }

        /// <summary>
        /// Replaced as a whole by each finished query; it holds only the rows of the current page.
        /// </summary>
        public List<MoneyFundyieldData> GridItemsSource
        {
            get { return GetValue(() => GridItemsSource); }
            set { SetValue(() => GridItemsSource, value); }
        }

        public MoneyFundyieldData GridSelected
        {
            get { return GetValue(() => GridSelected); }
            set { SetValue(() => GridSelected, value); }
        }

        /// <summary>
        /// Used by ViewCommand to reject a selection of more than one row.
        /// </summary>
        public IList GridSelectedItems
        {
            get { return GetValue(() => GridSelectedItems); }
            set { SetValue(() => GridSelectedItems, value); }
        }

        #endregion

        #region event
        public ICommand ViewCommand
        {
            get
            {
                return new RelayCommand<MoneyFundyieldLogic>((model) =>
                {
                    // Viewing needs exactly one row: no row, or more than one row selected, shows
                    // the same error toast for two seconds.
                    if (GridSelected == null)
                    {
                        ShowToast("请选择一条记录！", Lorrolor.Common.Core.ToastMode.Error, 2000);
                        return;
                    }
                    if (GridSelectedItems.Count > 1)
                    {
                        ShowToast("请选择一条记录！", Lorrolor.Common.Core.ToastMode.Error, 2000);
                        return;
                    }
                    ExecuteResult result = ShowDialog<MoneyFundyieldDialog>(Lorrolor.Common.Core.OperationMode.View, Lorrolor.Common.Core.AuthorityLevel.None, (sender, bizLogic) =>
                    {
                        MoneyFundyieldDialogLogic logic = bizLogic as MoneyFundyieldDialogLogic;
                        if (logic != null)
                        {
                            // Fetches the record again by security_id and date_price instead of
                            // reusing the grid row, so the dialog shows what the service currently
                            // holds.
                            logic.DataEntity = service.Get(GridSelected.security_id, GridSelected.date_price);

                            //返回数据不完整，认为该记录不存在
                            if (logic.DataEntity.fund_yield == 0 ||
                                string.IsNullOrEmpty(logic.DataEntity.security_code) ||
                                logic.DataEntity.date_make == 0 || logic.DataEntity.market_no == 0)
                            {
                                // A zero yield, an empty code, a zero make date or a zero market
                                // each count as missing. For example, a record with fund_yield 0
                                // is treated as not found, and this exception aborts the dialog
                                // setup.
                                throw new Exception();
                            }
                            // SourceEntity takes a deep copy before rendering, so later writes to
                            // DataEntity through the dialog's setters do not reach it.
                            logic.SourceEntity = Tools.Clone<MoneyFundyieldData>(logic.DataEntity, CloneMode.Deep);
                            logic.RenderData(logic.DataEntity);
                        }
                    });

                    // A result code of -99 is reported to the user as a record that no longer
                    // exists and should be searched for again.
                    if (result != null && result.GetCode() == -99)
                    {
                        ShowMessageBox("该记录不存在，请重新查询");
                    }
                });
            }
        }

        public ICommand Command
        {
            get
            {
                return new RelayCommand<MoneyFundyieldLogic>((model) =>
                {
                    // Ignored while another query is running; IsBusy is cleared only in the
                    // completion handler.
                    if (this.IsBusy)
                        return;
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.WorkerReportsProgress = true;

                    #region worker.DoWork
                    worker.DoWork += new DoWorkEventHandler((sender, _args) =>
                    {
                        BackgroundWorker bw = (BackgroundWorker)sender;
                        // Reporting 0 resets the shared Progress value at the start of every
                        // query.
                        bw.ReportProgress(0);
                        decimal fundYield = 0;
                        try
                        {
                            // Empty or unparsable text yields 0: "abc" and "" both send 0, and
                            // "1.5" sends 1.5.
                            fundYield = string.IsNullOrEmpty(this.FundYield.Value) ? 0 : Convert.ToDecimal(this.FundYield.Value);
                        }
                        catch { fundYield = 0; }
                        // Always requests page 1, so a new search ignores the page the user was
                        // on; if no security is selected, 0 is sent.
                        _args.Result = service.GetList(
                            HsDateFormat.DateFormat(this.DateRange.GetDateBegin()),
                            HsDateFormat.DateFormat(this.DateRange.GetDateEnd()),
                            Convert.ToInt32(this.MarketNo.GetValue()),
                            this.SecurityId.SelectedItem == null ? 0 : Convert.ToInt32(this.SecurityId.SelectedItem.Value),
                            fundYield,
                            1, this.PageSize);
                    });
                    #endregion

                    #region worker.ProgressChanged
                    worker.ProgressChanged += new ProgressChangedEventHandler((obj, _args) =>
                    {
                        // BackgroundWorker raises this handler on the context that called
                        // RunWorkerAsync, and Progress is set there.
                        this.Progress = _args.ProgressPercentage;
                    });
                    #endregion

                    #region worker.RunWorkerCompleted
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((obj, _args) =>
                    {
                        try
                        {
                            // The finally block clears IsBusy whether or not reading the result
                            // succeeds, so a failed query does not block later ones.
                            var _queryResult = _args.Result as QueryResult<List<MoneyFundyieldData>>;
                            this.GridItemsSource = _queryResult.rows;
                            this.RecordCount = _queryResult.row_count;//总条数
                            // Resetting the page index matches the page-1 request made in DoWork.
                            this.CurrentPageIndex = 1;//当前页
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        finally
                        {
                            this.IsBusy = false;
                        }

                    });
                    #endregion

                    // Set before the worker starts, so a second click that arrives before DoWork
                    // runs is rejected.
                    this.IsBusy = true;
                    worker.RunWorkerAsync();

                });

            }
        }

        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand<MoneyFundyieldLogic>((model) =>
                {
                    this.Query();
                });
            }
        }

        /// <summary>
        /// Runs the same pipeline as Command but requests the current page, clamped to at least 1
        /// so that index 0 requests page 1, and leaves CurrentPageIndex unchanged on completion.
        /// </summary>
        public override void Query()
        {
            if (this.IsBusy)
                return;
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;

            #region worker.DoWork
            worker.DoWork += new DoWorkEventHandler((sender, _args) =>
            {
                BackgroundWorker bw = (BackgroundWorker)sender;
                bw.ReportProgress(0);

                decimal fundYield = 0;
                try
                {
                    fundYield = string.IsNullOrEmpty(this.FundYield.Value) ? 0 : Convert.ToDecimal(this.FundYield.Value);
                }
                catch { fundYield = 0; }
                // A page index below 1 is sent as 1; the service turns the page and size into a
                // row offset.
                _args.Result = service.GetList(
                    HsDateFormat.DateFormat(this.DateRange.GetDateBegin()),
                    HsDateFormat.DateFormat(this.DateRange.GetDateEnd()),
                    Convert.ToInt32(this.MarketNo.GetValue()),
                    this.SecurityId.SelectedItem == null ? 0 : Convert.ToInt32(this.SecurityId.SelectedItem.Value),
                    fundYield,
                    this.CurrentPageIndex < 1 ? 1 : this.CurrentPageIndex, this.PageSize);
            });
            #endregion

            #region worker.ProgressChanged
            worker.ProgressChanged += new ProgressChangedEventHandler((obj, _args) =>
            {
                this.Progress = _args.ProgressPercentage;
            });
            #endregion

            #region worker.RunWorkerCompleted
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((obj, _args) =>
            {
                try
                {
                    var _queryResult = _args.Result as QueryResult<List<MoneyFundyieldData>>;
                    this.GridItemsSource = _queryResult.rows;
                    this.RecordCount = _queryResult.row_count;//总条数
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // Cleared in finally so that an exception while reading the result still lets
                    // the next query start.
                    this.IsBusy = false;
                }

            });
            #endregion

            this.IsBusy = true;
            worker.RunWorkerAsync();

        }
        #endregion
    }
}
