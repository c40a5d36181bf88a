/*
 * Builds a flat grid of green cube tiles under the "groundhook" object at startup, and rebuilds it
 * when createground is set. Start fixes mapsize at 12 by 6, overriding any inspector value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ground : MonoBehaviour
{
    public List<GameObject> l_groundtile;

    public Vector2 mapsize;

    public bool createground = false;

    void CreateGround(Vector2 size)
    {
        l_groundtile = new List<GameObject>();
        GameObject g = GameObject.FindGameObjectWithTag("groundhook");
        for (int z = 0; z < size.y; z++)
        {
            for (int x = 0; x < size.x; x++)
            {
                GameObject o = GameObject.CreatePrimitive(PrimitiveType.Cube);
                o.name = x + " " + z + " groundblock";
                o.tag = "ground";
                o.transform.parent = g.transform;

                // Tiles are one unit apart and counted down from half the size. With 12 by 6, x
                // runs from 6 to -5 and z from 3 to -2, all at height -1.1.
                o.transform.position = new Vector3(size.x * 0.5f - x, -1.1f, size.y * 0.5f - z);
                o.GetComponent<MeshRenderer>().material.color = Color.green;
                l_groundtile.Add(o);

            }
         
        }
       
    }


    // Start is called before the first frame update
    void Start()
    {
        mapsize = new Vector2(12f, 6f);

        CreateGround(mapsize);
    }

    // Update is called once per frame
    void Update()
    {
        if (createground)
        {
            foreach (GameObject g in l_groundtile)
                Destroy(g);
            l_groundtile.Clear();
            CreateGround(mapsize);
            createground = false;
        }
    }
}
