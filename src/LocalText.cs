/*
 * Sets the Text component on this object to the localized string for the serialized key when the
 * object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple script to attach to a Text or UIText component that will replace the text
/// with the localized equivalent.
/// </summary>
public class LocalText : MonoBehaviour
{
	[SerializeField]
	private string key;

	private void Awake()
	{
		// Runs in Awake, so LocalizationManager must be initialised before this object exists.
		GetComponent<Text>().text = LocalizationManager.GetText(key);
	}
}
