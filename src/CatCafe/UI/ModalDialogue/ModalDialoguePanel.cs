/*
 * Base behaviour for modal dialogue panels. Injection stores the audio manager and the controller
 * and finds the optional child widgets. SetModalDialogueFields fills those widgets from a
 * ModalDialogueBase. AnimateIn and AnimateOut are coroutines that scale the panel between
 * OffScreenScale and OnScreenScale. Closing from the back button or the dismiss button goes to the
 * controller's TriggerCloseOfCurrentDialogue. Subclasses override the virtual methods and may
 * register the back button through InitialiseBackButton.
 */
using System.Collections;
using CatCafe.Localization;
using CatCafe.Enums;
using CatCafe.Managers;
using Talbefen.Extensions;
using CatCafe.UI.UIButton;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.UI.ModalDialogue
{
    public class ModalDialoguePanel : MonoBehaviour
    {
        protected Text _titleText;
        protected LocalizedText _localizedTitleText;
        protected Text _genericDescriptionText;
        protected LocalizedText _localizedGenericDescriptionText;
        protected Text _genericDescription2Text;
        protected LocalizedText _localizedGenericDescription2;
        protected GameObject _denyButton;
        protected RectTransform _confirmButton;
        protected CustomButton _dismissButton;
        protected AudioManager _audioManager;
        private UIControllers.ModalDialogueController _modalDialogueController;
        private BackButtonManager _backButtonManager;
        protected float _animationDuration;

        /// <summary>
        /// Scale the panel shrinks to when hidden and grows from when shown; if left unset it is 0.
        /// </summary>
        public float OffScreenScale;
        public float OnScreenScale = 1;
        /// <summary>
        /// Scale units per second for AnimateIn and AnimateOut.
        /// </summary>
        public float AnimationSpeed = 0.5f;
        public AudioEvent SoundEventIn = AudioEvent.SlideInShort;
        public AudioEvent SoundEventOut = AudioEvent.SlideOutShort;

        [Inject]
        public void Initialise(AudioManager audioManager, UIControllers.ModalDialogueController modalDialogueController, BackButtonManager backButtonManager)
        {
            _audioManager = audioManager;
            _modalDialogueController = modalDialogueController;
            GetReferences();
        }

        /// <summary>
        /// Only panels that call this answer the back button; priority defaults to 200.
        /// </summary>
        protected void InitialiseBackButton(BackButtonManager backButtonManager,string menuName, int priority = 200)
        {
            _backButtonManager = backButtonManager;
            _backButtonManager.AddBackButtonAction(menuName, HandleOnBackButton,priority);
        }

        /// <summary>
        /// Answers the back button only while the panel is active, returning true after asking the
        /// controller to close it.
        /// </summary>
        protected bool HandleOnBackButton()
        {
            if (gameObject.activeSelf)
            {
                HandleCloseDialogue();
                return true;
            }
            return false;
        }
        
        protected virtual void GetReferences()
        {
            // Each widget is found by child name and may be absent. Later code checks all of them
            // for null except the deny and confirm buttons, so panels that use the base
            // SetModalDialogueFields need both of those.
            _titleText = transform.SearchForNamedChild<Text>("Title", true);
            if (_titleText != null)
            {
                _localizedTitleText = _titleText.GetComponent<LocalizedText>();
            }

            _genericDescriptionText = transform.SearchForNamedChild<Text>("Description", true);
            if (_genericDescriptionText != null)
            {
                _localizedGenericDescriptionText = _genericDescriptionText.GetComponent<LocalizedText>();
            }

            _genericDescription2Text = transform.SearchForNamedChild<Text>("Description2", true);
            if (_genericDescription2Text)
            {
                _localizedGenericDescription2 = _genericDescription2Text.GetComponent<LocalizedText>();
            }

            _denyButton = transform.SearchForNamedChild("Deny", true).gameObject;
            _confirmButton = transform.SearchForNamedChild<RectTransform>("Confirm", true);

            _dismissButton = transform.SearchForNamedChild<CustomButton>("FakeCloseButton", true);
        }

        public virtual void SetModalDialogueFields(ModalDialogueBase modalDialogue)
        {
            _animationDuration = modalDialogue.AnimationDuration;

            if (_titleText != null)
            {
                // The raw string is shown first. If it is also a localization key, the localized
                // text replaces it, so plain text passes through unchanged.
                _titleText.text = modalDialogue.Title;
            }
            
            if (_localizedTitleText != null && _localizedTitleText.DoesKeyExisit(modalDialogue.Title))
            {
                _localizedTitleText.SetKeyAndUpdate(modalDialogue.Title);
            }

            if (_genericDescriptionText != null)
            {
                _genericDescriptionText.text = modalDialogue.Description;
                _genericDescriptionText.color = ColourReference.GetColour(ColourEnum.BrownColourText);
            }
            // An empty description skips the key lookup and leaves the text empty.
            if (_localizedGenericDescriptionText != null && modalDialogue.Description!=string.Empty && _localizedGenericDescriptionText.DoesKeyExisit(modalDialogue.Description))
            {
                _localizedGenericDescriptionText.SetKeyAndUpdate(modalDialogue.Description);
            }
            
            if (_genericDescription2Text != null)
            {
                _genericDescription2Text.text = modalDialogue.Description2;
                _genericDescription2Text.color = ColourReference.GetColour(ColourEnum.BrownColourText);
            }
            if (_localizedGenericDescription2 != null && modalDialogue.Description2!=string.Empty && _localizedGenericDescription2.DoesKeyExisit(modalDialogue.Description2))
            {
                _localizedGenericDescription2.SetKeyAndUpdate(modalDialogue.Description2);
            }

            // The confirm button moves with the deny button. Alone, it is centred on the bottom
            // edge, 60 units up. Beside the deny button, it sits on the right edge, 40 units in
            // and vertically centred.
            _denyButton.SetActive(modalDialogue.CanDeny);

            if (!_denyButton.gameObject.activeSelf)
            {
                _confirmButton.pivot = new Vector2(.5f, .5f);
                _confirmButton.anchorMin = new Vector2(.5f, 0);
                _confirmButton.anchorMax = new Vector2(.5f, 0);
                _confirmButton.anchoredPosition = new Vector2(0, 60);
            }
            else
            {
                _confirmButton.pivot = new Vector2(1, .5f);
                _confirmButton.anchorMin = new Vector2(1, .5f);
                _confirmButton.anchorMax = new Vector2(1, .5f);
                _confirmButton.anchoredPosition = new Vector2(-40, 0);
            }
            // The dismiss button is optional and closes through the controller, like the back
            // button.
            if (_dismissButton != null)
            {
                _dismissButton.RegisterEvent(HandleCloseDialogue);
            }
        }

        public virtual IEnumerator AnimateIn()
        {
            _audioManager.PlaySFX(SoundEventIn);
            // The scale jumps to OffScreenScale, then moves each frame by AnimationSpeed ×
            // deltaTime; going from 0 to 1 at the default 0.5 takes 2 s, about 120 frames at 60
            // fps. MoveTowards lands exactly on the target, which ends the loop, and only x is
            // compared because all axes change together. With AnimationSpeed 0 the loop never
            // ends.
            transform.localScale = new Vector3(OffScreenScale, OffScreenScale, OffScreenScale);
            while (System.Math.Abs(transform.localScale.x - OnScreenScale) > float.Epsilon)
            {
                transform.localScale = Vector3.MoveTowards(transform.localScale,
                    new Vector3(OnScreenScale, OnScreenScale, OnScreenScale), AnimationSpeed * Time.deltaTime);
                yield return null;
            }
        }

        public virtual IEnumerator AnimateOut(UIControllers.ModalDialogueController modalDialogueController)
        {
            _audioManager.PlaySFX(SoundEventOut);
            // Shrinks from the current scale by the same rule, then hides the panel.
            while (System.Math.Abs(transform.localScale.x - OffScreenScale) > float.Epsilon)
            {
                transform.localScale = Vector3.MoveTowards(transform.localScale,
                    new Vector3(OffScreenScale, OffScreenScale, OffScreenScale), AnimationSpeed * Time.deltaTime);
                yield return null;
            }

            gameObject.SetActive(false);
        }

        public void HandleCloseDialogue()
        {
            // The controller decides which dialogue is current; this panel does not hide itself
            // here.
            _modalDialogueController.TriggerCloseOfCurrentDialogue();
        }
    }
}
