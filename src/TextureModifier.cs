/*
 * Makes a texture circular in place by lowering alpha outside a centred circle, writing back with
 * SetPixels and leaving Apply to the caller.
 */
using UnityEngine;
public class TextureModifier{
	public static void MakeCircular(Texture2D tex,bool smooth){
		Vector2 c = new Vector2(tex.width/2f,tex.height/2f);
		// Example: for 64×64, c = (32,32) and radius = 31; with smooth, a pixel centre 31.5 from c
		// gets alpha 0.5.
		float radius = Mathf.Min(c.x, c.y) -1;
		Color[] pix = tex.GetPixels();
		for(int x=0;x<tex.width;x++){
			for(int y=0;y<tex.height;y++){
				Vector2 dist = new Vector2(x+0.5f,y+0.5f)-c;
				float dif = dist.magnitude - radius;
				if(dif>0){
					float val = 0;
					if(smooth){
						val = 1-dif;
					}
					Color col = pix[y*tex.width+x];
					col.a = val;
					pix[y*tex.width+x] = col;
				}
			}
		}
        
        
		tex.SetPixels(pix);
	}
}
