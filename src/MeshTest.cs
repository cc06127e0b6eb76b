/*
 * Keeps mesh vertices 6 and 7 tied to target: each frame they are set to their starting positions
 * shifted by target's position minus this object's position, so the mesh needs at least eight
 * vertices.
 */
using UnityEngine;

public class MeshTest : MonoBehaviour
{
    public GameObject target;

    private Mesh mesh;
    private Vector3[] vertices;
    private Vector3 v3_0;
    private Vector3 v3_1;

    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        v3_0 = vertices[6];
        v3_1 = vertices[7];
    }

    void Update()
    {
        vertices[6] = target.transform.position + v3_0 - transform.position;
        vertices[7] = target.transform.position + v3_1 - transform.position;
        mesh.vertices = vertices;
    }
}
