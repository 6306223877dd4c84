using GameUtil;

/// <summary>
/// The terminal's device configuration from the lobby data: a printer (cashier) or a normal terminal.
/// </summary>
public class DeviceConfig
{
    public GameDeviceType deviceType;

    public DeviceConfig(GameDeviceType deviceType)
    {
        this.deviceType = deviceType;
    }
}
