/*
 * Registers an HTTP client for the notification service and pooled MySQL contexts whose connection
 * string is built for each environment. AddDb exposes the pooled concrete context under an
 * interface type. InitializeDb runs on the built application: it creates a scope, applies
 * migrations only in Development and then seeds data in every environment.
 */
using Lanvolio.Utility.Services.Notifications;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MySqlConnector;
using System;
using System.Net.Http;

namespace Lanvolio.Utility.Extensions;

public static class DbServiceExtension
{
    public static IServiceCollection AddMessaging(this IServiceCollection services, IConfiguration configuration)
    {
        return services;
    }

    public static IServiceCollection AddNotificationService(this IServiceCollection services, IConfiguration configuration)
    {
        // The base address and x-api-key header come from the Services:Notifications section; a
        // missing BaseUrl makes new Uri throw when the client is created.
        services.AddHttpClient<NotificationService>((sp, httpClient) =>
        {
            var baseUrl = configuration["Services:Notifications:BaseUrl"];
            var apiKey = configuration["Services:Notifications:ApiKey"];
            httpClient.BaseAddress = new Uri(baseUrl);
            httpClient.DefaultRequestHeaders.Add("x-api-key", apiKey);
        });
        return services;
    }


    public static IServiceCollection AddDb<TContext, TImplementation>(this IServiceCollection services, IConfiguration configuration)
           where TContext : class, IDbContext
           where TImplementation : DbContext, IDbContext
    {
        services.ConfigureDbContextConnection<TImplementation>();
        // Resolving TContext returns the TImplementation from the same scope, so both share one
        // instance and change tracker; the cast through object is needed because the generic types
        // are unrelated to the compiler.
        services.AddScoped<TContext>(sp => (TContext)(object)sp.GetRequiredService<TImplementation>());
        return services;
    }

    private static IServiceCollection ConfigureDbContextConnection<T>(this IServiceCollection services, string serviceName = "") where T : DbContext
    {
        services.AddDbContextPool<T>((sp, options) =>
        {
            var configuration = sp.GetRequiredService<IConfiguration>();
            IWebHostEnvironment env = sp.GetRequiredService<IWebHostEnvironment>();
            var contextAssembly = typeof(T).Assembly.GetName().Name;
            // With no serviceName, the connection string name is the context class name, so a
            // class named AppDbContext reads ConnectionStrings:AppDbContext.
            var connectionIdentifier = string.IsNullOrEmpty(serviceName) ? typeof(T).Name : serviceName;
            var connectionString = configuration.GetConnectionString(connectionIdentifier);
            // In Development, placeholders are replaced from configuration keys of the same name
            // without the at sign; otherwise the configured string is discarded and one is built
            // from environment variables with port 3306.
            if (env.IsDevelopment())
            {
                connectionString = connectionString.Replace("@dbuser", configuration["dbuser"]);
                connectionString = connectionString.Replace("@dbpassword", configuration["dbpassword"]);
                connectionString = connectionString.Replace("@dbserver", configuration["dbserver"]);
                connectionString = connectionString.Replace("@dbname", configuration["dbname"]);
            }
            else
            {
                var connectionStringBuilder = new MySqlConnectionStringBuilder
                {
                    Server = Environment.GetEnvironmentVariable("dbserver"),
                    UserID = Environment.GetEnvironmentVariable("dbuser"),
                    Password = Environment.GetEnvironmentVariable("dbpassword"),
                    Database = Environment.GetEnvironmentVariable("dbname"),
                    Port = 3306,
                };
                var logger = sp.GetRequiredService<ILogger<T>>();
                connectionString = connectionStringBuilder.ToString();
                // The real string is taken before the password is overwritten, so only the logged
                // copy shows asterisks.
                connectionStringBuilder.Password = "***";
                logger.LogInformation("Connection string: " + connectionStringBuilder.ToString());
            }
            // AutoDetect connects to the server to read its version, so the database must be
            // reachable when the options are built.
            var ver = ServerVersion.AutoDetect(connectionString);
            options.UseMySql(connectionString, ver, x => x.MigrationsAssembly(contextAssembly));
        });

        return services;
    }




    public static void InitializeDb<T>(this IApplicationBuilder application) where T : DbContext, ISeedableContext
    {
        using IServiceScope serviceScope = application.ApplicationServices.CreateScope();
        T context = serviceScope.ServiceProvider.GetRequiredService<T>();
        var env = serviceScope.ServiceProvider.GetRequiredService<IWebHostEnvironment>();
        // Outside Development no migration runs, so the schema must already exist before SeedData
        // is called.
        if (env.IsDevelopment())
        {
            context.Database.Migrate();
        }
        context.SeedData();
    }

}
