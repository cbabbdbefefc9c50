/*
 * Relative paths of the HTML email templates, kept as constants so every caller refers to one
 * shared value.
 */
namespace Lanvolio.Utility.Services.Notifications;

public static class EmailTemplateConstants
{
    public const string DeleteEmailTemplate = "email_template/delete_profile.html";
    public const string RegistrationConfirmation = "email_template/registration_confirmation.html";
    public const string PasswordReset = "email_template/password_reset.html";
}
