/*
 * Publishes, each frame after movement, this object's world-to-local matrix and the first found
 * light's direction in its local space as shader globals suffixed by CubeId, and sets that id on
 * its own material.
 */
using UnityEngine;

public class CubePos : MonoBehaviour
{
    public int CubeId;

    private int nameId;
    private int lightDirNameId;    
    private Transform aLight;    

    // Use this for initialization
    void Start()
    {
        if (CubeId < 0 || CubeId > 6)
        {
            Debug.LogError("Out of index");
        }

        nameId = Shader.PropertyToID("_CubeTransform" + CubeId);
        lightDirNameId = Shader.PropertyToID("_LightDir" + CubeId);        

        var mr = GetComponent<MeshRenderer>();
        if (mr)
        {
            mr.material.SetInt("_CubeId", CubeId);
        }

        aLight = FindObjectOfType<Light>().transform;
    }
    void LateUpdate()
    {
        var worldToLocalMatrix = transform.worldToLocalMatrix;

        Shader.SetGlobalMatrix(nameId, worldToLocalMatrix);

        // Negated forward points toward the light; w of 0 marks it as a direction.
        var lightDirLocal = worldToLocalMatrix.MultiplyVector(-aLight.forward);
        Shader.SetGlobalVector(lightDirNameId, new Vector4(lightDirLocal.x, lightDirLocal.y, lightDirLocal.z, 0));
    }
}
