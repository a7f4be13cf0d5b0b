/*
 * Development helper that opens a given number of non-deniable notification dialogues, each titled
 * and described with its index, and each logs its accept flag to the console when dismissed.
 */
using CatCafe.Enums;
using CatCafe.Managers;
using UnityEngine;
using Zenject;

namespace CatCafe.UI.ModalDialogue
{
    public class ModalDevButton : MonoBehaviour
    {
        [Inject]
        private ModalDialogueManager _modalDialogueManager;

        private void HandleTest(bool accepted)
        {
            Debug.Log(accepted);
        }
        
        public void MakeMultipleModalDialogues(int amountOfModalDialogues)
        {
            for (int i = 0; i < amountOfModalDialogues; i++)
            {
                _modalDialogueManager.CreateNotificationDialogue("Title: " + i,"Description: " +i,false,new OnDialogueDismissedHandler(HandleTest),string.Empty);    
            }
        }
        
    }
}
