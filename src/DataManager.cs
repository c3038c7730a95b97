/*
 * A persistent singleton that survives scene loads and holds the mode and level chosen between
 * scenes. The crystal total and level stars live in ObscuredPrefs. addCry reads the stored total
 * and writes back the sum.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DataManager : MonoBehaviour
{
    public static DataManager instance;

    public GAMEMODE curGameMode;
    public ObscuredInt selectedLevel;

    public ObscuredInt curCry;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public ObscuredInt getCurCry()
    {
        return ObscuredPrefs.GetInt("fuckingCry"); 
    }

    public void addCry(ObscuredInt c)
    {
        ObscuredInt cry = getCurCry();
        ObscuredPrefs.SetInt("fuckingCry", cry + c);
    }

    public void fuckyou()
    {
        Application.Quit(); 
    }

    public bool isLastStage()
    {
        // Level 64 or higher counts as the last stage, which matches the 64 level keys summed
        // below.
        if(selectedLevel < 64)
        {
            return false;
        }
        return true;
    }

    public int getStarCount()
    {
        int count = 0;
        for(int i=1; i<65; i++) 
        {
            int star = ObscuredPrefs.GetInt("level" + i.ToString());
            count += star;
        }
        return count;
    }
}
