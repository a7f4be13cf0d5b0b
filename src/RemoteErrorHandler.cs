/// <summary>
/// Built at install time for the remote error events; the platform server is never called here,
/// so no remote error reaches it.
/// </summary>
public class RemoteErrorHandler
{
}
