/*
 * Cycles a Light2D's color through a list of colors, giving each component instance its own
 * randomly shifted copy of the palette. Awake checks that the light exists and that there are at
 * least two colors, builds the shifted palette and shows the starting color. Update then
 * alternates between two phases: it blends from the current color toward the next, and once the
 * blend completes it advances both indices with wraparound and waits for the hold time. The public
 * setters change timing and palette while the cycle runs.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightColorChanger : MonoBehaviour
{
    [Header("Light Settings")]
    [SerializeField] private Color[] baseColors = new Color[] { 
        Color.red, 
        Color.blue, 
        Color.green, 
        Color.yellow 
    };
    
    [Header("Variation")]
    [SerializeField] private float colorVariation = 0.2f;
    [SerializeField] private bool randomizeStartColor = true;
    
    [Header("Timing")]
    [SerializeField] private float transitionSpeed = 1f;
    [SerializeField] private float colorHoldTime = 0.5f;
    
    private Light2D light2D;
    /// <summary>
    /// Same length as baseColors, and both indices always point into it; only this array is read
    /// once Awake finishes.
    /// </summary>
    private Color[] instanceColors;
    private int currentColorIndex = 0;
    private int nextColorIndex = 1;
    private float transitionProgress = 0f;
    private float holdTimeCounter = 0f;
    private bool isHolding = false;
    
    void Awake()
    {
        light2D = GetComponent<Light2D>();
        
        if (light2D == null)
        {
            Debug.LogError("LightColorChanger: No Light2D component found!");
            enabled = false;
            return;
        }
        
        // With a single color the next index would wrap back onto the current one, so there would
        // be nothing to blend toward.
        if (baseColors == null || baseColors.Length < 2)
        {
            Debug.LogError("LightColorChanger: Need at least 2 colors to transition between!");
            enabled = false;
            return;
        }
        
        CreateInstanceColors();
        
        if (randomizeStartColor)
        {
            // The integer Random.Range excludes its upper bound, so with 4 colors it picks 0 to 3;
            // picking 3 makes the next index 0.
            currentColorIndex = Random.Range(0, instanceColors.Length);
            nextColorIndex = (currentColorIndex + 1) % instanceColors.Length;
        }
        
        light2D.color = instanceColors[currentColorIndex];
    }
    
    void CreateInstanceColors()
    {
        instanceColors = new Color[baseColors.Length];
        
        for (int i = 0; i < baseColors.Length; i++)
        {
            float r = AddVariation(baseColors[i].r);
            float g = AddVariation(baseColors[i].g);
            float b = AddVariation(baseColors[i].b);
            
            instanceColors[i] = new Color(r, g, b, baseColors[i].a);
        }
    }
    
    float AddVariation(float value)
    {
        // Each channel gets its own offset. For example, 0.9 plus 0.2 clamps to 1, so bright
        // channels can shift only downward; alpha is never varied.
        float randomVariation = Random.Range(-colorVariation, colorVariation);
        return Mathf.Clamp01(value + randomVariation);
    }
    
    void Update()
    {
        if (isHolding)
        {
            holdTimeCounter += Time.deltaTime;
            
            if (holdTimeCounter >= colorHoldTime)
            {
                isHolding = false;
                holdTimeCounter = 0f;
            }
            return;
        }
        
        // Progress rises by transitionSpeed per second, so speed 1 gives a one-second blend.
        // Color.Lerp clamps t, so overshooting 1 still lands exactly on the target color.
        transitionProgress += Time.deltaTime * transitionSpeed;
        
        light2D.color = Color.Lerp(
            instanceColors[currentColorIndex], 
            instanceColors[nextColorIndex], 
            transitionProgress
        );
        
        if (transitionProgress >= 1f)
        {
            currentColorIndex = nextColorIndex;
            // The next index stays one ahead of the current one. With 4 colors, a current index of
            // 3 gives a next index of 0.
            nextColorIndex = (nextColorIndex + 1) % instanceColors.Length;
            transitionProgress = 0f;
            isHolding = true;
        }
    }
    
    public void SetTransitionSpeed(float newSpeed)
    {
        // The 0.1 floor caps one blend at 10 seconds and keeps zero or negative speeds from
        // freezing or reversing it.
        transitionSpeed = Mathf.Max(0.1f, newSpeed);
    }
    
    public void SetHoldTime(float newHoldTime)
    {
        colorHoldTime = Mathf.Max(0f, newHoldTime);
    }
    
    public void RegenerateColors()
    {
        // Indices and progress are kept, so the blend in progress continues between the newly
        // randomized endpoints.
        CreateInstanceColors();
    }
}
