/// <summary>
/// Messages shown to the player.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Shown for login error code 209, which PasswordDialog names as the wrong old password.
    /// </summary>
    public const string INCORRECT_OLD_PASSWORD = "The old password is incorrect.";
    /// <summary>
    /// Goes with code 210, after which the player logs in again with the new password.
    /// </summary>
    public const string PASSWORD_CHANGED_EXP = "Your password has been changed. Please log in with the new password.";
    public const string NO_RESULT = "This ticket has no result yet.";
    public const string INVALID_CLAIM = "This ticket cannot be claimed.";
    public const string LAST_SPIN_CANT_CLAIM = "A ticket of the current draw cannot be claimed.";
    public const string TICKET_CANCEL_FAILED = "Only a ticket of the current draw can be cancelled.";
}
