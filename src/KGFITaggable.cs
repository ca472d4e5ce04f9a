/// <summary>
/// Interface to receive tags from the object.
/// </summary>
public interface KGFITaggable
{
	/// <summary>
	/// Returns tags assigned for the object.
	/// </summary>
	/// <returns>Tags array.</returns>
	string[] GetTags();
}
