/*
 * Spawns one randomly chosen gem prefab at the origin on Awake.
 */
using UnityEngine;

public class RandomGem : MonoBehaviour
{
    public GameObject[] gems;

    private void Awake()
    {
        Instantiate(gems[Random.Range(0, gems.Length)], Vector3.zero, Quaternion.identity);
    }
}
