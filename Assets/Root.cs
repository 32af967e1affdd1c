using System.Collections.Generic;
using UnityEngine;

public class Root : MonoBehaviour {
    private Root _top; // this will determine what becomes the root's "parent"
    public List<Root> bottom; // this will organize all root's "children"
    public float width;

    /// <summary>
    /// Setting top also records this root in the parent's bottom list, so top must not be set to
    /// null and each root should be assigned only once.
    /// </summary>
    public Root top {
        get {
            return _top;
        }
        set {
            _top = value;
            _top.bottom.Add(this);
        }
    }

    /// <summary>
    /// The bottom list is built in Awake so it exists before a child's top setter adds to it, even
    /// within the same frame it was instantiated.
    /// </summary>
    void Awake() {
        bottom = new List<Root>();
    }
}
