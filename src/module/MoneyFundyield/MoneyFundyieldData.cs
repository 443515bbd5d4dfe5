/*
 * Row model for money fund yield records, used both as grid rows and as the result type of the
 * service calls; each property's Properties attribute sets its grid caption, width, alignment,
 * visibility and sort position.
 */
using System;
using Lorrolor.Common.Core;

namespace Lorrolor.DataMainte.MoneyFundyield
{
    [Serializable]
    public class MoneyFundyieldData
	{
        [Properties(Caption = "行情日期", Width = 100, Visible = true, Alignment = CellAlignment.Center, ConverterType = typeof(DateConverter), SortId = 1)]
        public int date_price { get; set; }

        [Properties(Caption = "证券代码", Width = 100, Visible = true, Alignment = CellAlignment.Center, SortId = 2)]
        public string security_code { get; set; }

        [Properties(Caption = "证券名称", Width = 160, Visible = true, Alignment = CellAlignment.Center, SortId = 3)]
        public string security_name { get; set; }

        [Properties(Caption = "交易市场", Width = 80, Visible = true, Alignment = CellAlignment.Center, DictNo = "DA0010", SortId = 4)]
        public int market_no { get; set; }

        [Properties(Caption = "万份收益", Width = 100, Visible = true,Alignment=CellAlignment.Right,SortId=5,Format = "{0:N4}")]
        public decimal fund_yield { get; set; }

        [Properties(Caption = "证券内码", Width = 100, Visible = false, Alignment = CellAlignment.Center, SortId = 6)]
        public int security_id { get; set; }

        [Properties(Caption = "市场简称", Width = 80, Visible = false, Alignment = CellAlignment.Center, SortId = 4)]
        public string market_ab { get; set; }

        [Properties(Caption = "数据生成日期", Width = 100, Visible = false, Alignment = CellAlignment.Center, SortId = 1)]
        public int date_make { get; set; }
    }
}
