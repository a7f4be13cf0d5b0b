/*
 * Shows the level-up reward dialogue: a sign and its pole slide in sideways, the sign swings to
 * rest, and a row of lightbulb glows blinks in staggered loops. Injection looks up the child
 * objects and registers the back button. SetModalDialogueFields fills the level and three reward
 * slots, and AnimateIn and AnimateOut run as coroutines. Every bulb tween is stored in
 * _activeSequences, and AnimateOut kills them all before hiding the panel, so each opening starts
 * a fresh set of loops.
 */
using System.Collections;
using System.Collections.Generic;
using CatCafe.Enums;
using CatCafe.Managers;
using Talbefen.Extensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.UI.ModalDialogue
{
    public class LevelUpModalPanel : ModalDialoguePanel
    {
        private Text _level;
        private Localization.LocalizedText _localizedLevel;
        private Text _rewardDescription1, _rewardDescription2, _rewardDescription3;
        private Image _rewardSprite1, _rewardSprite2, _rewardSprite3;
        private GameObject _container;
        /// <summary>
        /// One entry for each child named Glow1 to Glow14, collected in GetReferencesInternal and
        /// faded by the bulb loops.
        /// </summary>
        private List<Image> _lightbulbGlows;

        /// <summary>
        /// Local x positions of the sign and pole when hidden and when shown; y is fixed at 490 for
        /// the sign and 480 for the pole.
        /// </summary>
        public float OffScreenPosition;
        public float OnScreenPosition;
        /// <summary>
        /// Largest swing angle in degrees; the settling swings use a third, a sixth and a ninth of
        /// it.
        /// </summary>
        public float RotationCap = 15;
        
        private List<Sequence> _activeSequences;

        private GameObject _levelPole;
        
        [Inject]
        void Initialize(BackButtonManager backButtonManager)
        {
            GetReferencesInternal();
            InitialiseBackButton(backButtonManager,"LevelUpModal",300);
        }
        
        void Start()
        {
        }

        void GetReferencesInternal()
        {
            _container = transform.SearchForNamedChild("Container").gameObject;
            _level = _container.transform.SearchForNamedChild<Text>("Level");
            _localizedLevel = _level.GetComponent<Localization.LocalizedText>();
            
            _rewardDescription1 = _container.transform.SearchForNamedChild<Text>("Boxes/Box/ItemName");
            _rewardSprite1 = _container.transform.SearchForNamedChild<Image>("Boxes/Box/ItemImage");
            _rewardDescription2 = _container.transform.SearchForNamedChild<Text>("Boxes/Box2/ItemName");
            _rewardSprite2 = _container.transform.SearchForNamedChild<Image>("Boxes/Box2/ItemImage");
            _rewardDescription3 = _container.transform.SearchForNamedChild<Text>("Boxes/Box3/ItemName");
            _rewardSprite3 = _container.transform.SearchForNamedChild<Image>("Boxes/Box3/ItemImage");

            _levelPole = transform.SearchForNamedChild("Pole").gameObject;
            
            _lightbulbGlows = new List<Image>();
            for (int i = 1; i < 15; i++)
            {
                _lightbulbGlows.Add(_container.transform.SearchForNamedChild<Image>("Glow"+i,true));
            }

            _activeSequences = new List<Sequence>();
            AnimationSpeed = 5;
        }
        
        public override IEnumerator AnimateIn()
        {
            _audioManager.PlaySFX(AudioEvent.LevelUp);
            _audioManager.PlaySFX(SoundEventIn);
            // Both start off screen at their fixed heights, and the sign tilts to -RotationCap
            // over 0.4 s while the sequence below begins.
            _container.transform.localPosition = new Vector3(OffScreenPosition, 490, 0);
            _levelPole.transform.localPosition = new Vector3(OffScreenPosition, 480, 0);
            _container.transform.DORotate(new Vector3(0, 0, -RotationCap), 0.4f).SetEase(Ease.OutQuad);
            var s = DOTween.Sequence();
            // The callback starts both 0.5 s slides and the interval waits them out. With the
            // default cap of 15, the sign then swings to +15, -5, +2.5, -1.67 and 0 degrees, so
            // the sequence lasts 0.5 + 0.4 + 4 × 0.3 = 2.1 s.
            s.AppendCallback(() =>
                {
                    _container.transform.DOLocalMove(new Vector3(OnScreenPosition, 490, 0), 0.5f);
                    _levelPole.transform.DOLocalMove(new Vector3(OnScreenPosition, 480, 0), 0.5f);
                })
                .AppendInterval(0.5f)
                .Append(_container.transform.DORotate(new Vector3(0, 0, RotationCap), 0.4f).SetEase(Ease.OutQuad))
                .Append(_container.transform.DORotate(new Vector3(0, 0, -RotationCap / 3), 0.3f).SetEase(Ease.InOutQuad))
                .Append(_container.transform.DORotate(new Vector3(0, 0, RotationCap / 6), 0.3f).SetEase(Ease.InOutQuad))
                .Append(_container.transform.DORotate(new Vector3(0, 0, -RotationCap / 9), 0.3f).SetEase(Ease.InOutQuad))
                .Append(_container.transform.DORotate(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.OutBack))
                .Play();
            // The bulbs start at once and keep looping; the coroutine waits only for the swing
            // sequence.
            startLightbulbSeqeunce();
            yield return s.WaitForCompletion();
        }

        
        void startLightbulbSeqeunce()
        {
            // Each bulb cycle lasts 0.1 + 0.2 + 0.3 + 0.1 = 0.7 s, split into steps of 0.7 / 3.5 =
            // 0.2 s.
            float bulbsPerCycle = 3.5f;
            float fadeInTime = 0.1f;
            float onTime = 0.2f;
            float fadeOutTime = 0.3f;
            float offTime = 0.1f;
            float timing = (fadeInTime + onTime + fadeOutTime);
            float offset = 0.3f;
            int count = 0;
            
            foreach (var glow in _lightbulbGlows)
            {
                glow.DOFade(0, 0);
                var seq = DOTween.Sequence();
                _activeSequences.Add(seq);
                // The start delay is 0.3 + 0.2 × (count % 3.5), with the remainder taken in float,
                // so bulbs 0 to 7 wait 0.3, 0.5, 0.7, 0.9, 0.4, 0.6, 0.8 and 0.3 s and neighbours
                // blink out of phase.
                seq.AppendInterval( offset + (timing + offTime) / bulbsPerCycle * (count % bulbsPerCycle)).OnComplete(() =>
                {
                    var seq2 = DOTween.Sequence();
                    seq2.Append(glow.DOFade(0.8f, fadeInTime))
                        .AppendInterval(onTime)
                        .Append(glow.DOFade(0.0f, fadeOutTime))
                        .AppendInterval( offTime)
                        .SetLoops(-1);
                    // The start delays are tracked too, so one still pending when the panel closes
                    // is killed with the loops.
                    _activeSequences.Add(seq2);
                });
                count++;
            }
        }

        void stopLightbulbSeqeunce()
        {
            foreach (var seq in _activeSequences)
            {
                if(seq!=null)
                    seq.Kill();
            }      
            _activeSequences.Clear();    
        }

        public override IEnumerator AnimateOut(UIControllers.ModalDialogueController modalDialogueController)
        {
            // The slide and tilt mirror the entrance, and no out sound is played. The 0.5 s wait
            // covers the slide before the bulbs are stopped and the panel is hidden.
            _container.transform.DOLocalMove(new Vector3(OffScreenPosition, 490, 0), 0.5f);
            _levelPole.transform.DOLocalMove(new Vector3(OffScreenPosition, 480, 0), 0.5f);
            _container.transform.DORotate(new Vector3(0, 0, RotationCap), 0.25f).SetEase(Ease.OutQuad);
            yield return new WaitForSeconds(0.5f);
            stopLightbulbSeqeunce();
            gameObject.SetActive(false);
        }
        
        public override void SetModalDialogueFields(ModalDialogueBase modalDialogue)
        {
            // Requires a LevelUpModalBase; with any other type the as cast gives null and the
            // first member access throws.
            LevelUpModalBase levelUpModal = modalDialogue as LevelUpModalBase;
            
            // The key update comes first so the number is appended to whatever text it leaves; for
            // level 7 the text ends in a space and 7.
            _localizedLevel.SetKeyAndUpdate("LEVEL");
            _level.text = _level.text + " " + levelUpModal.Level;
            
            _rewardSprite1.sprite = levelUpModal.RewardSprite1;
            _rewardSprite2.sprite = levelUpModal.RewardSprite2;
            _rewardSprite3.sprite = levelUpModal.RewardSprite3;
            _rewardDescription1.text = levelUpModal.RewardDescription1;
            _rewardDescription2.text = levelUpModal.RewardDescription2;
            _rewardDescription3.text = levelUpModal.RewardDescription3;

            
            // Unlike the base version, this leaves the title, descriptions, confirm button layout
            // and dismiss button unchanged.
            _denyButton.SetActive(modalDialogue.CanDeny);
        }
    }
}
