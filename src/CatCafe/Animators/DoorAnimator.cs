/*
 * Swaps the café door between closed and open sprites for a set time and plays an enter or exit
 * sound. The closed sprite is taken from the "Door" child's current sprite when injection happens.
 * The open sprite is loaded only in GameStarted, after the instance registers with the
 * StartableManager, so opening the door depends on that startup call having run. StartOpenDoor
 * restarts the timed routine, so a new request replaces one that is still running.
 */
using Talbefen.Extensions;
using System.Collections;
using UnityEngine;
using CatCafe.Enums;
using CatCafe.Managers;
using CatCafe.Interfaces;
using Zenject;

namespace CatCafe.Animators
{
    public class DoorAnimator : RendererBase, IGameStartable
    {
        private Coroutine _doorOpenRoutine;

        private SpriteRenderer _doorRenderer;

        // Sprites.
        private Sprite _doorClosedSprite;
        private Sprite _doorOpenSprite;


        private AudioManager _audioManager;
        private ResourceManager _resourceManager;
        private StartableManager _startableManager;


        [Inject]
        private void Initialize(AudioManager audioManager, ResourceManager resourceManager, StartableManager startableManager)
        {
            _audioManager = audioManager;
            _resourceManager = resourceManager;
            
            _startableManager = startableManager;
            _startableManager.RegisterForStartup(this);

            GetReferences();
        }

        private void GetReferences()
        {
            _doorRenderer = transform.SearchForNamedChild<SpriteRenderer>("Door");
            _doorClosedSprite = _doorRenderer.sprite;
        }

        /// <summary>
        /// Repeated calls restart the timer and the sound. For example, a 1-second opening
        /// interrupted at 0.6 seconds by another 1-second call keeps the door open until about 1.6
        /// seconds in total.
        /// </summary>
        public void StartOpenDoor(float duration, bool customerEntering)
        {
            // Kill the door routine (if applicable) and start a new one.
            if (_doorOpenRoutine != null)
            {
                StopCoroutine(_doorOpenRoutine);
            }

            _doorOpenRoutine = StartCoroutine(OpenDoor(duration, customerEntering));
        }

        private IEnumerator OpenDoor(float duration, bool customerEntering)
        {
            // Play a sound based on whether the door is opening for a customer to enter or exit.
            if (customerEntering)
            {
                _audioManager.PlaySFX(AudioEvent.CustomerEnter);
            }
            else
            {
                _audioManager.PlaySFX(AudioEvent.CustomerExit);
            }

            // Set the door to an open sprite.
            _doorRenderer.sprite = _doorOpenSprite;

            // The timer uses Time.deltaTime, so the open time follows Unity's time scale.
            float timer = 0f;
            while (timer < duration)
            {
                timer += Time.deltaTime;
                yield return 0;
            }

            // Reset the door back to a closed sprite.
            _doorRenderer.sprite = _doorClosedSprite;
        }

        public void GameStarted()
        {
            _doorOpenSprite = _resourceManager.GetSpriteFromEnvironmentName("RedDoor_1_Open");
        }
    }
}
