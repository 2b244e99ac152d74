/*
 * Hands out avatar sprites by user id through a callback that, in every path here, runs before
 * LoadImage returns. LoadImage first tries a static sprite for the signed-in local user, then this
 * instance's cache, and only then calls Load, which reads a texture from Resources and caches
 * whatever it gets. CreateSprite stands apart: it renders a texture through the material into a
 * new mipmapped texture and wraps that in a centred sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarImages : MonoBehaviour {
  private static Sprite ownImage;
  private Dictionary<string, Sprite> cache;
  public Material material;

  private void Awake() {
    // The cache exists only after Awake, so a LoadImage call on this instance before Awake would
    // fail on a null dictionary.
    cache = new Dictionary<string, Sprite>();
  }

  public void LoadImage(string userid, System.Action<Sprite> onSpriteLoaded) {
    // The local user's sprite is checked before the cache, and because it is static it is shared
    // by every AvatarImages instance.
    if (userid == Social.localUser.id && ownImage != null) {
      onSpriteLoaded.Invoke(ownImage);
      return;
    }

    Sprite sprite;
    if (cache.TryGetValue(userid, out sprite)) {
      onSpriteLoaded.Invoke(sprite);
      return;
    }
    Load(userid, onSpriteLoaded);
  }

  private void Load(string userid, System.Action<Sprite> onSpriteLoaded) {
    // userid is used as a Resources path. A missing asset returns null, which is handed on as a
    // null sprite.
    Texture2D texture2D = Resources.Load<Texture2D>(userid);
    Sprite s = texture2D == null ? null : Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
    // A null result is cached too, so a later request for the same missing id gets null from the
    // cache without another Resources.Load.
    this.cache[userid] = s;
    onSpriteLoaded.Invoke(s);
  }

  public Sprite CreateSprite(Texture2D tex) {
    var tmp = new RenderTexture(tex.width, tex.height, 0, RenderTextureFormat.ARGB32);
    if (!tmp.IsCreated()) {
      tmp.Create();
    }
    Graphics.Blit(tex, tmp, this.material);
    Texture2D newTexture = new Texture2D(tmp.width, tmp.height, TextureFormat.RGBA32, true);
    // ReadPixels copies from the active render texture, so tmp is made active for the read and the
    // active slot is cleared straight after.
    RenderTexture.active = tmp;
    newTexture.ReadPixels(new Rect(0, 0, tmp.width, tmp.height), 0, 0, true);
    RenderTexture.active = null;
    newTexture.Apply();
    tmp.Release();

    return Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), new Vector2(0.5f, 0.5f));
  }
}
