/*
 * While DrawAllways is set, draws a unit cube in GizmosColor through the object's full transform,
 * so it follows position, rotation and scale.
 */
using UnityEngine;

public class GizmosBox : MonoBehaviour
{
    public Color GizmosColor = Color.gray;

    public bool DrawAllways;
    
    private void OnDrawGizmos()
    {
        if (!DrawAllways)
            return;
        
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = GizmosColor;
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
    }
}
