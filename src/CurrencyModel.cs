/*
 * Holds the player's gold, loaded from the persisted "Player_Gold" value on construction. Each
 * increment or decrement fires a currency event and writes the new total back to persistence.
 */
using UnityEngine;

public class CurrencyModel
{
    private int m_Gold;

    public CurrencyModel()
    {

        // int.Parse throws if the stored value is not a plain integer.
        Gold = int.Parse(PersistanceSystem.GetValueFor("Player_Gold"));

    }


	public int Gold
	{
		get
		{
			// A negative stored value is reported as 0.
			return 0 > m_Gold ? 0 : m_Gold;
		}
		private set
		{
			m_Gold = value;
		}
	}


    public void IncrementGold(int value, string reason)
    {
        Gold += value;
        AppEvents.FireCurrencyEvent("gold", value, Gold, reason);
        PersistanceSystem.PersistData("Player_Gold", Gold.ToString());
    }
    public void DecrementGold(int value, string reason)
    {
        Gold -= value;
        if (Gold < 0)
            Gold = 0;
        // The event carries the requested amount, not the amount actually removed after clamping
        // to 0.
        AppEvents.FireCurrencyEvent("gold", -value, Gold, reason);
        PersistanceSystem.PersistData("Player_Gold", Gold.ToString());
    }

}
