using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.UI;
using CatCafe.UI.ModalDialogue;
using CatCafe.UIControllers;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Builds the game's modal dialogues and hands them to the ModalDialogueController's queue.
    /// </summary>
    public class ModalDialogueManager
    {
        ModalDialogueController _modalDialogueController;

        [Inject]
        public void Initialise(ModalDialogueController modalDialogueController)
        {
            _modalDialogueController = modalDialogueController;
        }

        public void CreateNotificationDialogue(string title, string description, bool canDeny, OnDialogueDismissedHandler onDialogueDismissed, string description2 = "")
        {
            _modalDialogueController.QueueModalDialogue(new ModalDialogueBase(title, description, canDeny, ModalDialogueType.Notification, onDialogueDismissed, 0.2f, description2));
        }

        public void CloseModalDialogue(bool accept)
        {
            _modalDialogueController.TriggerCloseOfCurrentDialogue(accept);
        }

        /// <summary>
        /// Tells the player the currency is short, for example NOT_ENOUGH_SC.
        /// </summary>
        public void CreatePurchaseMoreCurrencyPrompt(Currency currency)
        {
            _modalDialogueController.QueueModalDialogue(new ModalDialogueBase
            {
                Title = "NOT_ENOUGH_" + currency.ToString().ToUpper(),
                Description = "PURCHASE_MORE_CURRENCY",
                Description2 = string.Empty,
                ModalType = ModalDialogueType.PurchaseMoreCurrency,
                AnimationDuration = 0.2f
            });
        }

        /// <summary>
        /// On a VIP bio, reveals the newest unlocked trait that the panel left hidden.
        /// </summary>
        public void OnCustomerBioPanelOpened(CustomerBioPanel customerBioPanel)
        {
            var vipCustomer = customerBioPanel.CustomerInstance as VIPCustomerInstance;
            if (customerBioPanel.IsVIPPanel && vipCustomer != null && vipCustomer.NoFieldsRevealed < vipCustomer.UnlockedTraits.Length)
            {
                customerBioPanel.FadeInFields(vipCustomer.NoFieldsRevealed);
                vipCustomer.NoFieldsRevealed++;
            }
        }
    }
}
