/*
 * Button hooks that close the current modal dialogue through ModalDialogueManager, passing whether
 * it was accepted.
 */
using CatCafe.Enums;
using CatCafe.Managers;
using UnityEngine;
using Zenject;

namespace CatCafe.UI.ModalDialogue
{
    public class ModalDialogueButton : MonoBehaviour
    {
        private ModalDialogueManager _modalDialogueManager;
        private ErrorHandlerManager _errorManager;

       [Inject]
        void Initialise(ModalDialogueManager modalDialogueManager,ErrorHandlerManager errorManager)
        {
            _modalDialogueManager = modalDialogueManager;
            _errorManager = errorManager;
            
        }

        public void CloseModal(bool accept)
        {
            _modalDialogueManager.CloseModalDialogue(accept);
        }

        /// <summary>
        /// Shows an error through ErrorHandlerManager, then closes the current dialogue as
        /// accepted.
        /// </summary>
        public void GetError(bool next)
        {
            _errorManager.DisplayError(next);
            _modalDialogueManager.CloseModalDialogue(true);
        }
    }
}
