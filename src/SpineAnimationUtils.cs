/*
 * Resolves an animation name for a warrior by trying the most specific variant first and falling
 * back to less specific ones. Each candidate goes through the warrior's name mapping and is then
 * checked against the warrior's animation list.
 */
using UnityEngine;

using Spine;

using System.Linq;

/// <summary>
/// Provides various helpers for mapping and getting animation names from the Spine files.
/// </summary>
public class SpineAnimationUtils : MonoBehaviour
{
    // Gets a correct variant based on the 2. The animation class will have the same logic.
    public static string GetAnimationName(WarriorView warrior, string baseAnimation, string variant1 = "", string variant2 = "")
    {
        string animationToReturn;

        // Check variant 1 and variant2.
        if (variant2 != string.Empty)
        {
            // Base "attack" with variants "heavy" and "left" tries "attack_heavy_left", then
            // "attack_heavy", then "attack". If variant2 is set but variant1 is empty, the first
            // try is "attack__left".
            animationToReturn = warrior.GetMappedAnimation(string.Format("{0}_{1}_{2}", baseAnimation, variant1, variant2));

            if (AnimationExists(warrior, animationToReturn))
            {
                return animationToReturn;
            }
        }

        // Check variant 1.
        if (variant1 != string.Empty)
        {
            animationToReturn = warrior.GetMappedAnimation(string.Format("{0}_{1}", baseAnimation, variant1));

            if (AnimationExists(warrior, animationToReturn))
            {
                return animationToReturn;
            }
        }

        // The base animation must exist; if it does not, an exception names the warrior, so a
        // missing animation fails loudly instead of returning an unknown name.
        if (!AnimationExists(warrior, warrior.GetMappedAnimation(baseAnimation)))
        {
            throw new UnityException(string.Format("The animation {0} does not exist in the Spine file for {1}!", baseAnimation, warrior.Stats.WarriorName));
        }

        return warrior.GetMappedAnimation(baseAnimation);
    }

    private static bool AnimationExists(WarriorView warrior, string animationName)
    {
        // A linear scan comparing names exactly, case included.
        foreach (var animation in warrior.GetAnimations())
        {
            if (animation.name == animationName)
            {
                return true;
            }
        }

        return false;
    }
}
