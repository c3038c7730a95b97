/*
 * A short-lived beam fired by RailCannon. initBeam turns it along the given direction and draws
 * its line between the start and end transforms. Update then shrinks the line width toward zero
 * and destroys the beam below 0.01. Any Gem entering its trigger before then takes damage d.
 */
using UnityEngine;

public class MyBeam : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public Damage d;

    LineRenderer line;
    float width = 0.5f;

    void Awake () 
    {
        
    }
    
    /// <summary>
    /// initBeam must run before the first Update, because line is only fetched here.
    /// </summary>
    public void initBeam(Vector3 dir)
    {
        transform.localRotation = Quaternion.LookRotation(dir);
        
        line = GetComponent<LineRenderer>();
        line.SetPosition(0, start.position);
        line.SetPosition(1, end.position);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<Gem>())
        {
            other.GetComponent<Gem>().takeDamage(d);
        }
    }

    void Update ()
    {
        float smoothVel = 0f;
        width = Mathf.SmoothDamp(width, 0f, ref smoothVel, 0.05f);
        line.widthMultiplier = width;
        if(width <= 0.01f)
        {
            Destroy(gameObject);
        }
    }
}
