namespace CatCafe.UI
{
    /// <summary>
    /// Called once a modal dialogue has closed, with true when it was confirmed.
    /// </summary>
    public delegate void OnDialogueDismissedHandler(bool accepted);
}
