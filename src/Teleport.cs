using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Teleport : MonoBehaviour
{
    public Transform teleport_to;
    private Fade fade;

    /// <summary>
    /// Fades to black, moves the object tagged Player to the target, then fades back.
    /// </summary>
    IEnumerator Tele()
    {
        fade.CallFade(true);
        // 0.8 s is longer than the fade itself, so the screen is black when the move happens.
        yield return new WaitForSeconds(0.8f);
        GameObject.FindGameObjectWithTag("Player").transform.position = teleport_to.position;
        yield return new WaitForSeconds(0.2f);
        fade.CallFade(false);
    }

    /// <summary>
    /// Any collider entering starts the teleport, not only the player.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        StartCoroutine(Tele());
    }
    // Start is called before the first frame update
    void Start()
    {

        // Needs a "Fader" object with a Fade component in the scene.
        fade = GameObject.Find("Fader").GetComponent<Fade>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
