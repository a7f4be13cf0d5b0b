/*
 * An empty manager class with no fields or methods.
 */
namespace CatCafe.Managers
{
    public class DeliveryManager
    {
    }
}
