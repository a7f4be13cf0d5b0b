/*
 * An empty manager class; it declares no fields or methods.
 */
namespace CatCafe.Managers
{
    public class PermissionManager
    {
    }
}
