/*
 * A scene singleton that spawns a random number of crystals at a point.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public static ItemManager instance;
    
    public GameObject cry;

    void Awake()
    {
        instance = this;
    }
    
    public void genCry(int min, int max, Vector3 pos)
    {
        // The int overload of Random.Range excludes its upper bound, so max + 1 makes max
        // inclusive: genCry(2, 4, p) spawns 2, 3 or 4 crystals.
        int cCount = Random.Range(min, max + 1);
        for(int i=0; i<cCount; i++)
        {
            Instantiate(cry, pos, Quaternion.identity);
        }
    }
}
