namespace CatCafe.UI.ModalDialogue
{
    /// <summary>
    /// Panel telling the player a currency is short and more can be bought.
    /// </summary>
    public class PurchaseMoreCurrencyPrompt : ModalDialoguePanel
    {
    }
}
