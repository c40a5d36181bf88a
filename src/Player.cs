/*
 * Drives the player. Each frame it sets Rigidbody velocity from the raw axes, turns and animates
 * the model, and on a Z press acts on whatever trigger it stands in. Trigger entry records a Door,
 * an item to pick up and the Interact tag. A press at a Door fades out, moves the player and fades
 * back in; otherwise it starts a dialogue through Interact. Interact.open blocks new actions while
 * a dialogue is showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public float movementspeed = 2f;

    private bool caninteract;

    private bool carriable;

    public bool isdoor;
    private Interact inter;

    public List<int> items;
    
    public GameObject randomPickup;
    public Rigidbody rb;

    private GameObject playermodel;

    private GameObject actionui;

    Animator anim;

    private Fade fade;

    private Door door;
    // Start is called before the first frame update
    void Start()
    {
        playermodel = GameObject.FindGameObjectWithTag("playermodel");
        anim = GameObject.FindGameObjectWithTag("playeranim").GetComponent<Animator>();
        anim.speed = 1f;
        fade = GameObject.Find("Fader").GetComponent<Fade>();
        rb = GetComponent<Rigidbody>();
        inter = GameObject.Find("ScriptBlock").GetComponent<Interact>();
        actionui = GameObject.FindGameObjectWithTag("ui");
        actionui.SetActive(false);

    }

    
    void Update()
    {
        Vector2 movement_vector = new Vector2(Input.GetAxisRaw("Horizontal"),
        Input.GetAxisRaw("Vertical"));
        // Input maps to the ground plane: horizontal to x, vertical to z, with y velocity forced
        // to zero each frame.
        rb.velocity = new Vector3(movement_vector.x * movementspeed,0f,movement_vector.y * movementspeed);
        float angle =  Mathf.Atan2(movement_vector.x, movement_vector.y);
        if (movement_vector.x != 0f || movement_vector.y != 0f)
        {
            // Yaw comes from Atan2(x, y), so right gives 90 degrees and up gives 0. Pitch is 15
            // times y, so it is 15 degrees when moving up and -15 when moving down.
            playermodel.transform.rotation = Quaternion.Euler(-15f * -movement_vector.y, angle * Mathf.Rad2Deg,
            0f);

            anim.Play("walk");
        }
        else
        {

            
            anim.Play("idle");
            
        }

        if (caninteract)
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {

                if (!inter.open)
                {
                    if (door != null)
                    {

                        StartCoroutine(ChangeRoom());


                    }
                    else
                    {
                        // Blocks further Z presses until DialogueWindow.CloseDialogue clears it. It is set
                        // before DoStuff, so an interaction that opens no dialogue can clear it again.
                        inter.open = true;
                        inter.DoStuff();

                        actionui.SetActive(false);

                    }
                    // This check runs after the door or dialogue branch. One press therefore both
                    // starts that action and adds any recorded item to items, destroying its
                    // object.
                    if (randomPickup)
                    {
                        items.Add(randomPickup.GetComponent<Objects>().itemid);
                        Destroy(randomPickup);
                        randomPickup =null;
                        actionui.SetActive(false);
                    }
                    
                    

                }
              
             

                
            }
            
        }
        
    }

    IEnumerator ChangeRoom()
    {
        // Read now, because leaving the door's trigger during the wait clears door.
        Transform target = door.newPosition;
        fade.CallFade(true);
        yield return new WaitForSeconds(1f);
        transform.position = target.position;
        yield return new WaitForSeconds(0.2f);
        fade.CallFade(false);


    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.GetComponent<Objects>())
        {
            if (!inter.open)
                actionui.SetActive(true);
            Objects o = col.gameObject.GetComponent<Objects>();
            
            if (o.interactable)
            {

                // An interactable object with a Door component is treated as a door; otherwise it
                // is stored for pickup only if isitem is set.
                if (col.gameObject.GetComponent<Door>())
                {
                    door = col.gameObject.GetComponent<Door>();
                }
                else
                {
                    if (o.isitem)
                    {
                        randomPickup = col.gameObject;
                    }

                }


                caninteract = true;
                
                inter.objtag = o.tagg;
                
            }
        }
        else if (col.gameObject.GetComponent<Door>())
        {
            // A Door without Objects is recorded but leaves caninteract unchanged, so a Z press
            // acts on it only if caninteract is already true.
            door = col.gameObject.GetComponent<Door>();
           
            isdoor = true;
        }


    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.GetComponent<Objects>())
        {
            actionui.SetActive(false);
            caninteract = false;
            carriable = false;
            inter.objtag = "";
        }
        // Leaving any trigger, not only a door, forgets the door.
        if (door != null)
            door = null;

    }
}
