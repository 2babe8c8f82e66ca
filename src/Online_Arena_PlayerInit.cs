/*
 * Sets up a networked dog's look and sound. On the owning client, SetupCharacter reads the saved
 * dog settings from ObscuredPrefs and sends them AllBuffered to SetMyDog. Every client, including
 * one that joins later, then applies the same skin, cloth and socks textures and attaches the hat,
 * glasses, wings and collar prefabs under bone slots. SetupCharacter also passes the name and
 * level to the game manager. Start loads two clips, and Bark asks all clients to play clip 0
 * through DoBark.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Online_Arena_PlayerInit : Photon.MonoBehaviour
{
    //Dog slots
    public Transform headSlot, wingsSlot, collarSlot;
    public GameObject hat, glasses, wings, collar, emotion;

    //Chat
    public ObscuredString messageToSend;

    //Dog sound
    public AudioClip[] dogSound;

    public Online_Arena_GameManager oGM;

    // Use this for initialization
    void Start()
    {
        // Replaces any clips set in the Inspector; index 0 is the bark used by DoBark and by the
        // player controller.
        dogSound = new AudioClip[2];
        dogSound[0] = Resources.Load<AudioClip>("DogSounds/Bark");
        dogSound[1] = Resources.Load<AudioClip>("DogSounds/puppy_growl");
    }

    void SetupCharacter()
    {
        if (photonView.isMine)
        {
            int dogSkin = ObscuredPrefs.GetInt("DogColour");
            string dName = ObscuredPrefs.GetString("DogName");
            int age = ObscuredPrefs.GetInt("DogAge");
            int dLvl = ObscuredPrefs.GetInt("PlayerLevel");
            int gender = ObscuredPrefs.GetInt("DogGender");
            int hNum = ObscuredPrefs.GetInt("WearedHat");
            int gNum = ObscuredPrefs.GetInt("WearedGlasses");
            int wNum = ObscuredPrefs.GetInt("WearedWings");
            int clothNum = ObscuredPrefs.GetInt("WearedCloth");
            int socksNum = ObscuredPrefs.GetInt("WearedSocks");
            int collarNum = ObscuredPrefs.GetInt("WearedCollar");
            // The order must match SetMyDog's parameter list, because Photon passes the array as
            // positional arguments.
            object[] data = { dogSkin, dName, age, dLvl, gender, hNum, gNum, wNum, clothNum, socksNum, collarNum};
            photonView.RPC("SetMyDog", PhotonTargets.AllBuffered, data);
            PhotonNetwork.playerName = dName;
            // The name and level reach the match only when a game manager is assigned.
            if (oGM != null)
            {
                oGM.SetName(dName, dLvl);
            }
        }
    }


    [PunRPC]
    void SetMyDog(int dogSkin, string dName, int age, int dogLvl, int gender, int hNum, int gNum, int wNum, int clothNum, int socksNum, int collarNum)
    {
        //Set head slot
        headSlot = gameObject.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/HeadSlot");
        //Set wing slot for the child
        wingsSlot = gameObject.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");
        //Set collar slot for the child
        collarSlot = gameObject.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1");

        //Set dog's skin for child
        GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>(@"DogFur/dog_" + dogSkin));

        //Set dog's cloth for child
        GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_ClothTex", Resources.Load<Texture>(@"Clothes/Cloth_" + clothNum));

        //Set dog's socks for child
        GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_SocksTex", Resources.Load<Texture>(@"Socks/Socks_" + socksNum));

        //Glasses for child
        if (glasses != null)
        {
            Destroy(glasses);
        }
        glasses = Instantiate(Resources.Load(@"Prefabs/Shop/Glasses/ShopGlasses_" + gNum), headSlot.position, headSlot.rotation) as GameObject;
        // Parenting to the slot makes the accessory follow the bone as the dog animates.
        glasses.transform.parent = headSlot.transform;

        //Hat for child
        if (hat != null)
        {
            Destroy(hat);
        }
        hat = Instantiate(Resources.Load(@"Prefabs/Shop/Hats/ShopHat_" + hNum), headSlot.position, headSlot.rotation) as GameObject;
        hat.transform.parent = headSlot.transform;

        //Wings for child
        if (wings != null)
        {
            Destroy(wings);
        }
        wings = Instantiate(Resources.Load(@"Prefabs/Shop/Wings/Wings_" + wNum), wingsSlot.position, wingsSlot.rotation) as GameObject;
        wings.transform.parent = wingsSlot.transform;

        //Collar for child
        if (collar != null)
        {
            Destroy(collar);
        }
        collar = Instantiate(Resources.Load(@"Prefabs/Shop/Collars/Collar_" + collarNum), collarSlot.position, collarSlot.rotation) as GameObject;
        collar.transform.parent = collarSlot.transform;
    }

    void Bark()
    {
        if (photonView.isMine)
        {
            if (!GetComponent<AudioSource>().isPlaying)
            {
                photonView.RPC("DoBark", PhotonTargets.All, 0);
            }
        }
    }

    [PunRPC]
    void DoBark(int bark)
    {
        if (dogSound == null || bark < 0 || bark >= dogSound.Length)
        {
            return;
        }
        GetComponent<AudioSource>().clip = dogSound[bark];
        GetComponent<AudioSource>().Play();
    }
}
