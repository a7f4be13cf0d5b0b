namespace CatCafe.UI.ModalDialogue
{
    /// <summary>
    /// Panel offering to share a snapshot.
    /// </summary>
    public class SnapshotShareDialogue : ModalDialoguePanel
    {
    }
}
