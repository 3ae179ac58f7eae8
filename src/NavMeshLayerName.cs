/// <summary>
/// Exposes names as an empty array; the field itself cannot be reassigned.
/// </summary>
public class NavMeshLayerName
{
	public static readonly string[] names = {};
}
