using UnityEngine;

/// <summary>
/// Abstract interface for all validators.
/// </summary>
public interface KGFIValidator
{
	/// <summary>
	/// Validates object.
	/// </summary>
	/// <returns>List of the validation results.</returns>
	KGFMessageList Validate();
}
