/*
 * Runs in edit mode to maintain a looped path made of child transforms. Each Update rebuilds nodes
 * from this object and its children, draws a closed line through them and renames the children
 * with zero-padded indices. Gizmos mark every node except index 0, which is this object's own
 * transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathCreator : MonoBehaviour 
{
    Color pathColor = new Color(1, 1, 1, 0.2f);
    Color nodeColor = Color.yellow;

    [HideInInspector]
    public Transform[] nodes;

    void OnDrawGizmos()
    {
        Gizmos.color = nodeColor;

        if (nodes.Length > 0)
        {
            for (int i = 1; i < nodes.Length; i++)
            {
                Gizmos.DrawSphere(new Vector3(nodes[i].position.x,nodes[i].position.y+1f ,nodes[i].position.z), 0.75f);
            }
        }
    }

    void Update()
    {
        var _all_trans = GetComponentsInChildren<Transform>();

        nodes = new Transform[_all_trans.Length];
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i] = _all_trans[i];
        }

        for (int i = 0; i < nodes.Length; i++)
        {
            // The modulo links the last node back to the first; subtracting Vector3.down raises
            // each line by one unit.
            Debug.DrawLine(nodes[i].position - Vector3.down, nodes[(i + 1) % nodes.Length].position - Vector3.down, pathColor);
        }

        int _count = 0;

        foreach (var _node in _all_trans)
        {
            if (_node != transform)
            {
                // The root is skipped, so children are named 000, 001, ... in hierarchy order.
                _node.name = (_count++).ToString("000");
            }
        }
    }
}
