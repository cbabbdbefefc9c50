/*
 * Builds an e-mail body from a template file and posts it as JSON to the notifications service
 * through the injected HttpClient, whose base address and headers come from its registration. A
 * non-success HTTP status becomes a failed Result carrying the status number, so 401 gives
 * "Notification service answered 401".
 */
using Lanvolio.Utility.DTO.Results;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Lanvolio.Utility.Services.Notifications;

public class NotificationService
{
    private readonly HttpClient httpClient;

    public NotificationService(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    /// <summary>
    /// Fills each {key} of the template (an EmailTemplateConstants path) and posts the e-mail.
    /// </summary>
    public async Task<Result> SendEmail(string email, string subject, string template, IDictionary<string, string> values)
    {
        // The template path is taken relative to the application's base directory, so template
        // files must be copied to the build output; a missing file throws instead of returning a
        // failure.
        var body = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, template));
        // A placeholder with no matching key stays in the body as written.
        foreach (var (key, value) in values)
            body = body.Replace("{" + key + "}", value);

        var response = await httpClient.PostAsJsonAsync("email", new { email, subject, body });
        return response.IsSuccessStatusCode ? Result.Success() : Result.Failure($"Notification service answered {(int)response.StatusCode}");
    }
}
