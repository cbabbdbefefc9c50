using Lanvolio.Utility.Enums;

namespace Lanvolio.Utility.Extensions;

/// <summary>
/// The current user, shared through AddUserIdentity.
/// </summary>
public class UserIdentity
{
    public string UserId { get; set; }
    public string Email { get; set; }
    public UserType UserType { get; set; }
}
