using UnityEngine;

public class DropShadow : MonoBehaviour
{
    public MeshRenderer meshRenderer;

    private Color initialColor;

    public float surfaceHeight = 0.01f;
    public float effectMaxHeight = 0.2016324f;
    public float effectMinHeight = 0.1008162f;

    public float xRotation = 90;

    void Start()
    {
        SetMaterial(meshRenderer.material);
    }

    void Update()
    {
        // adjust opacity
        var dstColor = initialColor;
        // Full opacity at or below effectMinHeight and none at or above effectMaxHeight. With the
        // defaults, y = 0.1512 halves alpha.
        dstColor.a *= 1 - Mathf.Clamp01((transform.position.y - effectMinHeight) / (effectMaxHeight - effectMinHeight));
        meshRenderer.material.SetColor("_TintColor", dstColor);

        // adjust transform
        var targetTrans = transform.position;
        // The shadow stays on the ground at surfaceHeight whatever the object's height.
        targetTrans.y = surfaceHeight;
        meshRenderer.transform.position = targetTrans;
        meshRenderer.transform.rotation = FindAxisAlignedRotation();
    }

    public void SetMaterial(Material mat)
    {
        // The tint is read before assigning, so the fade always scales this material's own alpha.
        initialColor = mat.GetColor("_TintColor");
        meshRenderer.material = mat;
    }

    // Project the up-facing direction (blob shadow z-axis) to the level's ground plane
    // Find the axis closest to this projected direction, and snap to that value
    Quaternion FindAxisAlignedRotation()
    {
        var axisDirs = new[]
        {
            transform.forward,
            transform.up,
            transform.right
        };

        float minYDirDot = float.MaxValue; // Minimum wrt the dot with world up direction
        int minYDirIndex = 0;
        // Picks the local axis most parallel to the ground. On a tie the earlier of forward, up,
        // right wins.
        for (var i = 0; i < axisDirs.Length; ++i)
        {
            var yDirDotAbs = Mathf.Abs(Vector3.Dot(Vector3.up, axisDirs[i]));
            if (yDirDotAbs < minYDirDot)
            {
                minYDirDot = yDirDotAbs;
                minYDirIndex = i;
            }
        }

        // Project and obtain rotation from managing plane
        axisDirs[minYDirIndex].y = 0;        
        // Yaw comes from the flattened axis: (0, 0, 1) gives -90 degrees, (1, 0, 0) gives 0.
        return Quaternion.Euler(xRotation, -Mathf.Atan2(axisDirs[minYDirIndex].z, axisDirs[minYDirIndex].x) * Mathf.Rad2Deg, 0);
    }
}
