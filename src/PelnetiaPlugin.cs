/// <summary>
/// GetSSIDName returns whatever PelnetiaCarrierChecker.GetDeviceId gives.
/// </summary>
public class PelnetiaPlugin {
    public static string GetSSIDName() {
        return PelnetiaCarrierChecker.GetDeviceId();
    }
}
