namespace CatCafe.UI.ModalDialogue.RatePrompt
{
    /// <summary>
    /// Panel asking the player to rate the game; the container has one per stage.
    /// </summary>
    public class RatePromptDialog : ModalDialoguePanel
    {
    }
}
