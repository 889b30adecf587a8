/*
 * Fills one leaderboard row's four text fields from a Score. Awake only logs missing references,
 * so SetScore skips any unassigned field instead of failing. The rank comes from the row's
 * position among its siblings, so the row must already sit in its final order under its parent
 * when SetScore is called.
 */
using UnityEngine;
using TMPro;
using System;

public class ScoreEntryUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI rankText;
    [SerializeField] private TextMeshProUGUI playerNameText;
    [SerializeField] private TextMeshProUGUI scoreText;
    [SerializeField] private TextMeshProUGUI dateText;

    void Awake()
    {
        if (rankText == null)
        {
            Debug.LogError($"ScoreEntryUI: rankText is not assigned on {gameObject.name}!");
        }
        if (playerNameText == null)
        {
            Debug.LogError($"ScoreEntryUI: playerNameText is not assigned on {gameObject.name}!");
        }
        if (scoreText == null)
        {
            Debug.LogError($"ScoreEntryUI: scoreText is not assigned on {gameObject.name}!");
        }
        if (dateText == null)
        {
            Debug.LogError($"ScoreEntryUI: dateText is not assigned on {gameObject.name}!");
        }
    }

    public void SetScore(Score score)
    {
        if (score == null)
        {
            Debug.LogError($"ScoreEntryUI: Received null score on {gameObject.name}!");
            return;
        }

        // Get the rank based on position in the list (1-based)
        int rank = transform.GetSiblingIndex() + 1;
        
        if (rankText != null)
        {
            rankText.text = $"#{rank}";
        }

        if (playerNameText != null)
        {
            playerNameText.text = score.player_name;
        }

        if (scoreText != null)
        {
            // The separator follows the current culture, e.g. 1234567 becomes "1,234,567" under
            // en-US, with no decimals.
            scoreText.text = score.score.ToString("N0"); // Add thousands separator
        }

        if (dateText != null)
        {
            // Parse and format the date
            if (DateTime.TryParse(score.timestamp, out DateTime timestamp))
            {
                dateText.text = timestamp.ToString("MM/dd/yyyy HH:mm");
            }
            else
            {
                // A timestamp that fails to parse under the current culture is shown exactly as
                // stored, not left blank.
                dateText.text = score.timestamp;
            }
        }
    }
}
