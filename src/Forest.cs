/*
 * An Area whose stop-scrolling hook halts its tree parallax, whose entrance switches the
 * foreground to forest mode, and which returns a dedicated exit for football.
 */
using UnityEngine;

public class Forest : Area
{

	public GameObject exitForFootball;
	public ParallaxLayer trees;
	public ForegroundGenerator foreground;

	// Use this for initialization
	void Start ()
	{
		Init ();
	}

	void OnDestroy ()
	{
		Destroy ();
	}

	public override void CustomStopScrollingSections ()
	{
		trees.isScrolling = false;
	}

	public override void HeroHitEntrance (GameObject entrance)
	{
		foreground.SwitchToForest ();
	}

	public override GameObject ExitForAreaType (AreaType type)
	{
		switch (type) {
		case AreaType.AREA_FOOTBALL:
			return exitForFootball;
		}
		// Every other area type gets the exitPrefab field.
		return exitPrefab;
	}
	
}
