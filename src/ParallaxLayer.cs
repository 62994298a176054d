/*
 * Scrolls a layer of repeating pieces against the camera's horizontal movement, and moves each
 * piece once it leaves view. Start caches the direct children and their SpriteRenderer and
 * BoxCollider2D components in lists that share one index. Update shifts the layer by the camera
 * delta, tracks each piece's visibility and the furthest visible right edge, and sends a piece
 * rightward when it turns invisible. StopAtX sets a limit at which FitOnLimit halts scrolling, and
 * Reset clears that limit and lays the pieces out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxLayer : MonoBehaviour 
{

    public bool log;

    /// <summary>
    /// Share of the camera's x movement applied to the layer, in the opposite direction.
    /// </summary>
    public float rate;
    private Vector3 _lastCamPos;

    // the following represent the children of the Parallax layer that need to be placed
    // on the right. They are the transforms
    protected List<Transform> _children;

    /// <summary>
    /// Above 0.1, this replaces the measured width as the jump distance, and
    /// numberRepeatingElements is then ignored.
    /// </summary>
    public float customWidth;
    public float imageOverlapFix;
    /// <summary>
    /// Scales a child's measured width into its jump distance: three pieces of width 10 give a jump
    /// of 30.
    /// </summary>
    public int numberRepeatingElements;

    // the following are used to determine when a transform went out of screen
    protected bool[] _wasVisible;

    // lasx is the max value in x space for all children.
    protected float _lastX;
    public bool isScrolling=true;
    public bool shouldHideWhenStopped=false;

    // the furthest X position the layer shuld go
    protected float _finalX=0;

    public float resetPosX;

    /// <summary>
    /// An entry is null when that child lacks the component.
    /// </summary>
    private List<SpriteRenderer> _renderers;
    private List<BoxCollider2D> _colliders;

	// Use this for initialization
	void Start () 
    {
        // Without this, the first Update would measure the camera delta from the origin.
        _lastCamPos = Camera.main.transform.position;

        _children = new List<Transform>();
        _renderers = new List<SpriteRenderer>();
        _colliders = new List<BoxCollider2D>();

        foreach (Transform child in transform)
        {
            _children.Add(child);
            _renderers.Add(child.GetComponent<SpriteRenderer>());
            _colliders.Add(child.gameObject.GetComponent<BoxCollider2D>());

        }

		_wasVisible = new bool[_children.Count];
		for (int i = 0; i < _wasVisible.Length; i++) {
			_wasVisible[i] = false;
		}
	}

    void Log(string str)
    {
    }

	// Update is called once per frame
	void Update () 
    {
        // _lastCamPos is not updated while paused, so any camera travel during a pause is applied
        // in one step on resume.
        if (Logic.GetInstance().isPaused)
        {
            return;
        }
        // _children will be null for 1 frame after a restart
        if (_children == null)
        {
            return;
        }

        Vector3 newCamPos = CameraInfo.cam.transform.position;
        Vector3 diffCamPos = newCamPos - _lastCamPos;

        Vector3 localPos = transform.position;
        // A camera move of +2 at rate 0.5 moves the layer by -1.
        transform.position = new Vector3(localPos.x - diffCamPos.x * rate, localPos.y, localPos.z);

		_lastCamPos = newCamPos;

        float widthPerPrefab=0;

        for(int i=0;i<_children.Count;i++)
        {
            Transform t = _children[i];

            SpriteRenderer spriteRenderer = _renderers[i];
            BoxCollider2D collider        = _colliders[i];

            // we start by checking when the children is not visible anymore
            bool isNowVisible = false;
            
            if(spriteRenderer)
            {
                isNowVisible = spriteRenderer.isVisible;

                // Only visible children can raise _lastX, and nothing lowers it before Reset.
                float endX = t.position.x + spriteRenderer.bounds.size.x;

                if ( endX > _lastX && isNowVisible)
                {
                    _lastX = endX;
                }
            }
            else if(collider)
            {
                isNowVisible = CameraUtils.IsVisible2D(collider);

                float endX = t.position.x + collider.bounds.size.x;

                if (endX > _lastX && isNowVisible)
                {
                    _lastX = endX;
                    Log("lastx is " + _lastX);
                }

            }
            else
            {
                Collider2D[] colliders = t.GetComponentsInChildren<Collider2D>();
                isNowVisible = CameraUtils.IsVisible2D(colliders);

                // The right edge is the furthest one among the child's colliders.
                float endX = t.position.x;
                foreach (Collider2D childCollider in colliders)
                {
                    if (childCollider.bounds.max.x > endX)
                    {
                        endX = childCollider.bounds.max.x;
                    }
                }

                if (endX > _lastX && isNowVisible)
                {
                    _lastX = endX;
                    Log("lastx is " + _lastX);
                }
            }


            // determine how much to translate the layer when it is to the left of the camera

            Vector2 bounds;

            if(customWidth>0.1f)
            {
                widthPerPrefab = customWidth;
                bounds = new Vector2(customWidth,0);
            }
            else if(spriteRenderer)
            {
                bounds = spriteRenderer.bounds.size;

                widthPerPrefab = numberRepeatingElements * bounds.x;
            }
            else
            {
                bounds = collider.bounds.size;
                widthPerPrefab = numberRepeatingElements * bounds.x;
            }
            



            // check if we just got invisible
            if (!isNowVisible && _wasVisible[i])
            {
                // Only a change from visible to invisible triggers a jump, so a piece moved to a
                // spot still out of view waits until it is seen and lost again.
                if (isScrolling == true)
                {
                   
                    // A piece at x 5 with width 30 and overlap fix -0.1 is offered x 34.9.
                    Vector3 newPos = new Vector3(t.position.x + widthPerPrefab + imageOverlapFix, t.position.y, t.position.z);
                    FitOnLimit(i, newPos, t, bounds);
                }
                
            }
            else if(isScrolling == false && shouldHideWhenStopped==true && _finalX > 0)
            {
                 // With shouldHideWhenStopped set, pieces at or beyond the limit are deactivated
                 // once scrolling has stopped; Reset reactivates them.
                 if(t.position.x >= _finalX)
                    {
                        t.gameObject.SetActive(false);
                    }
                
            }

            _wasVisible[i] = isNowVisible;

            
        }
        
	}

    public void Reset()
    {
        isScrolling = true;
        _finalX     = 0;
        _lastX = 0;

        if (_wasVisible != null)
        {
            for (int i = 0; i < _wasVisible.Length; i++)
            {
                _wasVisible[i] = false;
            }
        }

        transform.localPosition = new Vector3(resetPosX, transform.localPosition.y, transform.localPosition.z);

        RepositionChildrenNextToCamera();
        // Recached last, so the next Update sees no accumulated camera delta.
        _lastCamPos = Camera.main.transform.position;
    }

    /// <summary>
    /// Adds change to the sortingOrder of every SpriteRenderer below root, recursively; root's own
    /// renderer is untouched.
    /// </summary>
    public void ChangeZOrderAux(GameObject root, int change)
    {
        int count = root.transform.childCount;
        if (count == 0) return;

        for(int i=0;i<count;i++)
        {
            Transform t = root.transform.GetChild(i);

            SpriteRenderer spriteRenderer = t.GetComponent<SpriteRenderer>();
            if(spriteRenderer)
            {
                spriteRenderer.sortingOrder += change;
            }

            ChangeZOrderAux(t.gameObject, change);
        }
    }

    void RepositionChildrenNextToCamera()
    {
        if (_children == null) return;

        for (int i = 0; i < _children.Count; i++)
        {
            Transform t = _children[i];
            t.gameObject.SetActive(true);

            Vector2 bounds;

            if (customWidth > 0.1f)
            {
                bounds = new Vector2(customWidth, 0);
            }
            else if (_renderers[i])
            {
                bounds = _renderers[i].bounds.size;
            }
            else
            {
                bounds = _colliders[i].bounds.size;
            }

            // Pieces sit edge to edge from local x 0 when their widths match: width 10 gives 0, 10
            // and 20.
            Vector3 desiredPos = new Vector3( 0 + bounds.x * i, t.localPosition.y, t.localPosition.z);

            t.localPosition = desiredPos;
        }
    }

    /// <summary>
    /// With a positive _finalX, a piece moves only while newPos.x plus half its width stays at or
    /// left of that limit, and the first refusal stops all further jumps. Example: limit 100, x 92
    /// and width 20 give 102, so scrolling stops.
    /// </summary>
    protected virtual void FitOnLimit(int index, Vector3 newPos, Transform t, Vector2 size)
    {   
        Log("going to stop at " + _finalX + " nr of repeating elements " + numberRepeatingElements);
        if(_finalX> 0)
        {

            if (newPos.x + size.x/2 <= _finalX)
            {
                t.transform.position = newPos;

            }  
            else
            {
                isScrolling = false;
            }
        }
        else
        {
            t.transform.position = newPos;
        }
    }

    /// <summary>
    /// Furthest visible right edge seen since Start or the last Reset.
    /// </summary>
    public float GetLastX()
    {
        return _lastX;
    }

    /// <summary>
    /// Zero or less means no limit, since every check needs a positive _finalX.
    /// </summary>
    public void StopAtX(float x)
    {
        _finalX = x;
        Log("finalX is " + _finalX);
    }
}
