using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.ZalroLio.ExtendBusiness;
using GALREVAN.ZalroLio.ExtendBusiness.Interface;
using GALREVAN.ZalroLio.ExtendBusiness.Model;
using GALREVAN.ZalroLio.Models;

namespace GALREVAN.ZalroLio.ExtendApis.Controllers
{
    /// <summary>
    /// Routes resolve as v1.0/transaction-summary; a request naming another version will not match
    /// this controller.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("v{api-version:apiVersion}/transaction-summary")]
    [ApiController]
    public class TransactionSummaryController : ApiControllerBase
    {
        private readonly ITransactionSummaryBusiness _transactionSummaryBusiness;

        #region Constructor

        /// <summary>
        /// The logger is typed to the base class, so log entries from this controller carry the
        /// ApiControllerBase category.
        /// </summary>
        public TransactionSummaryController(
            ITransactionSummaryBusiness transactionSummaryBusiness,
            IHttpRequestHelper httpRequestHelper,
            ILogger<ApiControllerBase> logger
        )
            : base(httpRequestHelper, logger)
        {
            _transactionSummaryBusiness = transactionSummaryBusiness;
        }

        #endregion

        #region HTTP methods

        /// <summary>
        /// Tìm kiếm tổng hợp giao dịch có phân trang.
        /// </summary>
        /// <param name="ApplicationId"></param>
        /// <param name="id"></param>
        /// <param name="NHOMTH"></param>
        /// <param name="NHOM"></param>
        /// <param name="MAKH"></param>
        /// <param name="MAHS"></param>
        /// <param name="MATB_SD"></param>
        /// <param name="PERIOD"></param>
        /// <param name="LES"></param>
        /// <param name="SOTB"></param>
        /// <param name="TENTB"></param>
        /// <param name="MAKT"></param>
        /// <param name="TENKH"></param>
        /// <param name="DIACHI"></param>
        /// <param name="MANHOM"></param>
        /// <param name="TENNHOM"></param>
        /// <param name="TENCS"></param>
        /// <param name="THANG"></param>
        /// <param name="SOCUOC"></param>
        /// <param name="THANHTIEN"></param>
        /// <param name="THANHTIENVND"></param>
        /// <param name="VAT"></param>
        /// <param name="GIAMTRU"></param>
        /// <param name="HINHTHUC"></param>
        /// <param name="TYGIA"></param>
        /// <returns></returns>
        [HttpGet]
        [ProducesResponseType(typeof(ResponsePagination<BillingPeriodResponseModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetAllAsync(
            [FromQuery] Guid? ApplicationId,
            [FromQuery] Guid? id,
            [FromQuery] int? NHOMTH,
            [FromQuery] int? NHOM,
            [FromQuery] string MAKH,
            [FromQuery] string MAHS,
            [FromQuery] string MATB_SD,
            [FromQuery] int? PERIOD,
            [FromQuery] string LES,
            [FromQuery] string SOTB,
            [FromQuery] string TENTB,
            [FromQuery] string MAKT,
            [FromQuery] string TENKH,
            [FromQuery] string DIACHI,
            [FromQuery] string MANHOM,
            [FromQuery] string TENNHOM,
            [FromQuery] string TENCS,
            [FromQuery] DateTime? THANG,
            [FromQuery] int? SOCUOC,
            [FromQuery] decimal? THANHTIEN,
            [FromQuery] decimal? THANHTIENVND,
            [FromQuery] decimal? VAT,
            [FromQuery] decimal? GIAMTRU,
            [FromQuery] string HINHTHUC,
            [FromQuery] decimal? TYGIA
        )
        {
            // The applicationId handed to this callback by ExecuteFunction, when the caller's context
            // has one, wins over the query-string ApplicationId.
            return await ExecuteFunction(
                async (RequestUser actor, Guid? applicationId) =>
                {
                    // Missing ApplicationId, id, NHOMTH and NHOM become Guid.Empty or 0 rather
                    // than null, so the business layer cannot tell "not sent" from an explicit
                    // empty Guid or zero.
                    var queryModel = new TransactionSummaryQueryModel()
                    {
                        ApplicationId = applicationId ?? ApplicationId ?? Guid.Empty,
                        id = id ?? Guid.Empty,
                        NHOMTH = NHOMTH ?? 0,
                        NHOM = NHOM ?? 0,
                        MAKH = MAKH,
                        MAHS = MAHS,
                        MATB_SD = MATB_SD,
                        PERIOD = PERIOD,
                        LES = LES,
                        SOTB = SOTB,
                        TENTB = TENTB,
                        MAKT = MAKT,
                        TENKH = TENKH,
                        DIACHI = DIACHI,
                        MANHOM = MANHOM,
                        TENNHOM = TENNHOM,
                        TENCS = TENCS,
                        THANG = THANG,
                        SOCUOC = SOCUOC,
                        THANHTIEN = THANHTIEN,
                        THANHTIENVND = THANHTIENVND,
                        VAT = VAT,
                        GIAMTRU = GIAMTRU,
                        HINHTHUC = HINHTHUC,
                        TYGIA = TYGIA,
                    };

                    return await _transactionSummaryBusiness.GetAllAsync(queryModel);
                }
            );
        }

        /// <summary>
        /// Lấy danh sách tổng hợp giao dịch theo bộ lọc.
        /// </summary>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        [HttpPost("filter")]
        [ProducesResponseType(typeof(ResponseList<BillingPeriodResponseModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> ListAllAsync([FromBody] TransactionSummaryQueryModel queryModel)
        {
            // The body model is passed through as bound, so its defaults, including empty Guids,
            // reach the business layer unchanged, except its ApplicationId when the context has one.
            return await ExecuteFunction(
                async (RequestUser actor, Guid? applicationId) =>
                {
                    queryModel.ApplicationId = applicationId ?? queryModel.ApplicationId;
                    return await _transactionSummaryBusiness.ListAllAsync(queryModel);
                }
            );
        }

        /// <summary>
        /// Tổng hợp
        /// </summary>
        /// <returns></returns>
        [HttpPost("summary-all")]
        public async Task<IActionResult> SummaryAll()
        {
            // Runs the summary over all data and waits for it to finish before replying, so a long
            // run holds the request open; success returns 204 with no body.
            return await ExecuteFunction(
                async (RequestUser actor, Guid? applicationId) =>
                {
                    await _transactionSummaryBusiness.SummaryAll();
                    return NoContent();
                }
            );
        }

        /// <summary>
        /// Tổng hợp
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        [HttpPost("summary-by-time")]
        public async Task<IActionResult> SummaryByTime([FromBody] DateTime time)
        {
            // Like SummaryAll, this replies 204 only after the run completes; failures surface
            // through ExecuteFunction's own error handling.
            return await ExecuteFunction(
                async (RequestUser actor, Guid? applicationId) =>
                {
                    await _transactionSummaryBusiness.SummaryByTime(time);
                    return NoContent();
                }
            );
        }
        #endregion

    }
}
