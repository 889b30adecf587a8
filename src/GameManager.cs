/*
 * Holds the player's money total and the set of cheating guests, and is reached through the static
 * Instance that Awake sets. Start picks up to cheaterCount distinct guests at random from the
 * active NPCControllers, so the guests must exist by then. A kill removes its id from the set.
 * Pause and resume are passed to the TimerCounter only when one is assigned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the cheaters when the game starts, keeps the player's money and pauses the game clock.
/// </summary>
public class GameManager : MonoBehaviour
{
    [Header("Cheaters")]
    [SerializeField] private int cheaterCount = 1;

    [Header("Player")]
    [SerializeField] private float playerMoney = 0f;

    [Header("Clock")]
    [SerializeField] private TimerCounter timerCounter;

    public static GameManager Instance { get; private set; }
    public float PlayerMoney => playerMoney;

    private readonly HashSet<int> cheaterIds = new HashSet<int>();

    private void Awake()
    {
        Instance = this;
        if (timerCounter == null)
        {
            Debug.LogError("GameManager: No TimerCounter assigned!");
        }
    }

    private void Start()
    {
        PickCheaters();
    }

    private void PickCheaters()
    {
        List<NPCController> guests = new List<NPCController>(FindObjectsOfType<NPCController>());
        // RemoveAt keeps a guest from being picked twice, and the guests.Count check stops the
        // loop early: with cheaterCount 3 and only two guests, both become cheaters.
        for (int i = 0; i < cheaterCount && guests.Count > 0; i++)
        {
            int index = Random.Range(0, guests.Count);
            cheaterIds.Add(guests[index].NPCId);
            guests.RemoveAt(index);
        }
    }

    public bool IsCheater(int npcId)
    {
        return cheaterIds.Contains(npcId);
    }

    public void AddPlayerMoney(float amount)
    {
        playerMoney += amount;
    }

    public void HandleKill(int npcId)
    {
        cheaterIds.Remove(npcId);
    }

    public void HandleAccusation(int npcId, bool accused)
    {
        Debug.Log($"GameManager: NPC {npcId} accused: {accused}");
    }

    public void PauseGame()
    {
        if (timerCounter != null)
        {
            timerCounter.PauseTimer();
        }
    }

    public void ResumeGame()
    {
        if (timerCounter != null)
        {
            timerCounter.ResumeTimer();
        }
    }
}
