/*
 * Declares the summary service: paged and unpaged searches over monthly summary rows, and
 * rebuilding those rows for all months or for the month of one given time.
 */
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.ZalroLio.ExtendBusiness.Model;
using GALREVAN.ZalroLio.Models;

namespace GALREVAN.ZalroLio.ExtendBusiness.Interface
{
    public interface ITransactionSummaryBusiness
    {
        Task<ResponsePagination<BillingPeriodResponseModel>> GetAllAsync(TransactionSummaryQueryModel queryModel);
        Task<ResponseList<BillingPeriodResponseModel>> ListAllAsync(TransactionSummaryQueryModel queryModel);
        Task SummaryAll();
        Task SummaryByTime(DateTime time);
    }
}
