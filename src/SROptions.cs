/*
 * Exposes live game settings as properties of one shared instance, reading and writing them
 * straight through the Logic singleton. Nested attributes carry range, step, sort and label
 * metadata for each property. Every getter reflects current game state, so shown values change
 * whenever the game changes them.
 */
using System;
using System.ComponentModel;
using UnityEngine;

public class SROptions
{
    private static readonly SROptions _current = new SROptions();
    public static SROptions Current { get { return _current; } }

    [NumberRange(0, 1), Increment(0.001)]
    [Category("Debug")]
    public float DayNightRatio
    {
        get { return Logic.GetInstance().dayNightCycle.ratio; }
        // Goes through OnSliderChanged rather than writing ratio directly.
        set { Logic.GetInstance().dayNightCycle.OnSliderChanged(value); }
    }

    [Category("Debug")]
    public bool GodMode
    {
        get { return Logic.GetInstance().hero.godMode; }
        // The assigned value is not read: each assignment flips god mode, so setting the current
        // value still changes it.
        set { Logic.GetInstance().ToggleGodMode(); }
    }

    [NumberRange(0, 50), Increment(1)]
    [Category("Debug")]
    public float JumpForce
    {
        get { return Logic.GetInstance().hero.jumpForce; }
        set { Logic.GetInstance().hero.jumpForce = value; }
    }

    [NumberRange(0, 1), Increment(1)]
    [Category("Debug")]
    public int InputMode
    {
        get { return Logic.GetInstance().activeInputIndex; }
        // Switches the input through SetActiveInputForIndex; the range allows indexes 0 and 1.
        set { Logic.GetInstance().SetActiveInputForIndex(value); }
    }

    [NumberRange(0, 50), Increment(1)]
    [Category("Debug")]
    public float InputThreshold
    {
        get { return Logic.GetInstance().ActiveInput().threshold; }
        // Applies to whichever input is active at the time, so after InputMode changes this shows
        // that input's own threshold.
        set { Logic.GetInstance().ActiveInput().threshold = value; }
    }
    
    

    #region Ignore Property Events

    public void ClearPlayerPrefs()
    {
        // Deletes every saved preference, the tutorial flag included.
        PlayerPrefs.DeleteAll();
    }

    public void ClearTutorial()
    {
        PlayerPrefs.DeleteKey(GameConstants.SHOWED_TUTORIAL);
    }

    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);
    }

    #endregion

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    /// <summary>
    /// Inside SROptions, this nested type is found before the System.ComponentModel attribute of
    /// the same name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    } 
}
