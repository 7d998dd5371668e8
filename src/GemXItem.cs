/// <summary>
/// One gem-exchange offer of the shop: the amount bought, the bonus on top, its price in gems and
/// whether the shop hides it.
/// </summary>
public class GemXItem
{
	public int amount;
	public int add_amount;
	public int gem;
	public bool hidden;
}
