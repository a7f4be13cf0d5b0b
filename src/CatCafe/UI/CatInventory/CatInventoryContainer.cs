namespace CatCafe.UI.CatInventory
{
	/// <summary>
	/// The cat inventory menu; its CatInventoryCards children show one cat each.
	/// </summary>
	public class CatInventoryContainer : UIBehaviour
	{
	}
}
