/*
 * Switches the camera when the Player-tagged collider enters this area's trigger. For "molly" the
 * camera is detached and given a fixed pose. For "random" it is parented to the player with a
 * 45-degree pitch and its x set to the player's; this is skipped when it is already parented, so
 * the view does not jump on re-entry. Any other name leaves the camera alone, and every entry
 * stores this transform in location.
 */
using UnityEngine;

public class areamanager : MonoBehaviour
{
    public string areaname;
    public Transform location;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player") {
            switch (areaname)
            {
                case "molly":
                    Camera.main.transform.parent = null;
                    Camera.main.transform.rotation = Quaternion.Euler(new Vector3(25f,0f,0f));
                    Camera.main.transform.position = new Vector3(29.5f, 2.45f, -6.2f);
                    
                    break;
                case "random":
                    if (Camera.main.transform.parent != GameObject.FindGameObjectWithTag("Player").transform)
                    {
                        Camera.main.transform.parent = GameObject.FindGameObjectWithTag("Player").transform;
                        Camera.main.transform.rotation = Quaternion.Euler(new Vector3(45f, 0f, 0f));
                        Camera.main.transform.position = new Vector3(GameObject.FindGameObjectWithTag("Player").transform.position.x,5f,-6.4f);
                    }
                    break;
                
            }
            location = transform;
            

        }
    }
}
