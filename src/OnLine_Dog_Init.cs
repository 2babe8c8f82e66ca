/*
 * Builds and syncs a networked dog's look, name label, trail and bark across clients. The owner's
 * SetupCharacter reads the saved choices and sends them in one buffered RPC. Each client,
 * including later joiners, then runs SetMyDog, which loads the textures and rebuilds the
 * accessories on the bone slots. Trail and bark requests also go out only from the owner and take
 * effect on every copy. LateUpdate turns the name label toward the camera once SetMyDog has filled
 * it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class OnLine_Dog_Init : Photon.MonoBehaviour {
	public Transform headSlot;
	public Transform wingsSlot;
	public Transform collarSlot;
	public GameObject hat;
	public GameObject glasses;
	public GameObject trailObject;
	public GameObject wings;
	public GameObject collar;
	public ParticleSystem trailParticles;
	public GameObject emotion;
	public TextMesh textM;
    public ObscuredString messageToSend;
	/// <summary>
	/// Set at the end of SetMyDog, and until then LateUpdate leaves the label alone.
	/// </summary>
	private ObscuredBool isNameReady;
	
	public AudioClip[] dogSound;
	
	void Start() {
		// Index 0 is the bark and 1 the growl, and DoBark rejects any other index.
		dogSound = new AudioClip[2];
		dogSound[0] = (AudioClip)Resources.Load("DogSounds/Bark",typeof(AudioClip));
		dogSound[1] = (AudioClip)Resources.Load("DogSounds/puppy_growl",typeof(AudioClip));
	} // Start()...
	
	void LateUpdate() {
		if(isNameReady) {
			// Copying the camera's forward and up vectors makes the text face the same way as the
			// view, so it reads upright on screen.
			textM.transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward, Camera.main.transform.up);
		} // if is name ready...
	} // LateUpdate()...
	
	void SetupCharacter() {
		if(photonView.isMine) {
			int dogSkin = ObscuredPrefs.GetInt("DogColour");
			string dName = ObscuredPrefs.GetString("DogName");
			int age = ObscuredPrefs.GetInt("DogAge");
			int dogLvl = ObscuredPrefs.GetInt("PlayerLevel");
			int gender = ObscuredPrefs.GetInt("DogGender");
			int hNum = ObscuredPrefs.GetInt("WearedHat");
			int gNum = ObscuredPrefs.GetInt("WearedGlasses");
			int tNum = ObscuredPrefs.GetInt("AppliedTrail");
			int wNum = ObscuredPrefs.GetInt("WearedWings");
			int clothNum = ObscuredPrefs.GetInt("WearedCloth");
			int socksNum = ObscuredPrefs.GetInt("WearedSocks");
			int collarNum = ObscuredPrefs.GetInt("WearedCollar");
			// The order must match SetMyDog's parameter list, because the array is passed
			// positionally.
			object[] allInfo = new object[] {dogSkin,dName,age,dogLvl,gender,hNum,gNum,tNum,wNum,clothNum,socksNum,collarNum};
			// AllBuffered keeps the call stored so players who join later also receive it.
			photonView.RPC("SetMyDog",PhotonTargets.AllBuffered,allInfo);
			PhotonNetwork.playerName = dName;
		} // if is mine...
	} // SetupCharacter()...
	
	[PunRPC]
	private void SetMyDog(int dogSkin, string dName, int age, int dogLvl, int gender,int hNum,int gNum,int tNum,int wNum,int clothNum,int socksNum,int collarNum) {
		// The slots are found by fixed bone paths, so the prefab's rig must contain these exact
		// names.
		headSlot = gameObject.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/HeadSlot");
		wingsSlot = gameObject.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");
		collarSlot = gameObject.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1");
		// Renderer.material gives this renderer its own material instance, so changing one dog's
		// fur, clothes or socks leaves other dogs unchanged.
		GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", (Texture)Resources.Load("DogFur/dog_"+dogSkin,typeof(Texture)));
		GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_ClothTex", (Texture)Resources.Load("Clothes/Cloth_"+clothNum,typeof(Texture)));
		GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_SocksTex", (Texture)Resources.Load("Socks/Socks_"+socksNum,typeof(Texture)));
		// Destroying any earlier accessory before making a new one lets SetMyDog run again without
		// stacking copies.
		if(glasses!=null) {
			Destroy(glasses);
		}
		glasses = Instantiate(Resources.Load("Prefabs/Shop/Glasses/ShopGlasses_"+gNum),headSlot.position,headSlot.rotation)as GameObject;
		glasses.transform.parent = headSlot.transform;
		if(hat!=null) {
			Destroy(hat);
		}
		hat = Instantiate(Resources.Load("Prefabs/Shop/Hats/ShopHat_"+hNum),headSlot.position,headSlot.rotation)as GameObject;
		hat.transform.parent = headSlot.transform;
		if(trailObject!=null){
			Destroy(trailObject);
		}
		// Spawned 0.5 above the dog's pivot and parented to it so the trail follows the dog.
		trailObject = Instantiate(Resources.Load("Prefabs/Singleplayer/Trails/Trail_"+tNum),new Vector3(transform.position.x,transform.position.y+0.5f,transform.position.z),transform.rotation) as GameObject;
    	trailObject.transform.parent = transform;
		// The ParticleSystem is only looked up for non-zero trails, and the controller's Trail_0
		// name check matches this.
		if(tNum != 0) {
			trailParticles = trailObject.GetComponent<ParticleSystem>();
		} // if not starter trail...
		if(wings!=null) {
			Destroy(wings);
		}
		wings = Instantiate(Resources.Load("Prefabs/Shop/Wings/Wings_"+wNum),wingsSlot.position,wingsSlot.rotation)as GameObject;
		wings.transform.parent = wingsSlot.transform;
		if(collar!=null) {
			Destroy(collar);
		}
		collar = Instantiate(Resources.Load("Prefabs/Shop/Collars/Collar_"+collarNum),collarSlot.position,collarSlot.rotation)as GameObject;
		collar.transform.parent = collarSlot.transform;
		textM = gameObject.GetComponentInChildren<TextMesh>();
		// Gender 0 and 1 pick different lead-in texts, giving "<lead-in><name> <level
		// text><level>" on the first line and the age on the second. Any other value leaves the
		// label text as it was.
		if(gender==0) {
			textM.text = LanguageManager.onlineText[7]+dName+" "+LanguageManager.onlineText[9]+dogLvl+"\n"+LanguageManager.onlineText[10]+age;
		} // if male...
		else if(gender==1) {
			textM.text = LanguageManager.onlineText[8]+dName+" "+LanguageManager.onlineText[9]+dogLvl+"\n"+LanguageManager.onlineText[10]+age;
		} // if female...
        this.gameObject.name = dName;
		isNameReady = true;
    } // SetMyDog()...
	
	void TrailOn() {
		if(photonView.isMine) {
			photonView.RPC("SetTrailOn",PhotonTargets.All,new object[]{1});
		} // if photon view is mine...
	} // TrailOn()...
	
	void TrailOff() {
		if(photonView.isMine) {
			photonView.RPC("SetTrailOff",PhotonTargets.All,new object[]{0});
		} // if photon view is mine...
	} // TrailOff()...
	
	private void Bark() {
		if(photonView.isMine) {
			// The owner skips the request while its audio source is still playing, so repeated
			// barks don't restart the sound.
			if(!GetComponent<AudioSource>().isPlaying) {
				photonView.RPC("DoBark",PhotonTargets.All,new object[]{0});
			} // if not already playing...
		} // if is mine...
	} // Bark()...
	
	[PunRPC]
	private void DoBark(int bark) {
		// Ignores calls made before Start fills dogSound, and any index outside 0..1.
		if(dogSound == null || bark < 0 || bark >= dogSound.Length) {
			return;
		} // if bark out of range...
		GetComponent<AudioSource>().clip = dogSound[bark];
		GetComponent<AudioSource>().Play();
	} // DoBark()...
	
	[PunRPC]
	private void SetTrailOn(int trailStat) {
		// Does nothing when no ParticleSystem is assigned, as for trail number 0.
		if(trailParticles!=null) {
			ParticleSystem.EmissionModule em = trailParticles.emission;
			// The emission module is a struct whose setters write straight to the particle system,
			// so it needs no reassignment.
			if(!em.enabled) {
				em.enabled = true;
			} // if not emitting...
		} // if trail not null...
	} // SetTrailOn()...
	
	[PunRPC]
	private void SetTrailOff(int trailStat) {
		if(trailParticles!=null) {
			ParticleSystem.EmissionModule em = trailParticles.emission;
			if(em.enabled) {
				em.enabled = false;
			} // if emitting...
			
		} // if trail not null...
	} // SetTrailOff()...
} // class...
