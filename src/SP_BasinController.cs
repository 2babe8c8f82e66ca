/*
 * Keeps a single food object as a child of this basin, rebuilding it from the saved AppliedFood
 * index at start.
 */
using UnityEngine;

public class SP_BasinController : MonoBehaviour
{
    public GameObject curFood;

    void Start()
    {
        ApplyFood(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AppliedFood"));
    }

    void ApplyFood(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt fNum)
    {
        if (curFood == null)
        {
            curFood = Instantiate(Resources.Load("Prefabs/Singleplayer/Food/Food_" + fNum), transform.position, transform.rotation) as GameObject;
            curFood.transform.parent = transform;
        }
        else
        {
            // The old food is destroyed before spawning so only one copy sits in the basin; the
            // index is then saved, e.g. 4 loads Food_4 and stores 4.
            Destroy(curFood.gameObject);
            curFood = Instantiate(Resources.Load("Prefabs/Singleplayer/Food/Food_" + fNum), transform.position, transform.rotation) as GameObject;
            curFood.transform.parent = transform;
        }

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AppliedFood", fNum);
    }
}
