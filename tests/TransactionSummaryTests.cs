using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace GALREVAN.ZalroLio.ExtendApis.Tests
{
    public class TransactionSummaryTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> _factory;
        private readonly HttpClient _client;

        public TransactionSummaryTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
            _client = factory.CreateClient();
        }

        [Fact]
        public async Task StartServesSwaggerWithTheRoutes()
        {
            var json = await _client.GetStringAsync("/swagger/v1/swagger.json");

            Assert.Contains("\"/v{api-version}/transaction-summary\"", json);
            Assert.Contains("/v{api-version}/transaction-summary/filter", json);
            Assert.Contains("/v{api-version}/transaction-summary/summary-all", json);
            Assert.Contains("/v{api-version}/transaction-summary/summary-by-time", json);
        }
    }
}
