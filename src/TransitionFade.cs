/*
 * Fades a full-screen black Image in and out over half a second. StartEffect builds the image once
 * under this object and raises its alpha each frame until it passes 1, then calls its callback.
 * EndEffect waits 0.1 s and lowers the alpha until it drops below 0, then hides the image and
 * calls its callback. Both coroutines compute alpha from the shared _timeLeft.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TransitionFade : TransitionBase
{
    private const float DEFAULT_FADE_TIME = 0.5f;
    private static readonly Color FADE_COLOR = Color.black;

    private Image _fadeImage;
    private float _fadeTime = DEFAULT_FADE_TIME;
    private float _timeLeft;

    private System.Action _fadeInComplete;
    private System.Action _fadeOutComplete;

    public override void StartEffect(System.Action fadeInComplete)
    {
        _fadeInComplete = fadeInComplete;

        if (_fadeImage == null)
        {
            GameObject go = new GameObject("FadeImage");
            _fadeImage = go.AddComponent<Image>();
            go.transform.SetParent(gameObject.transform);
            go.transform.localPosition = Vector3.zero;
            // The cast holds because adding an Image gives the object a RectTransform.
            RectTransform rectTransform = go.transform as RectTransform;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.localScale = Vector2.one;
        }

        Color color = FADE_COLOR;
        color.a = 0;
        _fadeImage.color = color;
        _fadeImage.gameObject.SetActive(true);

        // Starting at 0 makes the first frame's alpha deltaTime / 0.5.
        _timeLeft = 0f;
        StartCoroutine(FadeIn());
    }

    public override void EndEffect(System.Action fadeOutComplete)
    {
        _fadeOutComplete = fadeOutComplete;

        // Starting at the full fade time makes the first alpha just under 1.
        _timeLeft = _fadeTime;
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeIn()
    {
        // The loop runs while alpha is at most 1, so the last frame leaves it slightly above, e.g.
        // 0.51 / 0.5 gives 1.02; FadeInComplete then resets it to solid black.
        while (_fadeImage.color.a <= 1)
        {
            _timeLeft += Time.deltaTime;
            UpdateColor();
            yield return null;
        }

        FadeInComplete();
    }

    private IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(0.1f);

        // Stops once alpha dips below 0.
        while (_fadeImage.color.a >= 0)
        {
            _timeLeft -= Time.deltaTime;
            UpdateColor();

            yield return null;
        }

        FadeOutComplete();
    }

    private void UpdateColor()
    {
        // For example, 0.25 s left of 0.5 gives an alpha of 0.5.
        float alpha = _timeLeft / _fadeTime;
        Color color = _fadeImage.color;
        color.a = alpha;
        _fadeImage.color = color;
    }

    private void FadeInComplete()
    {
        _fadeImage.color = FADE_COLOR;

        if (_fadeInComplete != null)
        {
            _fadeInComplete();
        }
    }

    private void FadeOutComplete()
    {
        // Hidden, not destroyed, so the next StartEffect reuses the same image.
        _fadeImage.gameObject.SetActive(false);

        if (_fadeOutComplete != null)
        {
            _fadeOutComplete();
        }
    }
}
