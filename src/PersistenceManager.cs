/// <summary>
/// Bound for the platform server's save of the world. GameLoadManager keeps the local save, and
/// the server is never called here, so nothing of this is used.
/// </summary>
public class PersistenceManager
{
}
