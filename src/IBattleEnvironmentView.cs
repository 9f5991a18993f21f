/*
 * A battle environment's camera tint colour and its decoration view.
 */
using UnityEngine;

public interface IBattleEnvironmentView
{
	Color CameraTint { get; }
	BattleDecorationView Decoration { get; }
}
