using UnityEngine;

/// <summary>
/// Lays the active area's sections end to end ahead of the camera: each new one starts where the
/// last one ends, once that end comes into view. After the area's count comes its exit, and the hero
/// at the exit moves the generator on to the next area.
/// </summary>
public class SectionGenerator : MonoBehaviour
{
    public Area[] areas;

    int _areaIndex;
    int _placedInArea;
    bool _started;
    bool _exitPlaced;
    Section _last;
    float _defaultMaxSpeed;

    void Start()
    {
        _defaultMaxSpeed = Logic.GetInstance().hero.maxSpeed;
    }

    public Area GetActiveArea()
    {
        return areas[_areaIndex];
    }

    public void GenerateSections()
    {
        if (!_started)
        {
            _started = true;
            PlaceNext(CameraUtils.OrthographicBounds().max.x);
        }
    }

    public void TouchedRightSideOfScreen(Section section)
    {
        if (section == _last && !_exitPlaced)
        {
            PlaceNext(section.GetEndPos());
        }
    }

    /// <summary>
    /// The section's start has left the view: the hero is on it now and runs at its top speed.
    /// </summary>
    public void TouchedLeftSideOfScreen(Section section)
    {
        Logic.GetInstance().hero.maxSpeed = section.maxSpeeed < 0 ? _defaultMaxSpeed : section.maxSpeeed;
    }

    public void EnterNextArea()
    {
        _areaIndex = (_areaIndex + 1) % areas.Length;
        _placedInArea = 0;
        _exitPlaced = false;
        GetActiveArea().Init();
        PlaceNext(_last.GetEndPos());
    }

    public void CancelInvokes()
    {
        CancelInvoke();
    }

    protected virtual GameObject NextSectionPrefab(Area area)
    {
        return area.sectionPrefabs[Random.Range(0, area.sectionPrefabs.Length)];
    }

    void PlaceNext(float posX)
    {
        Area area = GetActiveArea();
        if (_placedInArea < area.sectionCount)
        {
            _last = area.Place(NextSectionPrefab(area), posX);
            _placedInArea++;
            return;
        }
        Area next = areas[(_areaIndex + 1) % areas.Length];
        _last = area.Place(area.ExitForAreaType(next.type), posX);
        _exitPlaced = true;
        area.StopScrollingSections();
    }
}
