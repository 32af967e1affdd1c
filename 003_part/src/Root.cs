/*
 * Links root segments into a tree, with top as the parent and bottom as the children; setting top
 * keeps both sides in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class Root : MonoBehaviour
{
    public List<Root> bottom;
    public float width;
    private Root myTop;
    public Root top
    {
        get
        {
            return myTop;
        }
        set 
        {
            // A null value is ignored, so top cannot be cleared this way.
            if (value != null)
            {
                // For example, widths 2 and 4 place this segment 3 units above the parent.
                transform.position = value.transform.position + new Vector3(0, width / 2 + value.width / 2);
                if (myTop != null)
                {
                    myTop.bottom.Remove(this);
                }
                myTop = value;
                value.bottom.Add(this);
            }
        }
        
    }
    
}
