/*
 * Marks a floor tile as plain ground or a trap, and tracks in onMe whether any collider is inside
 * its trigger. Entering a trap reveals its child sprite. Half a second later the tile is replaced
 * by a "Teleportblock" prefab from Resources, at the same position and parent, aimed at
 * teleportTarget.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundType : MonoBehaviour
{
    public bool onMe = false;
    public enum MyType {GROUND,TRAP };
    public MyType imA = MyType.GROUND;
    public Transform teleportTarget;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator DropDown()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject teleblock = (GameObject)Instantiate(Resources.Load("Teleportblock"));
        teleblock.GetComponent<Teleport>().teleport_to = teleportTarget;
        teleblock.transform.parent = transform.parent;
        teleblock.transform.position = transform.position;

        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        onMe = true;
        if (imA == MyType.TRAP)
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = true;
            StartCoroutine(DropDown());
           
        }
    }
    void OnTriggerExit(Collider other)
    {
        onMe = false;
    }
}
