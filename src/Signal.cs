/// <summary>
/// Marks the fields and methods that UI signals reach; a marker and nothing more.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Method)]
public class SignalAttribute : System.Attribute {
}
