/// <summary>
/// Sorting Layer Name
/// </summary>
public class SortingLayerName
{
    /// <summary>
    /// Referencing Default before its declaration works because a const is fixed at compile time.
    /// </summary>
    public static readonly string[] names = { Default };
    public const string Default = "Default";
}
