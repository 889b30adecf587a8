using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private UIFader uiFader; // Single UIFader for the splash image

    [Header("Settings")]
    [SerializeField] private float splashDuration = 12f; // Total time to display splash screen
    [SerializeField] private string mainMenuSceneName = "MainMenu";

    private void Start()
    {
        // Validate references and try to find UIFader if not assigned
        if (uiFader == null) 
        {
            uiFader = GetComponentInChildren<UIFader>();
            if (uiFader == null)
            {
                Debug.LogError("SplashScreenManager: No UIFader component found!");
                return;
            }
        }
        
        StartCoroutine(SplashScreenSequence());
    }

    private IEnumerator SplashScreenSequence()
    {
        // Display splash screen for the specified duration
        yield return new WaitForSeconds(splashDuration);
        
        // Ensure fade settings are correct
        uiFader.SetFadeSettings(0.5f, 0f);
        
        // Start fade out
        uiFader.FadeIn();
        
        // Wait for fade to complete
        yield return new WaitForSeconds(0.5f);
        
        // Load main menu
        SceneManager.LoadScene(mainMenuSceneName);
    }
}
