/// <summary>
/// Food resource with a default name of Food, a starting amount of 150 and a cap of 10000.
/// </summary>
public class FoodResource : PlayerResource {
	public FoodResource(string name, int amount, int maxAmount = 10000)
	{
		Name = name;
		Amount = amount;
		MaxAmount = maxAmount;
	}
	public FoodResource(int amount = 150, int maxAmount = 10000) : this("Food", amount, maxAmount)
	{
	}
}
