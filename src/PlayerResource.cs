/*
 * Base for counted resources with a name, an amount and a cap, which subclass constructors set.
 * Every method ignores or rejects negative input.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class PlayerResource {
	protected PlayerResource() { }
	
	public string Name { get; protected set; }
	public int    Amount { get; protected set; }
	public int    MaxAmount { get; protected set; }

	public void AddMaxAmount(int positiveAmount)
	{
		if (positiveAmount < 0) return;
		MaxAmount += positiveAmount;
	}
	
	public bool ReduceMaxAmount(int positiveAmount)
	{
		if (positiveAmount < 0)
			return false;
		
		// Lowering the cap floors it at zero but leaves Amount unchanged, so Amount can end up
		// above MaxAmount.
		if (MaxAmount - positiveAmount < 0)
			MaxAmount = 0;
		else
			MaxAmount -= positiveAmount;
		
		return true;
	}

	public bool AddAmount(int positiveAmount)
	{
		if (positiveAmount < 0)          return false;
		// The addition is all or nothing: at 95 of 100, adding 10 fails and nothing is added.
		if (Amount + positiveAmount > MaxAmount) return false;
		
		Amount += positiveAmount;
		return true;
	}

	public bool ReduceAmount(int positiveAmount)
	{
		if (positiveAmount < 0)
			return false;
		
		// The amount floors at zero and the call still returns true: 10 minus 25 gives 0.
		if (Amount - positiveAmount < 0)
			Amount = 0;
		else
			Amount -= positiveAmount;
		
		return true;
	}

	public virtual void ForceAddAmount(int positiveAmount)
	{
		if (positiveAmount < 0)
			return;

		// Unlike AddAmount, the excess is cut off: 95 of 100 plus 10 gives 100.
		if (Amount + positiveAmount > MaxAmount)
			Amount = MaxAmount;
		else
			Amount += positiveAmount;
	}
}
