/*
 * Runs a single-instance dialog that shows an NPC's personal details, lets the player kill them,
 * and reports the reward or penalty on a timed result panel. Static Show and Hide route through
 * the instance that woke last; Show pauses the NPC's timer and Hide resumes it. Other scripts read
 * two static flags: PauseMenuManager ignores Escape while IsAnyMenuOpen is set, and
 * ShouldPreventPlayerMovement combines both flags. A kill asks GameManager whether the NPC cheated
 * and adjusts the player's money. It then destroys the NPC and its balance panel and starts the
 * result countdown.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Casino version: Handles the NPC interaction menu UI (Accuse/Kill dialog).
/// </summary>
public class NPCMenuUI : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] private TextMeshProUGUI fullNameText;
    [SerializeField] private TextMeshProUGUI ageText;
    [SerializeField] private TextMeshProUGUI jobText;
    [SerializeField] private TextMeshProUGUI hobbyText;
    
    [Header("Controls")]
    [SerializeField] private Button killButton;
    
    [Header("Result Panel")]
    [SerializeField] private GameObject menuPanel;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private TextMeshProUGUI resultText;
    /// <summary>
    /// WaitForSeconds uses scaled time, so the countdown stalls while Time.timeScale is 0.
    /// </summary>
    [SerializeField] private float resultPanelDuration = 5f;
    
    [Header("Rewards")]
    [SerializeField] private float cheaterKillReward = 500f;
    [SerializeField] private float innocentKillPenalty = 1000f;
    /// <summary>
    /// The amount fills {0}: a 500 reward reads "You got $500 for catching a cheater!".
    /// </summary>
    [SerializeField] private string rewardText = "You got ${0} for catching a cheater!";
    [SerializeField] private string penaltyText = "Oh no! They were innocent! You lost ${0}!";
    
    // Tracks whether any menu is open
    public static bool IsAnyMenuOpen { get; private set; }
    public static bool IsShowingResult { get; private set; }
    
    private NPCController currentNPC;
    /// <summary>
    /// Assigned in Awake; if several exist, the last one to wake receives every static call.
    /// </summary>
    private static NPCMenuUI instance;
    private Coroutine hideResultPanelCoroutine;

    private void Awake()
    {
        // Both static flags are reset here because statics outlive scene loads and would otherwise
        // carry over a stale open state.
        instance = this;
        menuPanel.SetActive(false);
        resultPanel.SetActive(false);
        IsAnyMenuOpen = false;
        IsShowingResult = false;
    }

    public static void Show(NPCController npc)
    {
        if (instance != null)
        {
            IsAnyMenuOpen = true;
            instance.ShowMenu(npc);
        }
    }

    public static void Hide()
    {
        if (instance != null)
        {
            // Only resume if this NPC was paused for the menu
            if (instance.currentNPC != null && instance.currentNPC.IsPaused)
            {
                // Checked first because TogglePause flips the state, and calling it
                // unconditionally would pause an NPC that was running.
                instance.currentNPC.TogglePause();
            }
            
            instance.menuPanel.SetActive(false);
            instance.currentNPC = null;
            IsAnyMenuOpen = false;
        }
    }

    private void ShowMenu(NPCController npc)
    {
        currentNPC = npc;
        menuPanel.SetActive(true);
        resultPanel.SetActive(false); // Make sure result panel is hidden
        
        // Pause the NPC's balance timer while menu is open
        if (currentNPC != null && !currentNPC.IsPaused)
        {
            // Guarded because TogglePause flips the state. An NPC that was already paused stays
            // paused here, and Hide still resumes it.
            currentNPC.TogglePause();
        }
        
        UpdateUI();

        // Update button listeners
        killButton.onClick.RemoveAllListeners();
        killButton.onClick.AddListener(KillNPC);
    }

    private void UpdateUI()
    {
        if (currentNPC != null)
        {
            NPCData data = currentNPC.PersonalData;
            if (data != null)
            {
                fullNameText.text = $"Name: {data.firstName} {data.lastName}";
                ageText.text = $"Age: {data.age}";
                jobText.text = $"Job: {data.job}";
                hobbyText.text = $"Hobby: {data.hobby}";
            }
        }
    }

    private void AccuseNPC()
    {
        if (currentNPC != null)
        {
            GameManager.Instance.HandleAccusation(currentNPC.NPCId, true);
            Hide();
        }
    }

    private void KillNPC()
    {
        if (currentNPC != null)
        {
            // Read before HandleKill so the outcome reflects the NPC's status before the kill.
            bool isCheater = GameManager.Instance.IsCheater(currentNPC.NPCId);
            string resultMessage;
            
            // Apply reward or penalty
            if (isCheater)
            {
                GameManager.Instance.AddPlayerMoney(cheaterKillReward);
                resultMessage = string.Format(rewardText, cheaterKillReward);
            }
            else
            {
                // The penalty is passed negated: a 1000 penalty calls AddPlayerMoney(-1000), while
                // the message shows 1000.
                GameManager.Instance.AddPlayerMoney(-innocentKillPenalty);
                resultMessage = string.Format(penaltyText, innocentKillPenalty);
            }

            // Handle NPC death
            GameManager.Instance.HandleKill(currentNPC.NPCId);

            // Store the NPC's Transform before destroying it
            Transform npcTransform = currentNPC.transform;
            
            // Find and destroy the NPCBalanceUI
            foreach (var balanceUI in FindObjectsOfType<NPCBalanceUI>())
            {
                // Check if this UI belongs to our NPC using the private followTarget field
                var field = typeof(NPCBalanceUI).GetField("followTarget", 
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // If the field is renamed, GetField returns null and this call throws.
                var target = field.GetValue(balanceUI) as Transform;
                
                if (target == npcTransform)
                {
                    Destroy(balanceUI.gameObject);
                    // Stops at the first match, so only one panel per NPC is removed.
                    break;
                }
            }

            // Unity defers the destruction to the end of the frame.
            Destroy(currentNPC.gameObject);
            
            // Hide the panel and show result
            menuPanel.SetActive(false);
            currentNPC = null;
            // The menu flag clears, but ShowResultPanel sets IsShowingResult next, so player
            // movement stays blocked through the result.
            IsAnyMenuOpen = false;
            ShowResultPanel(resultMessage);
        }
    }

    private void ShowResultPanel(string message)
    {
        if (hideResultPanelCoroutine != null)
        {
            // Stops an earlier timer so it cannot hide the new result early.
            StopCoroutine(hideResultPanelCoroutine);
        }

        resultPanel.SetActive(true);
        resultText.text = message;
        IsShowingResult = true;
        
        hideResultPanelCoroutine = StartCoroutine(HideResultPanelAfterDelay());
    }

    private IEnumerator HideResultPanelAfterDelay()
    {
        yield return new WaitForSeconds(resultPanelDuration);
        resultPanel.SetActive(false);
        hideResultPanelCoroutine = null;
        IsShowingResult = false;
    }

    // Method to check if player movement should be prevented
    public static bool ShouldPreventPlayerMovement()
    {
        return IsAnyMenuOpen || IsShowingResult;
    }

    private void Update()
    {
        // Close menu if Escape is pressed
        if (menuPanel.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {
            // The return skips the click and refresh checks for this frame.
            Hide();
            return;
        }

        // Close menu if clicking outside the panel
        if (menuPanel.activeSelf && Input.GetMouseButtonDown(0))
        {
            if (!RectTransformUtility.RectangleContainsScreenPoint(
                menuPanel.transform as RectTransform,
                Input.mousePosition))
            {
                // Any left click outside the panel's rectangle closes it, including clicks on
                // other UI.
                Hide();
            }
        }

        // Update UI continuously while menu is open
        if (menuPanel.activeSelf && currentNPC != null)
        {
            // Refreshed every frame so changes to the NPC's data show while the menu is open.
            UpdateUI();
        }
    }
}
