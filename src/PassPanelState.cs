/// <summary>
/// Why the password dialog is open.
/// </summary>
public enum PassPanelState
{
    EXPIRED_PASS
}
