/*
 * Reads and rebuilds the transaction_summary table in PostgreSQL through Dapper. Both queries
 * build their WHERE clause by reflection over the query model and pass that model as the
 * parameters, so each condition binds to the property it names. Rebuilding deletes the summary
 * rows of one month, or of all months when the month is null, and refills them from the
 * transactions table in one command.
 */
using System.Reflection;
using Dapper;
using Npgsql;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.ZalroLio.ExtendBusiness.Interface;
using GALREVAN.ZalroLio.ExtendBusiness.Model;
using GALREVAN.ZalroLio.Models;

namespace GALREVAN.ZalroLio.ExtendBusiness
{
    public class TransactionSummaryBusiness : ITransactionSummaryBusiness
    {
        private const string Select = "SELECT * FROM transaction_summary";
        private const string Order = " ORDER BY THANG, MAKH, id";
        private const string Columns = "ApplicationId, NHOMTH, NHOM, MAKH, MAHS, MATB_SD, PERIOD, LES, SOTB, TENTB, MAKT, TENKH, DIACHI, MANHOM, TENNHOM, TENCS, HINHTHUC, TYGIA";
        private const string Month = "date_trunc('month', THANG)";
        /// <summary>
        /// Transactions that differ in any listed column, even only TENKH, give separate rows; two
        /// KH1 transactions of 10 and 20 in November at TYGIA 2 give SOCUOC 2, THANHTIEN 30 and
        /// THANHTIENVND 60, dated the first of November. The timestamp cast gives the parameter a
        /// type even when it is null.
        /// </summary>
        private const string SummarySql = $@"DELETE FROM transaction_summary WHERE @month::timestamp IS NULL OR THANG = @month;
INSERT INTO transaction_summary (id, {Columns}, THANG, SOCUOC, THANHTIEN, VAT, GIAMTRU, THANHTIENVND)
SELECT gen_random_uuid(), {Columns}, {Month}, count(*), sum(THANHTIEN), sum(VAT), sum(GIAMTRU), sum(THANHTIEN * TYGIA)
FROM transactions WHERE @month::timestamp IS NULL OR {Month} = @month
GROUP BY {Columns}, {Month}";

        private readonly NpgsqlDataSource _dataSource;

        public TransactionSummaryBusiness(NpgsqlDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public async Task<ResponsePagination<BillingPeriodResponseModel>> GetAllAsync(TransactionSummaryQueryModel queryModel)
        {
            var where = Where(queryModel);
            await using var connection = _dataSource.CreateConnection();
            // Page must be at least 1: Page 2 with Size 20 gives OFFSET 20, and Page 0 gives a
            // negative offset, which PostgreSQL rejects.
            using var results = await connection.QueryMultipleAsync(
                $"SELECT count(*) FROM transaction_summary{where}; {Select}{where}{Order} LIMIT @Size OFFSET (@Page - 1) * @Size", queryModel);
            return new ResponsePagination<BillingPeriodResponseModel>
            {
                TotalCount = await results.ReadSingleAsync<int>(),
                Data = await results.ReadAsync<BillingPeriodResponseModel>(),
                Page = queryModel.Page,
                Size = queryModel.Size,
            };
        }

        public async Task<ResponseList<BillingPeriodResponseModel>> ListAllAsync(TransactionSummaryQueryModel queryModel)
        {
            await using var connection = _dataSource.CreateConnection();
            return new ResponseList<BillingPeriodResponseModel>
            {
                Data = await connection.QueryAsync<BillingPeriodResponseModel>(Select + Where(queryModel) + Order, queryModel),
            };
        }

        public Task SummaryAll() => Summarise(null);

        /// <summary>
        /// Any time maps to midnight on the first of its month, 2026-11-15 to 2026-11-01, which is
        /// the value the SQL stores in THANG.
        /// </summary>
        public Task SummaryByTime(DateTime time) => Summarise(new DateTime(time.Year, time.Month, 1));

        private async Task Summarise(DateTime? month)
        {
            await using var connection = _dataSource.CreateConnection();
            await connection.ExecuteAsync(SummarySql, new { month });
        }

        // Each set property filters: strings as a case-insensitive part of the column, the rest by equality.
        private static string Where(TransactionSummaryQueryModel queryModel)
        {
            // DeclaredOnly leaves out the inherited Page and Size. A boxed int 0 is skipped, but a
            // decimal 0 is not and filters for equality with 0. String values stay parameters, so
            // % or _ inside them still act as wildcards.
            var conditions = from property in typeof(TransactionSummaryQueryModel).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                             let value = property.GetValue(queryModel)
                             where value is not (null or "" or 0) && !Guid.Empty.Equals(value)
                             select property.PropertyType == typeof(string)
                                 ? $" AND {property.Name} ILIKE '%' || @{property.Name} || '%'"
                                 : $" AND {property.Name} = @{property.Name}";
            return " WHERE TRUE" + string.Concat(conditions);
        }
    }
}
