using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIFader : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Image targetImage;
    
    [Header("Settings")]
    [SerializeField] private float fadeDuration = 0.5f;
    [SerializeField] private float fadeDelay = 0f;
    [SerializeField] private bool fadeOnStart = true;
    [SerializeField] private bool fadeIn = false;

    private void Awake()
    {
        // Try to get the Image component if not assigned
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }
        
        if (targetImage == null)
        {
            Debug.LogError("UIFader: No Image component found!");
            enabled = false;
            return;
        }
    }

    private void Start()
    {
        if (fadeOnStart)
        {
            if (fadeIn)
            {
                FadeIn();
            }
            else
            {
                FadeOut();
            }
        }
    }

    public void FadeIn()
    {
        // First, kill any existing tweens affecting this object
        targetImage.DOKill(false);
        
        // Set to invisible first
        Color color = targetImage.color;
        color.a = 0f;
        targetImage.color = color;
        
        // Create a new tween going to fully visible
        targetImage.DOFade(1f, fadeDuration)
            .SetDelay(fadeDelay)
            .SetEase(Ease.InOutSine);
    }

    public void FadeOut()
    {
        // First, kill any existing tweens affecting this object
        targetImage.DOKill(false);
        
        // Set to fully visible
        Color color = targetImage.color;
        color.a = 1f;
        targetImage.color = color;
        
        // Create a new tween going to invisible
        targetImage.DOFade(0f, fadeDuration)
            .SetDelay(fadeDelay)
            .SetEase(Ease.InOutSine);
    }

    public void SetFadeSettings(float duration, float delay)
    {
        fadeDuration = duration;
        fadeDelay = delay;
    }

    private void OnDestroy()
    {
        // Clean up all DOTween animations affecting this object
        if (targetImage != null)
        {
            targetImage.DOKill(false);
        }
    }
}
