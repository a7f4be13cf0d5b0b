/*
 * Modal panel that shows a customer's bio: name with age, occupation and a live portrait. The
 * portrait comes from a cloned skin of the customer's Spine skeleton, rendered by a camera into a
 * render texture on a RawImage. A regular panel shows one preferred cat trait. A VIP panel shows
 * unlocked description paragraphs, four trait slots, an unlock prompt and a ribbon once fully
 * unlocked. Injection looks up child objects along one of two layouts, chosen by IsVIPPanel.
 * SetModalDialogueFields fills the panel from a CustomerBioBase, AnimateIn rebuilds the portrait
 * and scales the window in, and AnimateOut scales it out and frees the texture. FadeInFields
 * animates the reveal of a single VIP slot.
 */
using System.Collections;
using CatCafe.Animators;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Localization;
using CatCafe.Managers;
using CatCafe.UI.CustomerBio;
using CatCafe.UI.UIButton;
using CatCafe.UIControllers;
using DG.Tweening;
using Talbefen.Extensions;
using Spine;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.UI.ModalDialogue
{
    /// <summary>
    /// Modal dialogue panel that shows the customer bio.
    /// </summary>
    public class CustomerBioPanel : ModalDialoguePanel
    {
        /// <summary>
        /// Read during injection to choose which children to look up, so it must be set before
        /// Zenject runs Initialize.
        /// </summary>
        public bool IsVIPPanel = false;

        public CustomerInstance CustomerInstance;

        Text _customerName;
        Text _occupation;
        Text _traitPreference;
        LocalizedText _localizedTraitPreference;
        Image _traitImage;
        WorldManager _worldManager;
        Camera _camera;
        RawImage _profile;
        Spine.Unity.SkeletonAnimation _dummyCustomer;
        DragHint _dragHint;
        Transform _window;
        /// <summary>
        /// Owned by this panel: created in SetupRenderTexture and freed in ReleaseRenderTexture.
        /// </summary>
        RenderTexture _rt;


        LocalizationManager _localizationManager;
        StatisticsManager _statsManager;
        ResourceManager _resourceManager;
        CustomerManager _customerManager;
        ModalDialogueManager _modalDialogueManager;

        /// <summary>
        /// Reset and recomputed in SetModalDialogueFields; when true, WaitUpdateUnlockPrompt leaves
        /// the prompt alone.
        /// </summary>
        bool _vipIsMaxed = false;

        #region VIP setup
        //large description
        Transform _largeDescription;
        Transform _paragraphs;
        /// <summary>
        /// These arrays come from separate GetComponentsInChildren calls and are indexed in
        /// parallel, so index i in each must refer to the same paragraph row.
        /// </summary>
        Text[] _descriptions;
        Image[] _bulletPoints;
        LocalizedText[] _localizedDescriptions;
        RectTransform _unlockPromptRoot;

        //grid column
        Text[] _preferences;
        LocalizedText[] _localizedPreferences;
        /// <summary>
        /// Indexed in parallel with _preferences and _localizedPreferences, one entry per trait
        /// slot.
        /// </summary>
        Image[] _traitImages;
        Text _aboutText;

        Image _ribbon;

        #endregion

        [Inject]
        void Initialize(WorldManager worldManager, DragHint dragHint, LocalizationManager localizationManager, StatisticsManager statsManager, 
                        ResourceManager resourceManager, CustomerManager customerManager, ModalDialogueManager modalDialogueManager, BackButtonManager backButtonManager)
        {
            _worldManager = worldManager;
            _dragHint = dragHint;
            _localizationManager = localizationManager;
            _statsManager = statsManager;
            _resourceManager = resourceManager;
            _customerManager = customerManager;
            _modalDialogueManager = modalDialogueManager;
            // References are resolved here, during injection, so they exist before Start and
            // before any dialogue data is applied.
            GetReferencesInternal();
            InitialiseBackButton(backButtonManager, "CustomerBio", 400);
        }

        void Start()
        {
            // Start builds the skin and texture once, and AnimateIn builds them again on every
            // opening; SetupRenderTexture frees any earlier texture first.
            SetCustomerSkin();
            SetupRenderTexture();
            if(IsVIPPanel)
                StartCoroutine(WaitUpdateUnlockPrompt());
        }

        void GetReferencesInternal()
        {
            _window = transform.SearchForNamedChild<Transform>("Container/Window");
            var body = _window.SearchForNamedChild("Body");
            _customerName = body.SearchForNamedChild<Text>("NameValue");
            _occupation = body.SearchForNamedChild<Text>("Occupation");
            _camera = transform.SearchForNamedChild<Camera>("Container/Camera");
            _profile = _window.SearchForNamedChild<RawImage>("Mask/Profile");
            _dummyCustomer = transform.SearchForNamedChild<Spine.Unity.SkeletonAnimation>("Container/DummyCustomer");
            _dismissButton = _window.SearchForNamedChild<CustomButton>("FakeCloseButton");
            // The close button is wired here, so dismissing works for both layouts.
            _dismissButton.RegisterEvent(HandleCloseDialogue);

            if (IsVIPPanel)
            {
                _largeDescription = _window.SearchForNamedChild("LargeDescription");
                _paragraphs = _largeDescription.SearchForNamedChild("Paragraphs");
                // GetComponentsInChildren skips inactive objects by default, so only rows active
                // at injection time are collected.
                _bulletPoints = _paragraphs.GetComponentsInChildren<Image>();
                _descriptions = _paragraphs.GetComponentsInChildren<Text>();
                _localizedDescriptions = _paragraphs.GetComponentsInChildren<LocalizedText>();

                var gridColumn = body.SearchForNamedChild("VIPPass/Preferences");
                _preferences = gridColumn.GetComponentsInChildren<Text>();
                _localizedPreferences = gridColumn.GetComponentsInChildren<LocalizedText>();
                _traitImages = gridColumn.GetComponentsInChildren<Image>();
                _unlockPromptRoot = _largeDescription.SearchForNamedChild<RectTransform>("UnlockPrompt");
                _aboutText = _largeDescription.SearchForNamedChild<Text>("About");
                _ribbon = _window.SearchForNamedChild<Image>("Ribbon");
            }
            else
            {
                _traitPreference = body.SearchForNamedChild<Text>("PreferenceValue");
                _localizedTraitPreference = (_traitPreference.GetComponent<LocalizedText>());
                _traitImage = body.SearchForNamedChild<Image>("TraitImage");
            }


            AnimationSpeed = 5f;
        }

        public override void SetModalDialogueFields(ModalDialogueBase modalDialogue)
        {
            // The panel is reused, so every field below is overwritten each time a dialogue is
            // shown.
            _animationDuration = modalDialogue.AnimationDuration;

            CustomerInstance = (modalDialogue as CustomerBioBase).CustomerInstance;

            //build the age string.
            var age = int.Parse((modalDialogue as CustomerBioBase).Age);
            // An age of zero or less shows only a space; for example, an age of 27 appends ", 27"
            // to the name.
            var ageString = age > 0 ? ", " + age.ToString() : " ";

            _customerName.text = _customerManager.GetCustomerName(CustomerInstance) + ageString;

            _occupation.text = _customerManager.GetDisplayableCustomerOccupation(CustomerInstance);
            _occupation.color = ColourReference.GetColour(ColourEnum.BrownColourText);

            // The deny button follows the dialogue's CanDeny flag.
            _denyButton.SetActive(modalDialogue.CanDeny);

            // Reset because the same panel instance is reused across customers.
            _vipIsMaxed = false;

            if (IsVIPPanel)
            {
                // A VIP panel expects a VIPCustomerInstance; the cast yields null for any other
                // customer type.
                var vipCustomer = CustomerInstance as VIPCustomerInstance;
                // The ribbon stays hidden unless all four paragraphs are unlocked, as checked
                // further down.
                _ribbon.enabled = false;

                var customerName = _customerManager.GetCustomerName(CustomerInstance);
                var aboutTitle = _localizationManager.GetString("VIP_LARGE_DESCRIPTION_TITLE");
                //populate the description
                _occupation.text = _localizationManager.GetString(_customerManager.GetCustomerOccupation(vipCustomer));
                // The localised title is a format string that receives the customer's name.
                _aboutText.text = string.Format(aboutTitle, customerName);

                var pinkColour = ColourReference.GetColour(ColourEnum.PinkColourText);

                for (var i = 0; i < _descriptions.Length; i++)
                {
                    var currentDescription = _descriptions[i];

                    // Paragraph i is shown only if i is below NoParagraphsUnlocked; with 2
                    // unlocked, rows 0 and 1 show and rows 2 and 3 are hidden. VIPDescriptions
                    // must have at least that many keys.
                    if (i < vipCustomer.NoParagraphsUnlocked)
                    {
                        currentDescription.transform.parent.gameObject.SetActive(true);
                        _localizedDescriptions[i].SetKeyAndUpdate((modalDialogue as CustomerBioBase).VIPDescriptions[i]);
                        currentDescription.color = pinkColour;
                        _bulletPoints[i].GetComponent<Image>().enabled = true;
                    }
                    else
                    {
                        currentDescription.transform.parent.gameObject.SetActive(false);
                        currentDescription.text = string.Empty;
                        _bulletPoints[i].GetComponent<Image>().enabled = false;
                    }
                        
                }

                // With three unlocked traits and NoFieldsRevealed at 0, the count becomes 2. The
                // loop below then shows slots 0 and 1, and the third trait stays hidden.
                if(vipCustomer.NoFieldsRevealed < vipCustomer.UnlockedTraits.Length)
                {
                    vipCustomer.NoFieldsRevealed = vipCustomer.UnlockedTraits.Length - 1;
                }

                // There are always four trait slots, so _preferences and _traitImages need at
                // least four entries each.
                for (var i = 0; i < 4; i++)
                {
                    var traitIndex = i + 1;
                    //the max unlockable traits
                    if (traitIndex <= vipCustomer.UnlockedTraits.Length && traitIndex <= vipCustomer.NoFieldsRevealed)
                    {
                        //show
                        ShowCatTrait(i);
                    }
                    else
                    {
                        //hide
                        _preferences[i].text = "? ? ?";
                        // Slots not yet revealed show placeholder text and the help icon.
                        _traitImages[i].sprite = _resourceManager.GetSpriteFromEnum(IconSpriteType.IconHelp);
                    }
                }

                // Four unlocked paragraphs mark the VIP as fully unlocked: the unlock prompt is
                // hidden and the ribbon is shown.
                if(vipCustomer.NoParagraphsUnlocked == 4)
                {
                    //the vip is fully maxed.
                    _vipIsMaxed = true;
                    _unlockPromptRoot.gameObject.SetActive(false);
                    _ribbon.enabled = true;
                }
                else
                {
                    //enable so that it animates in.
                    _unlockPromptRoot.gameObject.SetActive(true);
                }
            }
            else
            {
                // A regular customer shows only the first desired trait, so that list must not be
                // empty.
                var traitToShow = _resourceManager.GetLocalizationKeyFromCatTrait(_customerManager.GetDesiredTraitsForCustomer(CustomerInstance)[0]);
                _resourceManager.GetSpriteFromCatTraitIntoImage(_customerManager.GetDesiredTraitsForCustomer(CustomerInstance)[0], _traitImage);
                _localizedTraitPreference.SetKeyAndUpdate(traitToShow);
            }
        }

        /// <summary>
        /// Hides the unlock prompt, waits 0.2 seconds, shows it again, and then moves its top edge
        /// below the paragraphs.
        /// </summary>
        IEnumerator WaitUpdateUnlockPrompt()
        {
            if (!_vipIsMaxed)
            {
                //find out how long it will take the desc to reveal in order to update the prompt's size.
                _unlockPromptRoot.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.2f);
                _unlockPromptRoot.gameObject.SetActive(true);

                // If the paragraphs are 300 units tall, the prompt's top offset becomes -325,
                // which is their height plus 25 units of padding.
                var paraRect = _paragraphs.GetComponent<RectTransform>();
                //add padding to make it look nicer
                var padding = 25f;
                //we want the rectTransform offset to be the top paragraph height plus the padding.
                var newTop = -paraRect.rect.height - padding;
                //set the new value.
                _unlockPromptRoot.offsetMax = new Vector2(_unlockPromptRoot.offsetMax.x, newTop);
            }
        }

        void SetCustomerSkin()
        {
            // The portrait copies the skin of the customer's live skeleton, so its Animator must
            // be a CustomerAnimator.
            var clone = SkinUtilities.GetClonedSkin((CustomerInstance.Behaviour.AI.Animator as CustomerAnimator).SkeletonAnimation.skeleton, "customersSkin", true, true, true);
            _dummyCustomer.skeleton.SetSkin(clone);
            // Resetting the slots and updating with zero time applies the new skin immediately,
            // without advancing any animation.
            _dummyCustomer.skeleton.SetSlotsToSetupPose();
            _dummyCustomer.Update(0);
        }

        void SetupRenderTexture()
        {
            // Both Start and AnimateIn call this method, so the previous texture is freed first
            // instead of being left alive.
            ReleaseRenderTexture();

            // A 256 by 256 ARGB32 texture with a 16-bit depth buffer, shared between the portrait
            // camera and the RawImage.
            _rt = new RenderTexture(256, 256, 16, RenderTextureFormat.ARGB32);
            _rt.Create();

            _camera.targetTexture = _rt;
            _profile.texture = _rt;
        }

        void ReleaseRenderTexture()
        {
            if (_rt != null)
            {
                _rt.Release();
                Object.Destroy(_rt);
            }
        }

        public override System.Collections.IEnumerator AnimateIn()
        {
            // The tracked name is the displayed text, so it includes the age suffix.
            var dataToSend = new System.Collections.Generic.Dictionary<string, string>();
            dataToSend.Add("CustomerName", _customerName.text);
            _statsManager.SendEvent(TrackedEvent.BioOpened, dataToSend);
            
            SetCustomerSkin();
            SetupRenderTexture();
            _audioManager.PlaySFX(SoundEventIn);
            
            _dragHint.SetWidgetActive(false);
            // The window starts at a tenth of its size and grows to full size over
            // _animationDuration with an OutBack ease.
            _window.gameObject.transform.localScale = new Vector3(0.1f, 0.1f);

            var s = DOTween.Sequence();

            s.Append(_window.gameObject.transform.DOScale(1f, _animationDuration).SetEase(Ease.OutBack));
            s.SetEase(Ease.InOutSine);

            if (IsVIPPanel)
                StartCoroutine(WaitUpdateUnlockPrompt());

            // yield return 0 waits one frame before the modal manager is told the panel is open.
            yield return 0;

            _modalDialogueManager.OnCustomerBioPanelOpened(this);
        }

        public override System.Collections.IEnumerator AnimateOut(ModalDialogueController modalDialogueController)
        {
            _audioManager.PlaySFX(SoundEventOut);
            var s = DOTween.Sequence();
            s.Append(_window.gameObject.transform.DOScale(0f, _animationDuration).SetEase(Ease.InBack));
            // Cleanup waits for the scale-out tween to finish, so the portrait stays visible while
            // the window shrinks, and then the panel is deactivated.
            s.OnComplete(() =>
            {
                _dummyCustomer.skeleton.Skin = null;
                _camera.targetTexture = null;
                _profile.texture = null;
                ReleaseRenderTexture();
                gameObject.SetActive(false);
            });
            s.SetEase(Ease.InOutSine);

            // The drag hint comes back only if the world has recorded no interactions yet.
            if (_worldManager.GetTotalInteractionCount() == 0)
            {
                _dragHint.SetWidgetActive(true);
            }

            yield return 0;
        }

        /// <summary>
        /// Timeline for one slot: the paragraph and ribbon vanish at once while the trait fades out
        /// over 0.7 s. After a 0.5 s wait the trait is filled in and fades back in over 0.7 s. The
        /// paragraph then fades in over 0.7 s, for 2.6 s in total.
        /// </summary>
        public void FadeInFields(int fieldIndex)
        {
            //Sets up the blanks ready for fading in
            var fieldsSequence = DOTween.Sequence();
            fieldsSequence.Append(_descriptions[fieldIndex].DOFade(0f, 0f).SetEase(Ease.OutSine));
            fieldsSequence.Join(_preferences[fieldIndex].DOFade(0f, 0.7f).SetEase(Ease.OutSine));
            fieldsSequence.Join(_traitImages[fieldIndex].DOFade(0f, 0.7f).SetEase(Ease.OutSine));
            fieldsSequence.Join(_ribbon.DOFade(0f, 0f));
            fieldsSequence.AppendInterval(0.5f);
            //adds the trait we fade to
            fieldsSequence.AppendCallback(() =>
            {
                ShowCatTrait(fieldIndex);
            });

            //transition from trait to para
            fieldsSequence.Append(_preferences[fieldIndex].DOFade(1f, 0.7f).SetEase(Ease.InSine));
            fieldsSequence.Join(_traitImages[fieldIndex].DOFade(1f, 0.7f).SetEase(Ease.InSine));
            fieldsSequence.Append(_descriptions[fieldIndex].DOFade(1f, 0.7f).SetEase(Ease.InSine));

            //we have unveiled all traits, we can add the ribbon on top.
            if (fieldIndex == _traitImages.Length - 1)
            {
                // This scale-up runs outside the sequence, so the ribbon is already at five times
                // its size when it appears at 2.6 s. It then shrinks to 0.8 by 3.1 s.
                _ribbon.transform.DOScale(5f, 0f);
                fieldsSequence.Append(_ribbon.DOFade(1f, 0f));
                fieldsSequence.Append(_ribbon.transform.DOScale(0.8f, 0.5f).SetEase(Ease.OutBack));

                // Slight delay so it plays just after the goal sound ends
                var ribbonSequence = DOTween.Sequence();
                // A separate sequence plays the goal sound at 2.8 s, while the ribbon is still
                // settling into place.
                ribbonSequence.AppendInterval(2.8f);
                ribbonSequence.AppendCallback(()=>
                {
                    _audioManager.PlaySFX(AudioEvent.GoalSuccess);
                });
            }
        }

        void ShowCatTrait(int i)
        {
            var vipCustomer = CustomerInstance as VIPCustomerInstance;

            // Does nothing for non-VIP customers or for slots beyond the trait images; otherwise i
            // must also be valid for UnlockedTraits.
            if (vipCustomer == null || i >= _traitImages.Length)
                return;

            _preferences[i].enabled = true;
            _traitImages[i].enabled = true;
            var trait = vipCustomer.UnlockedTraits[i];
            var traitKey = _resourceManager.GetLocalizationKeyFromCatTrait(trait);
            _localizedPreferences[i].SetKeyAndUpdate(traitKey);
            _resourceManager.GetSpriteFromCatTraitIntoImage(trait, _traitImages[i]);
        }
    }

}
