/*
 * Plays a short bark when a dog is told to strike its winning pose. WonPose, reached by
 * SendMessage from the game manager, starts the bark only on the owning client and only when no
 * bark is under way. StartBark sets the Animator's Bark flag, plays the first clip from the init
 * component, and schedules StopBark 0.3 s later to clear the flag and allow another bark.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class Online_Arena_PlayerController : MonoBehaviour
{
    private Animator m_Animator;
    private PhotonView m_PhotonView;
    private Vector3 m_CurrentMovement;
    private float m_CurrentTurnSpeed;
    private bool canBark;
    private Online_Arena_PlayerInit o_Arena_pi;

    // Use this for initialization
    void Start()
    {
        m_Animator = GetComponent<Animator>();
        m_PhotonView = GetComponent<PhotonView>();
        canBark = true;
        o_Arena_pi = GetComponent<Online_Arena_PlayerInit>();
    }

    void WonPose()
    {
        if (canBark && m_PhotonView.isMine)
        {
            StartCoroutine("StartBark", 0.1f);
            canBark = false;
        }
    }

    void LosePose()
    {
        
        
    }

    IEnumerator StartBark(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        m_Animator.SetBool("Bark", true);
        StartCoroutine("StopBark", 0.3f);
        GetComponent<AudioSource>().clip = o_Arena_pi.dogSound[0];
        GetComponent<AudioSource>().Play();
    }

    IEnumerator StopBark(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        canBark = true;
        m_Animator.SetBool("Bark", false);
    }

    void AnimEndJump()
    {

    }
}
