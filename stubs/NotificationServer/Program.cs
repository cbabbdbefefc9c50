// Stand-in for the notifications service that NotificationService posts e-mails to: it sends
// nothing, but writes each e-mail as a file into outbox/.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.IO;

var app = WebApplication.Create(args);
app.MapPost("email", (EmailMessage email, HttpRequest request, ILogger<EmailMessage> logger) =>
{
    if (request.Headers["x-api-key"] != app.Configuration["ApiKey"])
        return Results.Unauthorized();

    Directory.CreateDirectory("outbox");
    var file = Path.Combine("outbox", $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.eml");
    File.WriteAllText(file, $"To: {email.Email}\nSubject: {email.Subject}\nContent-Type: text/html\n\n{email.Body}");
    logger.LogInformation("E-mail to {Recipient} written to {File}", email.Email, file);
    return Results.Ok();
});
app.Run();

record EmailMessage(string Email, string Subject, string Body);
