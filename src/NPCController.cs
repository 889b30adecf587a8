using UnityEngine;

/// <summary>
/// A casino guest: bets at its machine on a balance timer, and opens the NPC menu when clicked.
/// </summary>
public class NPCController : MonoBehaviour
{
    [Header("Personal Data")]
    [SerializeField] private NPCData personalData;

    [Header("Machine")]
    [SerializeField] private bool isAtMachine = true;
    [SerializeField] private float betInterval = 1f;
    [SerializeField] private float betAmount = 10f;
    [SerializeField] private float winChance = 0.3f;
    [SerializeField] private float cheaterWinChance = 0.9f;

    [Header("UI")]
    [SerializeField] private NPCBalanceUI balanceUI;

    public NPCData PersonalData => personalData;
    public int NPCId => GetInstanceID();
    public bool IsAtMachine => isAtMachine;
    public bool IsPaused { get; private set; }

    private float winnings;
    private float losses;
    private float betTimer;

    private void Start()
    {
        if (balanceUI == null)
        {
            Debug.LogError($"NPCController: No NPCBalanceUI assigned on {gameObject.name}!");
            return;
        }
        balanceUI.Initialize(transform);
    }

    public void TogglePause()
    {
        IsPaused = !IsPaused;
    }

    // The balance timer: one bet every betInterval seconds while at a machine and not paused
    private void Update()
    {
        if (!isAtMachine || IsPaused)
        {
            return;
        }

        betTimer += Time.deltaTime;
        if (betTimer >= betInterval)
        {
            betTimer -= betInterval;
            PlayBet();
        }
    }

    private void PlayBet()
    {
        bool isCheater = GameManager.Instance != null && GameManager.Instance.IsCheater(NPCId);
        if (Random.Range(0f, 1f) < (isCheater ? cheaterWinChance : winChance))
        {
            winnings += betAmount;
        }
        else
        {
            losses += betAmount;
        }

        if (balanceUI != null)
        {
            balanceUI.UpdateBalance(winnings, losses);
        }
    }

    // Unity's mouse message: the player clicked this guest
    private void OnMouseUpAsButton()
    {
        if (!NPCMenuUI.IsAnyMenuOpen)
        {
            NPCMenuUI.Show(this);
        }
    }
}
