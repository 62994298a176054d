using UnityEngine;

/// <summary>
/// The tutorial's run: its own sections come first, in their fixed order.
/// </summary>
public class TutorialSectionGenerator : SectionGenerator
{
    public GameObject[] tutorialSections;

    int _nextTutorialSection;

    protected override GameObject NextSectionPrefab(Area area)
    {
        if (_nextTutorialSection < tutorialSections.Length)
        {
            return tutorialSections[_nextTutorialSection++];
        }
        return base.NextSectionPrefab(area);
    }
}
