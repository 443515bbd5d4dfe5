/*
 * Thin wrapper that turns query parameters into anonymous request objects and sends them
 * synchronously under two message type ids, one for paged lists and one for single records.
 */
using System;
using System.Collections.Generic;

using Lorrolor.Common.Core;
using Lorrolor.Common.Utils;

namespace Lorrolor.DataMainte.MoneyFundyield
{
    public class MoneyFundyieldService : BizService
    {
        // 限速服务 BizMessageType
        private const int LS_QUERY = 5350501;
        private const int LS_GET = 5350502;

        /// <summary>
        /// Page numbers start at one, and the offset is (page_index - 1) * page_size; for example,
        /// page 3 with size 20 sends begin 40 and rows 20.
        /// </summary>
        public QueryResult<List<MoneyFundyieldData>> GetList(int dateBegin, int dateEnd, int marketNo, int securityId, decimal fundYield, int page_index, int page_size)
        {
            var req = new
            {
                date_price_begin = dateBegin,
                date_price_end = dateEnd,
                market_no = marketNo,
                security_id = securityId,
                fund_yield = fundYield,
                begin = (page_index - 1) * page_size,
                rows = page_size
            };

            return ServiceCall.SyncSend<Object, QueryResult<List<MoneyFundyieldData>>>(LS_QUERY, req);
        }

        public MoneyFundyieldData Get(int securityId, int datePrice)
        {
            var req = new { security_id = securityId, date_price = datePrice };

            // Returns whatever the call yields; ViewCommand checks the result for missing fields.
            return ServiceCall.SyncSend<Object, MoneyFundyieldData>(LS_GET, req);
        }
    }
}
