/*
 * Keeps this object across scene loads and collects its child UserInterfaceSoundEffect components
 * into a static lookup keyed by enum name, then returns them by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserInterfaceSFX : MonoBehaviour
{
	private static readonly Dictionary<string, UserInterfaceSoundEffect> _userIntefaceSfxDictionary = new Dictionary<string, UserInterfaceSoundEffect>();

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Initialise();
	}

	private void Initialise()
	{
		var sfxArray = GetComponentsInChildren<UserInterfaceSoundEffect>();
		foreach(var sfx in sfxArray)
		{
			// Add throws on a duplicate key, so two children with the same enum make Initialise
			// throw.
			_userIntefaceSfxDictionary.Add(sfx.SoundEffectEnum.ToString(), sfx);
		}
	}

	public static UserInterfaceSoundEffect GetUserInterfaceSoundEffect(string sfxName)
	{
		// The requested name is upper-cased, so only enum names written fully in capitals can
		// match.
		if(!_userIntefaceSfxDictionary.ContainsKey(sfxName.ToUpper()))
		{
			throw new KeyNotFoundException("Could not find the Battle SFX : " + sfxName);
		}
		return _userIntefaceSfxDictionary[sfxName.ToUpper()];
	}
}
