using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Manages the pause menu UI and functionality.
/// </summary>
public class PauseMenuManager : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] private GameObject pausePanel;
    [SerializeField] private Button resumeButton;
    [SerializeField] private Button mainMenuButton;
    [SerializeField] private Button quitButton;

    [Header("Transitions")]
    [SerializeField] private UIFader transitionFader;
    [SerializeField] private float transitionDuration = 0.5f;
    
    [Header("Scene Management")]
    [SerializeField] private string mainMenuSceneName = "MainMenu";

    private bool isPaused = false;
    private static PauseMenuManager instance;

    private void Awake()
    {
        instance = this;
        pausePanel.SetActive(false);
    }

    private void Start()
    {
        SetupButtons();
    }

    private void SetupButtons()
    {
        if (resumeButton != null)
        {
            resumeButton.onClick.AddListener(UnpauseGame);
        }

        if (mainMenuButton != null)
        {
            mainMenuButton.onClick.AddListener(ReturnToMainMenu);
        }

        if (quitButton != null)
        {
            quitButton.onClick.AddListener(QuitGame);
        }
    }

    // Handle ESC key
    private void Update()
    {
        // Check if pause was toggled this frame
        if (Input.GetKeyDown(KeyCode.Escape) && !NPCMenuUI.IsAnyMenuOpen)
        {
            TogglePause();
        }
    }

    public void TogglePause()
    {
        if (isPaused)
        {
            UnpauseGame();
        }
        else
        {
            PauseGame();
        }
    }

    private void PauseGame()
    {
        isPaused = true;
        Time.timeScale = 0f;
        pausePanel.SetActive(true);
        GameManager.Instance.PauseGame();
    }

    public void UnpauseGame()
    {
        isPaused = false;
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        GameManager.Instance.ResumeGame();
    }

    public void ReturnToMainMenu()
    {
        Time.timeScale = 1f; // Reset time scale before scene transition
        if (transitionFader != null)
        {
            transitionFader.SetFadeSettings(transitionDuration, 0f);
            transitionFader.FadeIn();
            // Wait for fade to complete before loading scene
            Invoke(nameof(LoadMainMenu), transitionDuration);
        }
        else
        {
            LoadMainMenu();
        }
    }

    private void LoadMainMenu()
    {
        SceneManager.LoadScene(mainMenuSceneName);
    }

    public void QuitGame()
    {
        Time.timeScale = 1f; // Reset time scale before quitting
        if (transitionFader != null)
        {
            transitionFader.SetFadeSettings(transitionDuration, 0f);
            transitionFader.FadeOut();
            // Wait for fade to complete before quitting
            Invoke(nameof(ActuallyQuitGame), transitionDuration);
        }
        else
        {
            ActuallyQuitGame();
        }
    }

    private void ActuallyQuitGame()
    {
        #if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
        #else
        Application.Quit();
        #endif
    }
    
    // Also handle pause state when destroying the object
    private void OnDestroy()
    {
        // Ensure we reset time scale if we're destroyed while paused
        Time.timeScale = 1f;
    }
}
