/*
 * Runs the API in memory against the database the app itself is configured with, seeding the
 * transactions table directly and then calling the HTTP routes. Each test first empties both
 * tables and inserts the same three transactions, two for KH1 in November and one for KH2 in
 * December, so the expected sums can be worked out by hand.
 */
using System.Net;
using System.Net.Http.Json;
using Dapper;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Xunit;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.ZalroLio.Models;

namespace GALREVAN.ZalroLio.ExtendApis.Tests
{
    // One class, so the tests that share the database run one after another.
    public class TransactionSummaryTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly NpgsqlDataSource _dataSource;
        private readonly HttpClient _client;

        public TransactionSummaryTests(WebApplicationFactory<Program> factory)
        {
            _client = factory.CreateClient();
            // Taken from the app's own services, so the seeding and the API share one database.
            _dataSource = factory.Services.GetRequiredService<NpgsqlDataSource>();
        }

        [Fact]
        public async Task StartServesSwaggerWithTheRoutes()
        {
            var json = await _client.GetStringAsync("/swagger/v1/swagger.json");

            foreach (var route in new[] { "", "/filter", "/summary-all", "/summary-by-time" })
            {
                Assert.Contains($"\"/v{{api-version}}/transaction-summary{route}\"", json);
            }
        }

        [Fact]
        public async Task SummaryAllMakesOneRowPerCustomerAndMonth()
        {
            Assert.Equal(HttpStatusCode.NoContent, (await SeedAndSummariseAll()).StatusCode);

            var rows = await Rows();
            // KH1's transactions of 10 and 20 merge into one November row, and KH2 gets its own
            // December row.
            Assert.Equal(2, rows.Count);
            Assert.Equal(("KH1", new DateTime(2026, 11, 1), 2), (rows[0].MAKH, rows[0].THANG.Value, rows[0].SOCUOC.Value));
            // VAT is a tenth of each amount, 1 + 2, and THANHTIENVND is 10 × 2 + 20 × 2 at TYGIA
            // 2.
            Assert.Equal((30m, 3m, 60m), (rows[0].THANHTIEN.Value, rows[0].VAT.Value, rows[0].THANHTIENVND.Value));
            Assert.Equal(("KH2", 1), (rows[1].MAKH, rows[1].SOCUOC.Value));
        }

        [Fact]
        public async Task SummaryByTimeChangesOnlyThatMonth()
        {
            await SeedAndSummariseAll();
            await Insert("KH1", "Nguyen Van A", 1, "2026-11-25", 1);
            await Insert("KH2", "Tran Thi B", 2, "2026-12-02", 5);

            // The 15th is cut to the first of November, so only November is rebuilt.
            var response = await _client.PostAsJsonAsync("v1.0/transaction-summary/summary-by-time", new DateTime(2026, 11, 15));

            Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
            var rows = await Rows();
            // November now counts 10 + 20 + 1 = 31 over three transactions.
            Assert.Equal((3, 31m), (rows[0].SOCUOC.Value, rows[0].THANHTIEN.Value));
            // December keeps its old count of 1 and sum of 5 although a second December
            // transaction was added, showing that month was left alone.
            Assert.Equal((1, 5m), (rows[1].SOCUOC.Value, rows[1].THANHTIEN.Value));
        }

        [Fact]
        public async Task GetMatchesPartOfANameInAnyCase()
        {
            await SeedAndSummariseAll();

            // The lowercase 'van' matches 'Nguyen Van A' through ILIKE, and with no Page given the
            // default of 1 comes back.
            var page = await _client.GetFromJsonAsync<ResponsePagination<BillingPeriodResponseModel>>("v1.0/transaction-summary?TENKH=van");

            Assert.Equal((1, 1), (page.TotalCount, page.Page));
            Assert.Equal("KH1", Assert.Single(page.Data).MAKH);
        }

        [Fact]
        public async Task FilterNarrowsByIntAndAnswers400WithoutBody()
        {
            await SeedAndSummariseAll();

            var response = await _client.PostAsJsonAsync("v1.0/transaction-summary/filter", new { NHOM = 2 });
            var list = await response.Content.ReadFromJsonAsync<ResponseList<BillingPeriodResponseModel>>();

            Assert.Equal("KH2", Assert.Single(list.Data).MAKH);
            var empty = new StringContent("", null, "application/json");
            // An empty JSON body must be refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await _client.PostAsync("v1.0/transaction-summary/filter", empty)).StatusCode);
        }

        private async Task<HttpResponseMessage> SeedAndSummariseAll()
        {
            await using var connection = _dataSource.CreateConnection();
            // TRUNCATE resets both tables so rows from earlier tests cannot change the sums.
            await connection.ExecuteAsync("TRUNCATE transactions, transaction_summary");
            await Insert("KH1", "Nguyen Van A", 1, "2026-11-03", 10);
            await Insert("KH1", "Nguyen Van A", 1, "2026-11-20", 20);
            await Insert("KH2", "Tran Thi B", 2, "2026-12-01", 5);
            return await _client.PostAsync("v1.0/transaction-summary/summary-all", null);
        }

        private async Task Insert(string makh, string tenkh, int nhom, string thang, decimal thanhtien)
        {
            await using var connection = _dataSource.CreateConnection();
            await connection.ExecuteAsync(
                "INSERT INTO transactions (MAKH, TENKH, NHOM, THANG, THANHTIEN, VAT, TYGIA) VALUES (@makh, @tenkh, @nhom, @thang::timestamp, @thanhtien, @vat, @tygia)",
                new { makh, tenkh, nhom, thang, thanhtien, vat = thanhtien / 10, tygia = 2m });
        }

        private async Task<List<BillingPeriodResponseModel>> Rows()
        {
            await using var connection = _dataSource.CreateConnection();
            // Ordering by THANG alone is enough because the seed puts each customer in a different
            // month.
            return (await connection.QueryAsync<BillingPeriodResponseModel>("SELECT * FROM transaction_summary ORDER BY THANG")).ToList();
        }
    }
}
