using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows queued title cards one at a time, fading in, holding, then fading out.
/// </summary>
public class SplashText : MonoBehaviour {
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI subtitleText;
    public Image splashImage;
    public float fadeInDuration = 1.0f;
    public float displayDuration = 5.0f;
    public float fadeOutDuration = 1.0f;

    /// <summary>
    /// Static, so the queue and busy flag are shared by every instance. The queue survives scene
    /// changes until ResetSplashQueue; the flag is cleared when the instance showing a card goes.
    /// </summary>
    private static Queue<SplashInfo> splashQueue = new Queue<SplashInfo>();
    private static bool isDisplaying = false;
    private bool showsCard = false;

    void Start() {
        // Initialize alpha to 0 for all elements
        SetAlpha(titleText, 0f);
        SetAlpha(subtitleText, 0f);
        SetAlpha(splashImage, 0f);
    }

    void Update() {
        // Check if there's any splash text in the queue and if not currently displaying
        if (splashQueue.Count > 0 && !isDisplaying) {
            SplashInfo info = splashQueue.Dequeue();
            SetText(info.title, info.subtitle);
            SetImage(info.image);
            StartCoroutine(FadeIn());
        }
    }

    public static void EnqueueSplashText(string title, string subtitle, Sprite image) {
        SplashInfo newSplash = new SplashInfo(title, subtitle, image);
        splashQueue.Enqueue(newSplash);
    }

    public static void ResetSplashQueue() {
        splashQueue.Clear();
        isDisplaying = false;
    }

    IEnumerator FadeIn() {
        // Stays true through the fade in, the hold and the fade out, so the next card waits for
        // all three.
        isDisplaying = true;
        showsCard = true;
        float elapsedTime = 0f;

        while (elapsedTime < fadeInDuration) {
            elapsedTime += Time.deltaTime;
            // The last step may go past 1, but Lerp clamps it, so alpha ends at exactly 1.
            float alpha = Mathf.Lerp(0f, 1f, elapsedTime / fadeInDuration);
            SetAlpha(titleText, alpha);
            SetAlpha(subtitleText, alpha);
            SetAlpha(splashImage, alpha);
            yield return null;
        }

        yield return new WaitForSeconds(displayDuration);
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut() {
        float elapsedTime = 0f;

        while (elapsedTime < fadeOutDuration) {
            elapsedTime += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeOutDuration);
            SetAlpha(titleText, alpha);
            SetAlpha(subtitleText, alpha);
            SetAlpha(splashImage, alpha);
            yield return null;
        }
        isDisplaying = false;
        showsCard = false;
    }

    void OnDestroy() {
        // The card's coroutine goes with this object, so it can no longer clear the flag itself.
        if (showsCard) {
            isDisplaying = false;
        }
    }

    void SetAlpha(Graphic graphic, float alpha) {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    void SetText(string title, string subtitle) {
        titleText.text = title;
        subtitleText.text = subtitle;
    }

    void SetImage(Sprite sprite) {
        splashImage.sprite = sprite;
    }

    private class SplashInfo {
        public string title;
        public string subtitle;
        public Sprite image;

        public SplashInfo(string title, string subtitle, Sprite image) {
            this.title = title;
            this.subtitle = subtitle;
            this.image = image;
        }
    }
}
