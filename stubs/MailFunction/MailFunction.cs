// Stand-in for the member-list function that the log-in and sign-up pages post to. Members live in
// memory; it answers IsVip false for every member.
using System;
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace MailFunction
{
    public record MailRequest(string Email, string FirstName, string LastName);

    public record Member(string Email, string FirstName, string LastName, string CreatedAt, bool IsVip);

    public record MailResponse(bool MemberExists, Member Member);

    public static class MemberList
    {
        public static WebApplication Create(string url)
        {
            var members = new ConcurrentDictionary<string, Member>(StringComparer.OrdinalIgnoreCase);
            var builder = WebApplication.CreateBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            app.Urls.Add(url);
            app.MapPost("/api/Mail", (MailRequest request) =>
            {
                if (!string.IsNullOrWhiteSpace(request.FirstName) && !string.IsNullOrWhiteSpace(request.LastName))
                    members.TryAdd(request.Email, new Member(request.Email, request.FirstName, request.LastName, DateTime.UtcNow.ToString("o"), false));
                return Results.Ok(new MailResponse(members.TryGetValue(request.Email, out var member), member));
            });
            return app;
        }
    }
}
