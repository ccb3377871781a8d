/*
 * Holds the mosquito's current phase (idle, flying, sucking, after sucking or dying) as an integer
 * set by other scripts. Every frame it writes the matching Animator bools. The Sucking phase
 * remembers the phase before it, and the after-sucking phase sets its bools, cancels any pending
 * delayed bool and returns to that remembered phase within the same frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MosquitoState : MonoBehaviour
{
    public Animator anim;

    [SerializeField] float WaitTime;
    private enum State {Idle, Flying, Sucking, Post_Suck, Dying}
    /// <summary>
    /// The State enum values are stored as integers. The default of 0 is Idle.
    /// </summary>
    int current_State;
    /// <summary>
    /// The phase to return to after sucking, recorded on each call to Sucking.
    /// </summary>
    int StateBeforeSuck;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        changeAnimation();
    }

    void changeAnimation()
    {
        switch (current_State)
        {
            case (int)State.Idle:
                anim.SetBool("Idle", true);
                anim.SetBool("Flying", false);
                anim.SetBool("Post_Suck", false);
                break;
            case (int)State.Flying:
                anim.SetBool("Flying", true);
                anim.SetBool("Idle", false);
                break;
            case (int)State.Sucking:
                anim.SetBool("Pre_Suck", true);
                anim.SetBool("Flying", false);
                
                // The Sucking bool is set once the current clip has played its length in seconds.
                // A coroutine is started on every frame spent in this state.
                WaitTime = anim.GetCurrentAnimatorClipInfo(0)[0].clip.length;
                StartCoroutine(SetBoolAfterWait("Sucking",true));
                break;
            case (int)State.Post_Suck:
                // This phase lasts one frame: the bools are set, then the state is restored.
                // StopAllCoroutines stops a pending "Sucking" true from being set after the bite
                // has ended.
                anim.SetBool("Post_Suck", true);
                anim.SetBool("Pre_Suck", false);
                anim.SetBool("Sucking",false);
                GetBackPreviousState();               
                StopAllCoroutines();
            break;
            case (int)State.Dying:

            // Dying changes no Animator bools.
            break;
        }
    }

    public void Idle()
    {
        current_State = (int)State.Idle;
    }
    public void Flying()
    {
        current_State = (int)State.Flying;
    }
    public void Sucking()
    {
        StateBeforeSuck = current_State;
        current_State = (int)State.Sucking;
    }
    public void Dying()
    {
        current_State = (int)State.Dying;
    }
    public void Post_Suck()
    {
        current_State = (int)State.Post_Suck;
    }
    public void GetBackPreviousState()
    {
        current_State = StateBeforeSuck;
    }

    public bool CheckIsSucking()
    {
        // Only the Sucking phase counts. The after-sucking phase and the tilt before it do not.
        if (current_State == (int)State.Sucking) {
            return true;
        }
        return false;
    }
    
    IEnumerator SetBoolAfterWait(string AnimName, bool Play)
    {
        yield return new WaitForSeconds(WaitTime);
        anim.SetBool(AnimName,Play);
    }
}
