/*
 * Swaps in the assigned mesh when the object is clicked.
 */
using UnityEngine;


public class SwitchMesh : MonoBehaviour
{
    public Mesh mesh;

    private void OnMouseDown()
    {
        GetComponent<MeshFilter>().mesh = mesh;
    }
}
