/*
 * Spawns a timed list of objects during play. Each GenInfo entry fires once, when the elapsed Play
 * time passes its time, placing its prefab at genpos with a 2-second effect. GameManager polls
 * genFinish to learn when every entry has fired before declaring a clear.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class GenInfo
{
    /// <summary>
    /// Set after spawning so that each entry fires only once.
    /// </summary>
    public bool done;
    public Transform genpos;
    public float time;
    public GameObject gem;
    public int divLevel;
}

public class GemGen : MonoBehaviour
{
    public GameObject genFX;
    public GenInfo[] genInfo;
    float curTime = 0f;

    void Update()
    {
        if (GameManager.instance.curState != GameManager.GameState.Play)
            return;

        // Only time spent in Play is counted, because Update returns early in every other state.
        curTime += Time.deltaTime;

        for (int i = 0; i < genInfo.Length; i++) {
            if (genInfo[i].done)
                continue;

            if (genInfo[i].time < curTime) {
                GameObject obj = Instantiate(genInfo[i].gem, genInfo[i].genpos.position, Quaternion.identity);

                if (obj.GetComponent<Gem>())
                {
                    obj.GetComponent<Gem>().curDivLevel = genInfo[i].divLevel;
                    obj.GetComponent<Gem>().setStat();

                    obj.GetComponent<Rigidbody>().AddForce(Vector3.down * 8f);
                }
                else if (obj.GetComponent<Obstacle>()) {
                    // For obstacles, divLevel overrides hp only when it is positive; 0 keeps the
                    // prefab's own hp.
                    if (genInfo[i].divLevel > 0) {
                        obj.GetComponent<Obstacle>().hp = genInfo[i].divLevel;
                    }
                }

                GameObject effect = Instantiate(genFX, genInfo[i].genpos.position, Quaternion.identity);
                Destroy(effect, 2f);

                genInfo[i].done = true;
            }
        }
    }

    public bool genFinish() {
        for (int i = 0; i < genInfo.Length; i++)
        {
            if (!genInfo[i].done)
                return false;
        }

        return true;
    }
}
