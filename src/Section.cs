/*
 * Marks out one level chunk between start and end markers and reports its progress across the
 * screen to the section generator. Update calls TouchedLeftSideOfScreen once when the start marker
 * passes the left edge and TouchedRightSideOfScreen once when the end marker comes into view. It
 * destroys the chunk once the rightmost edge cached in Start has left the screen. SetPosition
 * places a chunk by its start marker.
 */
using UnityEngine;

public class Section : MonoBehaviour 
{

	public GameObject start;
	public GameObject end;

    public bool isConnection = false;

    public float maxSpeeed = -1;

    float _rightmostX=0;

    // I use this to know when this section is just outside the screen
    bool _notifiedStartInvisible;
    bool _notifiedEndVisible;

   void OnDrawGizmos()
   {
     Gizmos.color = new Color(1f, 1f, 0f, 0.15f);

     //First step just display the whole level
     float width=0;
     // Without both markers the width is 0; without a start there is nowhere to draw.
     if(start && end)
     { 
            width = end.transform.position.x - start.transform.position.x;
     }
     if (!start)
        return;


    Vector3 posCube = new Vector3(start.transform.position.x + width*.5f, .5f, 1);
    Vector3 size = new Vector3(width, 26.5f, 1);
    Gizmos.DrawCube(posCube, size);
   }

	// Use this for initialization
	void Start () 
    {
        // Computed once, so moving the section after Start leaves it unchanged.
        _rightmostX = GetRightmostX();

	}

    public float GetRightmostX()
    {
        return GetRightmostXAux(transform);
    }

    /// <summary>
    /// Takes the largest position.x plus sprite or box width over the whole hierarchy. A transform
    /// with neither component counts as 0, so the result is never below 0. A section lying wholly
    /// left of x 0 therefore returns 0 and is never destroyed by Update.
    /// </summary>
    float GetRightmostXAux(Transform t)
    {
      float right = -99999;

      SpriteRenderer spriteRenderer = t.GetComponent<SpriteRenderer>();
      BoxCollider2D box2D = t.gameObject.GetComponent<BoxCollider2D>();
      float rightmostX = 0;

      if (spriteRenderer != null)
      {
       

          rightmostX = t.position.x + spriteRenderer.bounds.size.x ;
      }
      else if (box2D != null)
      {
          rightmostX = t.position.x + box2D.bounds.size.x;
      }

      if (rightmostX > right)
      {
          right = rightmostX;
      }

      for (int i = 0; i < t.childCount; i++)
      {
          Transform tChild = t.GetChild(i);

          rightmostX = GetRightmostXAux(tChild);
          if (rightmostX > right)
          {
              right = rightmostX;
          }

      }

      return right;
    }
	
	// Update is called once per frame
	void Update () 
    {
       if (Logic.GetInstance().isPaused)
        {
            return;
        }
        if (CameraInfo.IsXToTheLeft(start.transform.position.x) && !_notifiedStartInvisible)
        {
            Logic.GetInstance().GetSectionGenerator().TouchedLeftSideOfScreen(this);
            _notifiedStartInvisible = true;
        }

        if (CameraInfo.IsXVisible(GetEndPos()) && !_notifiedEndVisible)
        {
            Logic.GetInstance().GetSectionGenerator().TouchedRightSideOfScreen(this);
            _notifiedEndVisible = true;
        }

        if(_rightmostX > 0 && CameraInfo.IsXToTheLeft(_rightmostX))
        {
            Object.Destroy(gameObject);
        }

	}

   
	public void SetPosition(float posX)
	{
		Vector3 pos = transform.position;

		// Keeps the offset between section and start marker: a section at 10 with its start at 12
		// and posX 50 ends up at x 48, with its start at 50.
		transform.position = new Vector3 (posX + (pos.x - start.transform.position.x), 
		                                  pos.y, pos.z);
	}

    public float GetEndPos()
    {
        return end.transform.position.x;

    }

}
