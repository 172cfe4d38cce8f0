using System;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace PeldeTor;

internal static class SwaggerConfiguration
{
    internal static void ConfigureSwagger(SwaggerGenOptions s)
    {
        s.SwaggerDoc("v1", new OpenApiInfo
        {
            Title = "T-Connect API",
            Version = "v1.2.1",
            Description = "Uso interno"
        });

        // Exemplo de método para incluir comentários XML
        s.IncludeXmlComments(GetXmlDocumentationPath());
    }

    private static string GetXmlDocumentationPath()
    {
        var assemblyName = "PeldeTor.Presentation.xml";
        return Path.Combine(AppContext.BaseDirectory, assemblyName);
    }
}
