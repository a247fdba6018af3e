/// <summary>
/// Network signal quality shown by SignalStatus (indexes its items).
/// </summary>
public enum SignalLevel
{
}
