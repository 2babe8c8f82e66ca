/*
 * Spawns the saved kennel prefab as a child of this object on Start, replacing any kennel already
 * assigned, and saves the index again.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SP_KennelController : MonoBehaviour {

	public GameObject curKennel;

	void  Start () {
		ApplyKennel(ObscuredPrefs.GetInt("AppliedKennel"));
	}

	/// <summary>
	/// Index n loads Kennel_&lt;n&gt; at this object's position and rotation.
	/// </summary>
	private void ApplyKennel (ObscuredInt kNum) {
		if (curKennel == null) {
			curKennel = Instantiate(Resources.Load("Prefabs/Singleplayer/Kennels/Kennel_"+kNum), transform.position, transform.rotation) as GameObject;
			curKennel.transform.parent = transform;
		} else {
			Destroy(curKennel.gameObject);
			curKennel = Instantiate(Resources.Load("Prefabs/Singleplayer/Kennels/Kennel_"+kNum), transform.position, transform.rotation) as GameObject;
			curKennel.transform.parent = transform;
		}
		ObscuredPrefs.SetInt("AppliedKennel", kNum);
	}
}
