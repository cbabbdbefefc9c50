/*
 * Exposes two POST endpoints: one saves an uploaded file into the uploads folder, the other
 * e-mails a registration confirmation through NotificationService. Both turn their outcome into a
 * Result for the base controller to send.
 */
using Lanvolio.Utility.Controllers;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Services.Files;
using Lanvolio.Utility.Services.Notifications;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Results = Lanvolio.Utility.DTO.Results.Result;

namespace Example;

public record Registration(string Email, string Name);

public class ServicesController : BaseApiController
{
    private readonly IFileUploadService uploads;
    private readonly NotificationService notifications;

    public ServicesController(IFileUploadService uploads, NotificationService notifications)
    {
        this.uploads = uploads;
        this.notifications = notifications;
    }

    [HttpPost("files")]
    public async Task<ActionResult> Upload(IFormFile file)
    {
        var uploaded = await uploads.Upload(file, "uploads");
        return Result(uploaded.Successful ? Results.Success(data: uploaded) : Results.Failure<UploadResult>(uploaded.Message));
    }

    [HttpPost("notifications/registration")]
    public async Task<ActionResult> Register(Registration registration)
    {
        // The keys name the {name} and {link} placeholders that SendEmail replaces in the
        // template.
        var values = new Dictionary<string, string>
        {
            ["name"] = registration.Name,
            ["link"] = $"http://{Request.Host}/confirm?email={Uri.EscapeDataString(registration.Email)}"
        };
        return Result(await notifications.SendEmail(registration.Email, "Confirm your registration", EmailTemplateConstants.RegistrationConfirmation, values));
    }
}
