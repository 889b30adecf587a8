/*
 * Shows an NPC's winnings and losses as UI text that follows the NPC on screen. Initialize binds
 * the panel to a target Transform and its NPCController, moves it behind its sibling UI and hides
 * it. LateUpdate then projects the target through the main camera every frame and shows the panel
 * only while the controller reports IsAtMachine. Outside callers use UpdateBalance to refresh the
 * two amounts.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Updates and manages the world-space balance UI for NPCs (Casino version).
/// </summary>
public class NPCBalanceUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI winningsText;
    [SerializeField] private TextMeshProUGUI lossesText;
    [SerializeField] private Vector2 offset = new Vector2(0f, 50f);

    /// <summary>
    /// Set only by Initialize, and LateUpdate does nothing while it is null. NPCMenuUI reads this
    /// private field by reflection to find an NPC's panel, so renaming it breaks that lookup.
    /// </summary>
    private Transform followTarget;
    private Camera mainCamera;
    private RectTransform rectTransform;
    private NPCController npcController;
    private CanvasGroup canvasGroup;
    
    private void Start()
    {
        mainCamera = Camera.main;
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        
        if (canvasGroup == null)
        {
            // Added at runtime so alpha-based hiding works even without a CanvasGroup in the
            // prefab.
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        if (winningsText == null || lossesText == null)
        {
            Debug.LogError("Missing required TextMeshProUGUI references in NPCBalanceUI!");
        }
    }

    public void Initialize(Transform target)
    {
        if (target == null)
        {
            Debug.LogError("Attempted to initialize NPCBalanceUI with null target!");
            return;
        }

        followTarget = target;
        npcController = target.GetComponent<NPCController>();
        
        if (npcController == null)
        {
            Debug.LogError($"No NPCController found on target {target.name}!");
            // The target stays assigned on this path, so the panel still follows it, but
            // visibility is never toggled.
            return;
        }

        // Ensure this UI element is always behind other UI elements
        transform.SetAsFirstSibling();
        Canvas canvas = GetComponentInParent<Canvas>();
        if (canvas == null)
        {
            Debug.LogError("NPCBalanceUI must be a child of a Canvas!");
            return;
        }
        // Sets the order on whichever Canvas GetComponentInParent returns, this object's or an
        // ancestor's, so everything drawn by that canvas moves with it.
        canvas.sortingOrder = -1;
        
        // Initially hide the UI
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0f;
        }
    }

    public void UpdateBalance(float winnings, float losses)
    {
        if (winningsText != null && lossesText != null)
        {
            // F0 rounds to whole units: 1234.6 shows as "+$1235" and losses of 20.4 as "-$20".
            winningsText.text = $"+${winnings:F0}";
            winningsText.color = Color.green;
            
            lossesText.text = $"-${losses:F0}";
            lossesText.color = Color.red;
        }
    }

    private void LateUpdate()
    {
        if (followTarget == null || mainCamera == null || rectTransform == null)
        {
            return;
        }

        // Update position
        Vector2 screenPos = mainCamera.WorldToScreenPoint(followTarget.position);
        // Offset is in screen pixels, 50 above the projected point by default. The depth from
        // WorldToScreenPoint is dropped by the Vector2 conversion.
        screenPos += offset;
        rectTransform.position = screenPos;
        
        // Update visibility
        if (npcController != null && canvasGroup != null)
        {
            // Hiding by alpha instead of deactivating keeps LateUpdate running, so the panel
            // reappears as soon as IsAtMachine turns true.
            canvasGroup.alpha = npcController.IsAtMachine ? 1f : 0f;
        }
    }
}
