/*
 * A collectible crystal. It launches downward with a random sideways push, bounces off the side
 * walls and dies at the top or bottom bounds. While inside the magnet trigger it drifts toward the
 * ship, and touching the living ship credits one crystal. clear removes it with the same effect,
 * with or without the credit. The magnet speed is read once at spawn.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Crystal : MonoBehaviour
{
    public GameObject impact;

    Rigidbody r;
    float magSpeed;
    
    void Start ()
    {
        r = GetComponent<Rigidbody>();
        // With x in [-1, 1] and y = -1, the push aims within 45 degrees of straight down. A force
        // of 30 to 50 is applied once.
        Vector3 dir = new Vector3(Random.Range(-1f, 1f), -1, 0);
        float power = Random.Range(30f, 50f);
        r.AddForce(dir * power);
        
        magSpeed = GameManager.instance.magSpeed;
    }

    void OnTriggerEnter(Collider other)
    {
        string tag = other.tag;
        if(tag == "lwall" || tag == "rwall")
        {
            var v = r.velocity;
            // Flipping only x keeps the fall speed while the crystal bounces back from a side
            // wall.
            v.x *= -1f;
            r.velocity = v;
        }
        else if(tag == "top" || tag == "bottom")
        {
            Destroy(gameObject);
        }
        else if(tag == "user")
        {
            // A dead ship collects nothing, and the crystal keeps moving.
            if(!other.GetComponent<BaseObj>().isDead)
            {
                Instantiate(impact, transform.position, Quaternion.identity);
                DataManager.instance.addCry(1);
                HudPlaymenu.instance.updateCryCount();
                Destroy(gameObject);
            }
        }
    }
    
    void OnTriggerStay(Collider other)
    {
        string tag = other.tag;
        if(tag == "mag")
        {
            Vector3 mp = Control.instance.transform.position;
            transform.position = Vector3.MoveTowards(transform.position, mp, Time.deltaTime * magSpeed);
        }
    }

    public void clear(bool add=true)
    {
        Instantiate(impact, transform.position, Quaternion.identity);
        if(add)
        {
            DataManager.instance.addCry(1);
            HudPlaymenu.instance.updateCryCount();
        }
        Destroy(gameObject);
    }
}
