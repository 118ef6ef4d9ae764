/// <summary>
/// Marks the in-house plugin components; LANRITORPlugin is the base that implements it.
/// </summary>
public interface ILPIPlugin {
}
