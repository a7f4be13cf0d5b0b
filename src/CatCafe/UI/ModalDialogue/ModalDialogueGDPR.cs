/*
 * Consent window with a privacy-policy button and a submit button. ShowGDPRWindow activates the
 * window and stores a callback. Activation runs OnEnable, which attaches the button handlers and
 * fills in the localized texts. Submitting runs the callback, hides the window and logs the
 * PostGDPR analytics event. Hiding detaches the handlers and drops the callback.
 */
using System;
using CatCafe.Enums;
using CatCafe.Managers;
using Talbefen.Extensions;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using Zenject;

namespace CatCafe.UI.ModalDialogue
{
    public class ModalDialogueGDPR : MonoBehaviour
    {
        private Action _onCompleteAction;
        private Button _submitButton;
        private Text _submitText;
        private Button _privacyButton;
        private Text _privacyButtonText;
        private Text _titleText;
        private Text _descriptionText;
        private Text _acceptText;
        
        [Inject]
        private LocalizationManager _localizationManager;
        [Inject]
        private AnalyticsManager _analyticsManager;
        
        private void Awake()
        {
            _submitButton = transform.SearchForNamedChild<Button>("Submit");
            _submitText = transform.SearchForNamedChild<Text>("Submit/Text");
            _privacyButton = transform.SearchForNamedChild<Button>("Privacy");
            _privacyButtonText = transform.SearchForNamedChild<Text>("Privacy/Text");
            _titleText = transform.SearchForNamedChild<Text>("Title");
            _descriptionText = transform.SearchForNamedChild<Text>("Description");
            _acceptText = transform.SearchForNamedChild<Text>("Toggle/Label");
        }

        // Use this for initialization
        void Start()
        {
            SetColours();
        }

        void SetColours()
        {
            // Only the submit label, the toggle label and the description take the brown text
            // colour; the title and the privacy label keep theirs.
            var brownColour = ColourReference.GetColour(ColourEnum.BrownColourText);
            //target button child for submit
            _submitText.color = brownColour;
            //target Toggle
            _acceptText.color = brownColour;
            _descriptionText.color = brownColour;
        }

        void ShowPrivacyPage()
        {
            // Opens the policy page through Application.OpenURL, outside the game.
            Application.OpenURL( "http://www.privacy-policy.example/privacypolicy/");
        }

        void SubmitGDPRInfo()
        {
            // The callback must run before deactivation, because OnDisable sets _onCompleteAction
            // to null.
            if(_onCompleteAction!=null)
                _onCompleteAction();
            gameObject.SetActive(false);
            _analyticsManager.LogAnalytic(TrackedEvent.PostGDPR);
        }

        public void ShowGDPRWindow(Action OnCompleteAction)
        {
            gameObject.SetActive(true);
            // A second call while the window is open replaces the stored callback.
            _onCompleteAction = OnCompleteAction;
        }
        
        private void OnEnable()
        {
            RegisterListeners();
            SetLocalizedText();
        }
        
        private void SetLocalizedText()
        {
            _titleText.text = _localizationManager.GetString("GDPR_PRIVACY_POLICY_TITLE");
            // The privacy button reuses the localized title in upper case.
            _privacyButtonText.text = _titleText.text.ToUpper();
            _descriptionText.text = _localizationManager.GetString("GDPR_PRIVACY_POLICY_DESC");
            _submitText.text = _localizationManager.GetString("GDPR_SUBMIT").ToUpper();
            _acceptText.text = _localizationManager.GetString("GDPR_ACCEPT");
            
        }

        private void RegisterListeners()
        {
            _privacyButton.onClick.AddListener(ShowPrivacyPage);
            _submitButton.onClick.AddListener(SubmitGDPRInfo);
        }
        
        public void OnDisable()
        {
            // RemoveAllListeners clears only handlers added from script. Each OnEnable therefore
            // starts with just the two handlers it adds, and listeners set in the inspector stay.
            _submitButton.onClick.RemoveAllListeners();
            _privacyButton.onClick.RemoveAllListeners();
            _onCompleteAction = null;
        }
    }
}
