/*
 * Enumerations for approval state, user role and record lifecycle; member order fixes their
 * integer values, starting at zero.
 */
namespace Lanvolio.Utility.Enums;

public enum ApprovalStatus
{
    Pending,
    Approved,
    Declined
}

public enum UserType
{
    User,
    Admin
}

public enum RecordStatus
{
    Unknown,
    Active,
    Disabled,
    Deleted,
    PermanentDelete,
    Used
}
