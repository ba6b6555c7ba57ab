/*
 * Draws a predicted throw arc with a LineRenderer every frame and launches a ball along it from
 * startTransform toward apogeeTransform. Shoot and Plot solve the launch velocity the same way, so
 * the drawn curve and the thrown ball agree. A drag coroutine moves swayTransform within ranges
 * around the start point and shoots on release while the arc is visible, and Hide stops that
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class ArcUI : SingletonScript<ArcUI>
{
    public Transform startTransform;
    public Transform swayTransform;
    public Transform apogeeTransform;
    public Collider touchCollider;
    public AudioCrumb throwCrumb;
    
    private bool visible = false;
    public bool Visible
    {
        get
        {
            return visible;
        }
    }
    
    private LineRenderer lineRenderer;
    private Vector3 startPos;
    
    public float sections = 25.0f;
    
    /// <summary>
    /// Clamp ranges for swayTransform, as offsets from startTransform: x from 4 to 20, y from 3.5
    /// to 11.5.
    /// </summary>
    private Rangef apogeeXRange = new Rangef(4.0f, 20.0f);
    private Rangef apogeeYRange = new Rangef(3.5f, 11.5f);
    private float gravity = 1.0f;
    
    // This function is called when the object becomes enabled and active.
    void OnEnable()
    {
        
    }
    
    // This function is called when the behaviour becomes disabled or inactive.
    void OnDisable()
    {
        
    }
 
    //
    // MonoBehaviour Functions
    //
    void Start()
    {
        gravity = Mathf.Abs(Physics.gravity.y);
        lineRenderer = GetComponent<LineRenderer>();
        // 25 sections times 0.6 gives 15 vertices, and Plot's loop uses the same expression, so
        // the two must stay in step.
        lineRenderer.SetVertexCount((int)(sections * 0.6f));
        
        startPos = startTransform.position;

        // Hide returns early unless visible is true, so the flag is set first to make the
        // immediate hide actually run.
        visible = true;
        Hide(true);
    }

    void Update()
    {
        Plot(startTransform.position, apogeeTransform.position);
    }
    
    
    private IEnumerator InputHelper()
    {
        while (Inputx.InputDown()) yield return null;
        
        while (true)
        {
            Vector3 lastTouchPos = Vector3.zero;
            while (!Inputx.InputDown()) yield return null;
            while (Inputx.InputDown())
            {
                // Vector3.zero marks that no position has been read for this press yet, so the
                // first frame of a drag gives a zero offset.
                if (lastTouchPos == Vector3.zero)
                {
                    lastTouchPos = Inputx.InputPosition(0);
                }
    
                Vector3 offset = Inputx.InputPosition(0) - lastTouchPos;
                // Screen movement is divided by the screen size and scaled by 16, so dragging 100
                // pixels across a 1000-pixel-wide screen moves the target 1.6 units.
                offset = new Vector3(
                    offset.x / Screen.width,
                    offset.y / Screen.height,
                    0.0f) * 16.0f;
                    
                Vector3 newPos = swayTransform.position + offset;
                newPos.x = Mathf.Clamp(newPos.x, startTransform.position.x + apogeeXRange.min, startTransform.position.x + apogeeXRange.max);
                newPos.y = Mathf.Clamp(newPos.y, startTransform.position.y + apogeeYRange.min, startTransform.position.y + apogeeYRange.max);
                newPos.z = startTransform.position.z;
                
                swayTransform.position = newPos;
            
                lastTouchPos = Inputx.InputPosition(0);
                
                yield return null;
            }
            
            if (Visible)
            {
                Shoot();
            }
            
            yield return new WaitForSeconds(0.25f);
        }
    }


    // Shoot
    public void Shoot()
    {
        throwCrumb.Play();
        
        Ball ball = SingletonScript<BallManager>.i.CreateBall(startTransform.position);
        Vector3 vf = apogeeTransform.position - startTransform.position;
        Vector3 temp = vf;
        temp.y = 0.0f;
        // This is the fall time from the apogee height. An upward speed of g times this time peaks
        // exactly there, while the flat part covers the horizontal distance in the same time. With
        // g at 9.81 and a height of 4.905, the time is 1 s and the upward speed is 9.81. The
        // apogee must sit above the start, or the time is zero or NaN.
        float flightTime = Mathf.Sqrt(2 * vf.y / gravity);
        Vector3 vi = temp / flightTime + Vector3.up * (gravity * flightTime);
        
        ball.gameObject.rigidbody.AddForce(vi * ball.gameObject.rigidbody.mass * 50);
        
        ball.gameObject.AddComponent<FreeThrowBall>();
    }
    
    private void Plot(Vector3 start, Vector3 apogee)
    {
        Vector3 vf = apogee - start;
        
        Vector3 temp = vf;
        temp.y = 0.0f;
        float flightTime = Mathf.Sqrt(2 * vf.y / gravity);
        Vector3 vi = temp / flightTime + Vector3.up * (gravity * flightTime);
        
        float timeStep = 0.1f;
        for (int i = 0; i < (int)(sections * 0.6f); i++)
        {
            float time = (float)i * timeStep;
            
            // Samples the projectile position every 0.1 s, so the 15 vertices cover the first 1.4
            // s of flight.
            lineRenderer.SetPosition(i, start + vi * time - (Vector3.up * (gravity * time * time / 2)));
        }
    }
    
    public void Show()
    {
        if (visible) return;

        Plot(startTransform.position, apogeeTransform.position);
        
        Utilityx.SetVisibility(transform, true);
        visible = true;

    }

    public void Hide(bool immediately = false)
    {
        if (!visible) return;

        StopCoroutine("InputHelper");
        if (immediately)
        {
            Utilityx.SetVisibility(transform, false);
               
            Utilityx.SetCollider(transform, false);
        }
        else
        {
            StartCoroutine(HideHelper());
        }
        
        visible = false;
    }
    
    private IEnumerator HideHelper()
    {
        FadeOut.FadeOutTransform(transform, 0.4f);

        yield return new WaitForSeconds(0.4f);
        
        Utilityx.SetVisibility(transform, false);    
        
        Utilityx.SetCollider(transform, false);
    }
}
