/// <summary>
/// Wood resource with a default name of Wood, a starting amount of 100 and a cap of 10000.
/// </summary>
public class WoodResource : PlayerResource {
    public WoodResource(string name, int amount, int maxAmount = 10000)
    {
        Name = name;
        Amount = amount;
        MaxAmount = maxAmount;
    }
    public WoodResource(int amount = 100, int maxAmount = 10000) : this("Wood", amount, maxAmount)
    {
    }
}
