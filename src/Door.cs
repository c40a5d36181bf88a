using UnityEngine;

public class Door : MonoBehaviour
{
    /// <summary>
    /// Where Player is moved when it uses this door.
    /// </summary>
    public Transform newPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
