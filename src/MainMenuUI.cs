/*
 * Wires the three main menu buttons and the credits back button to a MainMenuManager on the same
 * GameObject. When the object is destroyed, it also stops DOTween tweens on the menu buttons'
 * RectTransforms. Awake finds the manager and collects the RectTransforms, and Start then adds the
 * click listeners. If the manager is missing, Awake disables the component before Start can run
 * and leaves menuButtons null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Handles the UI for the main menu and animations.
/// </summary>
public class MainMenuUI : MonoBehaviour
{
    [Header("Main Menu")]
    [SerializeField] private Button playButton;
    [SerializeField] private Button creditsButton;
    [SerializeField] private Button quitButton;
    
    [Header("Credits")]
    [SerializeField] private Button backFromCreditsButton;
    [SerializeField] private TextMeshProUGUI creditsText;

    [Header("Animation")]
    [SerializeField] private float buttonAnimationDuration = 0.3f;
    [SerializeField] private float buttonAnimationDelay = 0.1f;

    private MainMenuManager menuManager;
    /// <summary>
    /// Holds the play, credits and quit RectTransforms in that order, with a null slot for any
    /// button left unassigned.
    /// </summary>
    private RectTransform[] menuButtons;

    private void Awake()
    {
        // Looks only on this GameObject, so a manager on a parent or child is not found.
        menuManager = GetComponent<MainMenuManager>();
        if (menuManager == null)
        {
            Debug.LogError("MainMenuUI: No MainMenuManager found!");
            // A disabled component never gets Start, so no listener lambda is added that would
            // call into a null manager.
            enabled = false;
            return;
        }

        // Setup button references
        menuButtons = new RectTransform[]
        {
            playButton != null ? playButton.GetComponent<RectTransform>() : null,
            creditsButton != null ? creditsButton.GetComponent<RectTransform>() : null,
            quitButton != null ? quitButton.GetComponent<RectTransform>() : null
        };
    }

    private void Start()
    {
        SetupButtonListeners();
    }

    private void SetupButtonListeners()
    {
        // Main menu buttons
        if (playButton != null)
        {
            // Each lambda reads menuManager when clicked, not when registered.
            playButton.onClick.AddListener(() => menuManager.StartGame());
        }
        if (creditsButton != null)
        {
            creditsButton.onClick.AddListener(() => menuManager.ShowCredits());
        }
        if (quitButton != null)
        {
            quitButton.onClick.AddListener(() => menuManager.QuitGame());
        }

        // Credits panel button
        if (backFromCreditsButton != null)
        {
            backFromCreditsButton.onClick.AddListener(() => menuManager.ShowMainMenu());
        }
    }
    
    private void OnDestroy()
    {
        // Null when Awake returned early because the manager was missing.
        if (menuButtons == null)
        {
            return;
        }

        // Kill any active tweens when the object is destroyed
        foreach (var button in menuButtons)
        {
            if (button != null)
            {
                // Stops every tween targeting this RectTransform so none keep running on a
                // destroyed object.
                button.DOKill();
            }
        }
    }
}
