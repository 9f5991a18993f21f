/*
 * Exposes an environment's camera tint and decoration, both set in the Unity inspector, as
 * read-only properties.
 */
using UnityEngine;

public class BattleEnvironmentView : MonoBehaviour, IBattleEnvironmentView
{
	[SerializeField] private Color cameraTint;
	[SerializeField] private BattleDecorationView decoration;

	public Color CameraTint { get { return cameraTint; } }
	public BattleDecorationView Decoration { get { return decoration; } }
}
