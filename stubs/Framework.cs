// Stand-in for the maker's GALREVAN.Framework, which cannot be had: only what the API calls.
using System.Security.Claims;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.Common
{
    public class RequestUser
    {
        public Guid? UserId { get; set; }
        public Guid? ApplicationId { get; set; }
    }
}

namespace GALREVAN.Framework.Business
{
    public class PaginationRequest
    {
        public int Page { get; set; } = 1;
        public int Size { get; set; } = 20;
    }
}

namespace GALREVAN.Framework.ApiUtils.Responses
{
    public class ResponseList<T>
    {
        public IEnumerable<T> Data { get; set; }
    }

    public class ResponsePagination<T> : ResponseList<T>
    {
        public int Page { get; set; }
        public int Size { get; set; }
        public int TotalCount { get; set; }
    }
}

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public interface IHttpRequestHelper
    {
        RequestUser GetRequestUser(HttpRequest request);
    }
}

namespace GALREVAN.Framework.ApiUtils
{
    public class HttpRequestHelper : IHttpRequestHelper
    {
        public RequestUser GetRequestUser(HttpRequest request)
        {
            Guid? Claim(string type) => Guid.TryParse(request.HttpContext.User.FindFirstValue(type), out var value) ? value : null;
            return new RequestUser { UserId = Claim(ClaimTypes.NameIdentifier), ApplicationId = Claim("ApplicationId") };
        }
    }
}

namespace GALREVAN.Framework.ApiUtils.Controllers
{
    public abstract class ApiControllerBase : ControllerBase
    {
        private readonly IHttpRequestHelper _httpRequestHelper;
        private readonly ILogger<ApiControllerBase> _logger;

        protected ApiControllerBase(IHttpRequestHelper httpRequestHelper, ILogger<ApiControllerBase> logger)
        {
            _httpRequestHelper = httpRequestHelper;
            _logger = logger;
        }

        protected async Task<IActionResult> ExecuteFunction(Func<RequestUser, Guid?, Task<object>> function)
        {
            try
            {
                var actor = _httpRequestHelper.GetRequestUser(Request);
                var result = await function(actor, actor.ApplicationId);
                return result as IActionResult ?? Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request failed");
                return StatusCode(StatusCodes.Status500InternalServerError, ex.Message);
            }
        }
    }
}
