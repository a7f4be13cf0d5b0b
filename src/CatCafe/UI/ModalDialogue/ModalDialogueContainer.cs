/*
 * Holds references, assigned in the inspector, to each modal dialogue panel so other code can
 * reach a panel by field name. The rate prompts, snapshot share and purchase prompt use their own
 * panel types instead of ModalDialoguePanel.
 */
using UnityEngine;

namespace CatCafe.UI.ModalDialogue
{
    public class ModalDialogueContainer : MonoBehaviour
    {
        public ModalDialoguePanel ModalNotificationDialoguePanel;
        public ModalDialoguePanel ModalErrorDialoguePanel;
        public ModalDialoguePanel ModalLevelUpDialoguePanel;
        public ModalDialoguePanel CustomerBioPanel;
        public ModalDialoguePanel VIPCustomerBioPanel;
        public ModalDialoguePanel ModalErrorViewerDialoguePanel;
        public ModalDialoguePanel ModalGoalHelperDialoguePanel;
        public ModalDialoguePanel FirstTimePlayingDialoguePanel;
        public RatePrompt.RatePromptDialog RatePromptDialoguePanel;
        public RatePrompt.RatePromptDialog RatePromptDialoguePanelStage2;
        public SnapshotShareDialogue SnapshotShareDialogue;
        public PurchaseMoreCurrencyPrompt PurchaseMoreCurrencyDialogue;

        // Use this for initialization
        void Start()
        {
        }
    }
}
