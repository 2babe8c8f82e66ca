/*
 * Sets the house's wallpaper and floor from numbered materials loaded from Resources at start.
 * Each apply step copies the renderer's material array, swaps one slot, and assigns the whole
 * array back so the renderer picks up the change.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class HouseMaterials : MonoBehaviour {
	[SerializeField]
	private MeshRenderer houseRenderer;
	private Material[] houseMats;
	public int wallpaper;
	public int floor;
	// Use this for initialization
	void Start () {
		houseRenderer = GetComponentInParent<MeshRenderer>();
		houseMats = houseRenderer.materials;
		ApplyWallpaper();
		ApplyFloor();
	} // Start()...
	
	private void ApplyWallpaper() {
		houseMats = houseRenderer.materials;
		// Slot 2 holds the wallpaper and slot 0 the floor, so the mesh needs at least three
		// materials.
		houseMats[2] = Resources.Load("Materials/Wallpapers/Wall_"+wallpaper,typeof(Material)) as Material;
		houseRenderer.materials = houseMats;
	} // ApplyWallpaper()...
	
	private void ApplyFloor() {
		houseMats = houseRenderer.materials;
		houseMats[0] = Resources.Load("Materials/Floor/Floor_"+floor,typeof(Material)) as Material;
		houseRenderer.materials = houseMats;
	} // ApplyFloor()...
} // class...
