using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stretch of the run: sectionCount sections picked from its prefabs, then an exit section that
/// leads to the next area. It keeps the sections it has placed.
/// </summary>
public class Area : MonoBehaviour
{
    public AreaType type;
    public GameObject exitPrefab;
    public GameObject[] sectionPrefabs;
    public int sectionCount;
    public bool isStopped;

    readonly List<Section> _sections = new List<Section>();

    /// <summary>
    /// Starts a new pass through the area.
    /// </summary>
    public void Init()
    {
        isStopped = false;
        _sections.Clear();
    }

    /// <summary>
    /// Removes the sections the area has placed.
    /// </summary>
    public void Destroy()
    {
        foreach (Section section in _sections)
        {
            if (section)
            {
                UnityEngine.Object.Destroy(section.gameObject);
            }
        }
        _sections.Clear();
    }

    public Section Place(GameObject prefab, float posX)
    {
        Section section = Instantiate(prefab).GetComponent<Section>();
        section.SetPosition(posX);
        _sections.Add(section);
        return section;
    }

    /// <summary>
    /// Called once the exit is placed: no more sections follow in this area.
    /// </summary>
    public void StopScrollingSections()
    {
        isStopped = true;
        CustomStopScrollingSections();
    }

    public virtual void CustomStopScrollingSections()
    {
    }

    public virtual GameObject ExitForAreaType(AreaType type)
    {
        return exitPrefab;
    }

    /// <summary>
    /// Right edge of the sections placed in this pass; 0 when there are none.
    /// </summary>
    public float GetRightmostX()
    {
        float right = 0;
        foreach (Section section in _sections)
        {
            if (section)
            {
                right = Math.Max(right, section.GetRightmostX());
            }
        }
        return right;
    }

    public virtual void HeroHitEntrance(GameObject entrance)
    {
    }

    public void HeroHitExit(GameObject exit)
    {
        Logic.GetInstance().GetSectionGenerator().EnterNextArea();
    }
}
