/// <summary>
/// The extra effect a Damage carries. Nothing reads an effect yet, so it names none.
/// </summary>
public enum AdditionalEffect
{
}
