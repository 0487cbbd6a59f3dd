/*
 * Spins this object around a tilted axis in response to horizontal touch swipes. The spin speed
 * eases back toward zero over time. Mailbox animation events turn it on or off when their camera
 * matches ActiveCamera. While it is active, Update decays and applies the speed, then sends each
 * touch to DoPress, DoHold or DoRelease by its phase. Those methods share CurrentAcceleration and
 * the last position stored for each finger id.
 */
using UnityEngine;

public class CustomMenuRotating : MonoBehaviour {

    /// <summary>
    /// Lerp factor per second that pulls CurrentAcceleration toward zero.
    /// </summary>
    public float AccelerationDegredation = .001f;
    /// <summary>
    /// Converts horizontal pixel movement into spin speed; Start rescales it for the screen size.
    /// </summary>
    public float AccelerationSlowDown = .1f;
    /// <summary>
    /// Upper bound on the spin speed in either direction.
    /// </summary>
    public float AccelerationLimit = 10.0f;
    public bool Activated = false;
    public Camera ActiveCamera;
    public float CurrentAcceleration;
    private Transform _transform;
    private Vector2 _mousePosition;

    /// <summary>
    /// Holds the last position for each finger id, so finger ids 0 to 11 are tracked.
    /// </summary>
    Vector2[] _touchElements = new Vector2[12];

	// Use this for initialization
    void Start()
    {
        // Scales the factor by 1792 divided by width plus height, so a 1024x768 screen keeps it as
        // set, while a 2048x1536 screen halves it and the same physical swipe, covering twice the
        // pixels, gives about the same speed.
        this.AccelerationSlowDown = (1792f / (Screen.width + Screen.height)) * this.AccelerationSlowDown;
        MailBox.Instance.ObjectAnimationIn += this.BecomeActive;
        MailBox.Instance.ObjectAnimationOut += this.BecomeinActive;
        this._transform = this.transform;
        for (int i = 0; i < this._touchElements.Length; i++)
        {
            this._touchElements[i] = new Vector2(0, 0);
        }
    }

    void BecomeinActive(Camera targetCamera)
    {
        if (targetCamera == this.ActiveCamera)
            this.Activated = false;
    }
    void BecomeActive(Camera targetCamera)
    {
        if (targetCamera == this.ActiveCamera)
            this.Activated = true;
    }

    
	// Update is called once per frame
	void Update () {
	    if (!this.enabled || !Activated)
	        return;
        
        // Lerping by deltaTime times the degradation rate shrinks the speed by a small share each
        // frame, so it eases toward zero without changing sign.
        this.CurrentAcceleration = Mathf.Lerp(this.CurrentAcceleration, 0, Time.deltaTime * this.AccelerationDegredation);
	    // The axis is world up tilted 345 degrees about x.
	    this._transform.RotateAround(Quaternion.Euler(345f, 0, 0) * Vector3.up, Time.deltaTime * this.CurrentAcceleration);

                    for (int i = 0; i < Input.touches.Length; i++)
                    {
                        switch (Input.touches[i].phase)
                        {
                            case TouchPhase.Began:
                                {
                                    this.DoPress(Input.touches[i].position, Input.touches[i].fingerId);
                                    break;
                                }
                            case TouchPhase.Moved:
                            case TouchPhase.Stationary:
                                {
                                    this.DoHold(Input.touches[i].position, Input.touches[i].fingerId);
                                    break;
                                }
                            // Phases other than Began, Moved and Stationary, such as Ended or
                            // Canceled, count as a release.
                            default:
                                {
                                    this.DoRelease(Input.touches[i].position, Input.touches[i].fingerId);
                                    break;
                                }
                        }
                    }
	
	}
    void DoRelease(Vector2 position, int i)
    {
        // Unlike DoHold, the stored position is not updated here. The speed is the x distance
        // since the last recorded position times AccelerationSlowDown, clamped: with 0.1, a 50
        // pixel move gives 5, and a 300 pixel move gives 30, which is clamped to 10.
        this.CurrentAcceleration = Mathf.Clamp((position.x - this._touchElements[i].x) * this.AccelerationSlowDown, -this.AccelerationLimit, this.AccelerationLimit);
    }

    void DoPress(Vector2 position, int i)
    {
        // Touching stops the spin at once and starts a new reference point for this finger.
        this.CurrentAcceleration = 0;
        this._touchElements[i] = position;

    }

    void DoHold(Vector2 position, int i)
    {
        this.CurrentAcceleration = Mathf.Clamp((position.x - this._touchElements[i].x) * this.AccelerationSlowDown, -this.AccelerationLimit, this.AccelerationLimit);
        // The reference is updated after each hold, so the speed follows the most recent frame's
        // movement rather than the whole drag.
        this._touchElements[i] = position;
    }
}
