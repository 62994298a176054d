using UnityEngine;

/// <summary>
/// Position in the day and night cycle: ratio goes from 0 to 1 over cycleDuration seconds and wraps;
/// the second half is night.
/// </summary>
public class DayNightCycle : MonoBehaviour
{
    public float cycleDuration = 120;
    public float ratio;

    void Start()
    {
        // Logic stores the position before a reload, so the cycle carries on where it was.
        if (PlayerPrefs.HasKey(GameConstants.DAY_CYCLE_KEY))
        {
            ratio = EncryptedPlayerPrefs.GetFloat(GameConstants.DAY_CYCLE_KEY);
        }
    }

    void Update()
    {
        if (Logic.GetInstance().isPaused)
        {
            return;
        }
        ratio += Time.deltaTime / cycleDuration;
        if (ratio >= 1)
        {
            ratio -= 1;
        }
    }

    public void OnSliderChanged(float value)
    {
        ratio = value;
    }

    public float GetNormalizedTime()
    {
        return ratio;
    }

    public bool IsNight()
    {
        return ratio >= 0.5f;
    }
}
