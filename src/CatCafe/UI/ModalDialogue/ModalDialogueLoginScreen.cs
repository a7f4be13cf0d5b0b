/*
 * Reusable message box for the login flow, with an accept button and an optional cancel button on
 * either an error background or a normal one. Show fills in the texts and stores one action per
 * button. Pressing either button hides the box, clears both actions and runs only the matching
 * one. Button handlers are attached on each enable and removed on each disable.
 */
using System;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CatCafe.UI.ModalDialogue
{
    public class ModalDialogueLoginScreen : MonoBehaviour
    {
        private Image _errorBackground;
        private Image _modalBackground;
        private Text _titleText;
        private Text _descriptionText;
        private Button _acceptButton;
        private Button _cancelButton;
        private Action _onAcceptAction;
        private Action _onCancelAction;
        
        private void Awake()
        {
            _errorBackground = transform.SearchForNamedChild<Image>("ErrorBackground");
            _modalBackground = transform.SearchForNamedChild<Image>("ModalBackground");
            _titleText = transform.SearchForNamedChild<Text>("Title");
            _descriptionText = transform.SearchForNamedChild<Text>("Description");
            _acceptButton = transform.SearchForNamedChild<Button>("AcceptButton");
            _cancelButton = transform.SearchForNamedChild<Button>("CancelButton");
        }

        /// <summary>
        /// Shorthand with no cancel action, so cancel only hides the box.
        /// </summary>
        public void Show(string title,string description,Action onAcceptAction,bool showCancelButton,bool isError)
        {
            Show(title,description,onAcceptAction,null,showCancelButton,isError);
        }
        public void Show(string title,string description,Action onAcceptAction,Action onCancelAction,bool showCancelButton,bool isError)
        {
            // Activating first runs OnEnable, which attaches the button handlers.
            gameObject.SetActive(true);
            
            _errorBackground.gameObject.SetActive(isError);
            _modalBackground.gameObject.SetActive(!isError);
            
            // Title and description are optional children and are skipped when absent.
            if (_titleText != null)
            {
                _titleText.text = title;
            }
            if (_descriptionText != null)
            {
                _descriptionText.text = description;
            }
            // Each call replaces both actions, so a pending action from an earlier Show is
            // dropped.
            _onAcceptAction = onAcceptAction;
            _onCancelAction = onCancelAction;
            _cancelButton.gameObject.SetActive(showCancelButton);
        }

        public void AcceptModalDialogue()
        {
            // Hiding and clearing before the callback lets it open this same box again with new
            // actions.
            Action onAcceptAction = _onAcceptAction;
            gameObject.SetActive(false);
            _onAcceptAction = null;
            _onCancelAction = null;
            if (onAcceptAction != null)
            {
                onAcceptAction();
            }
        }
        
        public void CancelModalDialogue()
        {
            // Same order as accept: the action is read out before the fields are cleared.
            Action onCancelAction = _onCancelAction;
            gameObject.SetActive(false);
            _onAcceptAction = null;
            _onCancelAction = null;
            if (onCancelAction != null)
            {
                onCancelAction();
            }
        }
        
        private void OnEnable()
        {
            // Searches again when _acceptButton is still unset, for example if Awake did not find
            // it.
            if (_acceptButton == null)
            {
                _acceptButton = transform.SearchForNamedChild<Button>("AcceptButton");
                _cancelButton = transform.SearchForNamedChild<Button>("CancelButton");
            }
            _acceptButton.onClick.AddListener(AcceptModalDialogue);
            _cancelButton.onClick.AddListener(CancelModalDialogue);
        }
        
        private void OnDisable()
        {
            // RemoveListener takes off only this component's handlers. Each removal pairs with the
            // AddListener in OnEnable, so repeated showing never stacks them.
            if (_acceptButton!=null)
            {
                _acceptButton.onClick.RemoveListener(AcceptModalDialogue);
            }
            if (_cancelButton!=null)
            {
                _cancelButton.onClick.RemoveListener(CancelModalDialogue);
            }
        }
        
    }
}
