using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace PeldeTor
{
    public class HideSessionMiddleware
    {
        private readonly RequestDelegate _nextMiddleware;
        private static ConcurrentDictionary<string, string> _sessions = new ConcurrentDictionary<string, string>();

        public HideSessionMiddleware(RequestDelegate nextMiddleware)
        {
            this._nextMiddleware = nextMiddleware;
        }

        public async Task Invoke(HttpContext context)
        {
            var key = context.Request.Headers["X-Real-Host"];
            if (string.IsNullOrWhiteSpace(key))
            {
                key = !string.IsNullOrWhiteSpace(context.Request.Query["ip"]) ? context.Request.Query["ip"] : context.Connection.RemoteIpAddress.ToString();
            }


            _sessions.TryGetValue(key, out var cookie);
            if (cookie != null)
            {
                string existingCookie = context.Request.Headers["Cookie"];
                context.Request.Headers.Remove("Cookie");
                context.Request.Headers.Add("Cookie", existingCookie + ";" + cookie);
            }


            context.Response.OnStarting(() =>
            {
                foreach (var headerValuePair in context.Response.Headers)
                {
                    if (headerValuePair.Key == "Set-Cookie")
                    {
                        _sessions[key] = headerValuePair.Value.ToList()[0];
                        context.Response.Headers.Remove("Set-Cookie");
                    }

                }
                return Task.CompletedTask;
            });

            await _nextMiddleware(context);
        }
    }
}
