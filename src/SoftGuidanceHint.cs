/*
 * Drives a guidance hint image in one of two loops: Bounce fades it in and moves it back and forth
 * between two local positions, and Pulse repeatedly shrinks it from double size while fading it in
 * and out. Both start methods stop every running coroutine first, so only one loop runs at a time,
 * and _pulseRoutine marks a running pulse so a repeated StartPulse does nothing. Start shifts
 * positions once for iPhone X devices using the injected DeviceManager.
 */
using System.Collections;
using CatCafe.Managers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class SoftGuidanceHint : MonoBehaviour {
    private Image _mainImage;

    public bool IsCircleGuidance;

    public Vector3 _startPosition = new Vector3(0,-420,0);
    public Vector3 _endPosition = new Vector3(0, -450, 0);

    public Vector2 iphoneXArrowBump = new Vector2(-20, 0);
    public Vector2 iPhoneXCircleBump = Vector2.zero;

    DeviceManager _deviceManager;
    
    Vector2 _startDimensions;
    Coroutine _pulseRoutine;

    [Inject]
    public void Initialise(DeviceManager deviceManager) => _deviceManager = deviceManager;

    private void Start() {
        _mainImage = GetComponent<Image>();
        _startDimensions = GetComponent<RectTransform>().sizeDelta;

        if (_deviceManager.IsiPhoneX)
        {
            if(IsCircleGuidance)
            {
                _mainImage.rectTransform.anchoredPosition += iPhoneXCircleBump;
            }
            else
            {
                // For the arrow, both ends of the bounce are shifted and the hint snaps to the new
                // start; the circle only moves its anchored position.
                _endPosition += (Vector3)iphoneXArrowBump;
                _startPosition += (Vector3)iphoneXArrowBump;
                transform.localPosition = _startPosition;
            }
        }
    }

    public void StartBounce(float delay = 0)
    {
        // Calls on an inactive object are ignored, as a coroutine cannot start there.
        if (gameObject.activeSelf)
        {
            StopAllCoroutines();
            // Cleared so a later StartPulse is not blocked after the pulse was stopped here.
            _pulseRoutine = null;
            StartCoroutine(Bounce(delay));
        }
    }

    public void StartPulse(float delay = 0)
    {
        if (_pulseRoutine != null) return;
        StopAllCoroutines();
        _pulseRoutine = StartCoroutine(Pulse(delay));
    }

    // Deactivating stops every coroutine, the pulse too.
    private void OnDisable() => _pulseRoutine = null;

    public void Stop()
    {
        StopAllCoroutines();
        _pulseRoutine = null;
        _mainImage.DOKill();
        // Running tweens on the image are killed first so the 0.1 second fade-out is not
        // overridden.
        _mainImage.DOFade(0f, 0.1f);
    }

    IEnumerator Bounce(float delay) {

        if(delay > 0) {
            yield return new WaitForSeconds(delay);
        }

        yield return null;

        float fadeTime = 0.1f;
        _mainImage.DOFade(1, fadeTime);

        float moveTime = 0.2f;

        while (true) {
            // Each pass makes two 0.4 second round trips, which is 0.8 seconds of motion, then
            // rests 1 second.
            yield return transform.DOLocalMove(_endPosition, moveTime).WaitForCompletion();
            yield return transform.DOLocalMove(_startPosition, moveTime).WaitForCompletion();
            yield return transform.DOLocalMove(_endPosition, moveTime).WaitForCompletion();
            yield return transform.DOLocalMove(_startPosition, moveTime).WaitForCompletion();
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator Pulse(float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        yield return null;

        float lowFade = 0f;
        float highFade = 1f;

        float inTime = 0.4f;
        float outTime = 0.2f;
        _mainImage.DOFade(lowFade, 0f);
        // A 50 by 50 hint grows to 100 by 100, and each beat shrinks it back.
        Vector2 largeDimensions = new Vector2(_startDimensions.x * 2f, _startDimensions.y * 2f);
        _mainImage.rectTransform.DOSizeDelta(largeDimensions, 0.1f);

        while (true)
        {
            // Each beat snaps to double size, shrinks over 0.4 seconds while fading in, then fades
            // out over 0.2; two beats run before a 0.5 second rest.
            _mainImage.rectTransform.DOSizeDelta(largeDimensions, 0);
            _mainImage.DOFade(highFade, inTime);
            yield return _mainImage.rectTransform.DOSizeDelta(_startDimensions, inTime).WaitForCompletion();
            yield return _mainImage.DOFade(lowFade, outTime).WaitForCompletion();

            _mainImage.rectTransform.DOSizeDelta(largeDimensions, 0);
            _mainImage.DOFade(highFade, inTime);
            yield return _mainImage.rectTransform.DOSizeDelta(_startDimensions, inTime).WaitForCompletion();
            yield return _mainImage.DOFade(lowFade, outTime).WaitForCompletion();
            yield return new WaitForSeconds(0.5f);
        }
    }
}
