using UnityEngine;
using UnityEngine.UI;

public class SpriteTest : MonoBehaviour
{
	public Texture2D tex;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var avatar = GetComponent<AvatarImages>();
        // Runs every frame, so the sprite is reassigned from tex each frame.
        GetComponent<Image>().sprite = avatar.CreateSprite(tex);
    }
}
