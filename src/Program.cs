/*
 * Builds and runs the web host. It registers controllers with API versioning, one shared Npgsql
 * data source built from the "Default" connection string, the request helper and the transaction
 * summary business service, then serves Swagger only in Development. Every registration has to
 * come before Build, and the middleware runs HTTPS redirection, then authorization, then the
 * mapped controllers.
 */
using GALREVAN.Framework.ApiUtils;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.ZalroLio.ExtendBusiness;
using GALREVAN.ZalroLio.ExtendBusiness.Interface;
using Npgsql;

namespace GALREVAN.ZalroLio.ExtendApis
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);

            // Add services to the container.


            builder.Services.AddControllers();
            builder.Services.AddApiVersioning().AddMvc();
            builder.Services.AddSingleton(NpgsqlDataSource.Create(builder.Configuration.GetConnectionString("Default")));
            builder.Services.AddSingleton<IHttpRequestHelper, HttpRequestHelper>();
            // Scoped gives each request its own business instance, while the data source above is
            // shared by all requests.
            builder.Services.AddScoped<ITransactionSummaryBusiness, TransactionSummaryBusiness>();
            // Learn more about configuring Swagger/OpenAPI at https://aka.ms/aspnetcore/swashbuckle
            builder.Services.AddEndpointsApiExplorer();
            builder.Services.AddSwaggerGen();

            var app = builder.Build();

            // Configure the HTTP request pipeline.
            if (app.Environment.IsDevelopment())
            {
                app.UseSwagger();
                app.UseSwaggerUI();
            }


            app.UseHttpsRedirection();

            app.UseAuthorization();


            app.MapControllers();

            app.Run();
        }
    }
}
