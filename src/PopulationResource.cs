/// <summary>
/// Population count, default 0 of 5; its ForceAddAmount adds without a cap or sign check, and
/// CanAddAmount reports whether a positive addition fits under the cap.
/// </summary>
public class PopulationResource : PlayerResource {
	public PopulationResource(string name, int amount = 0, int maxAmount = 5)
	{
		Name = name;
		Amount = amount;
		MaxAmount = maxAmount;
	}
	public PopulationResource(int amount = 0, int maxAmount = 5) : this("Population", amount, maxAmount)
	{
	}
	
	public override void ForceAddAmount(int amount)
	{
		Amount += amount;
	}

	public bool CanAddAmount(int positiveAmount)
	{
		if (positiveAmount < 0) return false;
		return Amount + positiveAmount <= MaxAmount;
	}
}
