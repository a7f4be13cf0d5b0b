namespace CatCafe.Managers
{
    /// <summary>
    /// Stands where the shipped game decoded its hidden data files. The data here is plain JSON, so
    /// there is nothing to decode and this manager does nothing.
    /// </summary>
    public class EncryptionManager
    {
    }
}
