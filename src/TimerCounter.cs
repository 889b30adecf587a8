/*
 * Counts down from ten minutes and writes the remaining time as MM:SS into a TMP text, falling
 * back to one on the same object if none is assigned. Each frame Update lowers the time and
 * redraws it, then stops running once it reaches zero. Pause, resume and reset toggle or restore
 * this state.
 */
using UnityEngine;
using TMPro;

public class TimerCounter : MonoBehaviour
{
    [SerializeField] private TMP_Text timerText; // Reference to the TMP text component
    
    private float timeRemaining = 600f; // 10 minutes in seconds
    private bool isRunning = true;

    void Start()
    {
        if (timerText == null)
        {
            timerText = GetComponent<TMP_Text>();
        }
        UpdateTimerDisplay();
    }

    void Update()
    {
        if (isRunning)
        {
            if (timeRemaining > 0)
            {
                // The clamp at zero means the else branch runs on the following frame.
                timeRemaining = Mathf.Max(timeRemaining - Time.deltaTime, 0f);
                UpdateTimerDisplay();
            }
            else
            {
                timeRemaining = 0;
                isRunning = false;
                UpdateTimerDisplay();
            }
        }
    }

    private void UpdateTimerDisplay()
    {
        // Convert time to minutes and seconds
        int minutes = Mathf.FloorToInt(timeRemaining / 60);
        // For example, 125.7 seconds gives 02:05. Flooring shows 00:00 for any value under one
        // second.
        int seconds = Mathf.FloorToInt(timeRemaining % 60);
        
        // Format as MM:SS
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    // Public methods to control the timer
    public void PauseTimer()
    {
        isRunning = false;
    }

    public void ResumeTimer()
    {
        // Resuming at zero only makes Update stop the timer again on the next frame.
        isRunning = true;
    }

    public void ResetTimer()
    {
        // Must match the field initializer so that a reset restores the same ten minutes.
        timeRemaining = 600f;
        isRunning = true;
        UpdateTimerDisplay();
    }
}
