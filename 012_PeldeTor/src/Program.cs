using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using PeldeTor;
using PeldeTor.Application;
using PeldeTor.Infra;
using PeldeTor.Presentation;

internal class Program
{
    private static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);

        // Add services to the container.
        string corsPolicy = "foo";

        builder.Services.AddCors(options =>
        {
            options.AddPolicy(corsPolicy,
            ab => ab.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader()
            );
        });
        //Configuração para aceitar headers de redirect
        builder.Services.Configure<ForwardedHeadersOptions>(options =>
        {
            // Process the X-Forwarded-For and X-Forwarded-Proto headers from the load balancer (a reverse proxy server).
            options.ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedProto;
        });

        builder.Services.AddHttpContextAccessor();

        builder.Services.AddControllersWithViews().AddApplicationPart(System.Reflection.Assembly.Load("PeldeTor.Presentation"));
        builder.Services.AddPresentation().AddInfra(builder.Configuration).AddApplication();

        builder.Services.AddSwaggerGen(SwaggerConfiguration.ConfigureSwagger);


        builder.Services.AddDistributedMemoryCache();
        builder.Services.AddMemoryCache();

        builder.Services.AddSession(o =>
        {
            o.IdleTimeout = TimeSpan.FromMinutes(builder.Configuration.GetSection("FrontSettings").GetValue<int>("tempoInatividade"));
            o.Cookie.HttpOnly = true;
        });

        builder.Host.UseSerilog((context, configuration) =>
        {
            configuration.ReadFrom.Configuration(context.Configuration);
        }, writeToProviders: false, preserveStaticLogger: false);

        var app = builder.Build();

        app.UseForwardedHeaders();

        app.UseMiddleware<HideSessionMiddleware>();

        app.UseSwagger();
        app.UseSwaggerUI(s =>
        {
            s.SwaggerEndpoint("v1/swagger.json", "T-Connect API");
        });
        app.UseSerilogRequestLogging();

        app.UseStaticFiles();
        app.UseRouting();

        app.UseWebSockets();

        app.UseSession();

        app.UseCors(corsPolicy);

        app.MapControllerRoute(
            name: "default",
            pattern: "{controller}/{action=Index}/{id?}");
        app.MapFallbackToFile("index.html");

        app.Run();
    }
}
