/*
 * Cuts an image to a mask's shape: the result has the mask's size, takes its colour from main
 * placed at main_pos, its alpha from mask alpha times main alpha, and is clear wherever main does
 * not cover. Both textures must be readable for GetPixels.
 */
using UnityEngine;

public class Texture2DAlphaMask
{
	public static Texture2D Blend ( Texture2D main , Texture2D mask, Vector2 main_pos)
	{
		Texture2D image = new Texture2D (mask.width, mask.height, TextureFormat.RGBA32, false);

		Color[] pixels1 = main.GetPixels ();		// アルファ部分になるイメージ
		Color[] pixels2 = mask.GetPixels ();		// マスクになるイメージ
		image.SetPixels (pixels2);
		Color[] next_pixels = image.GetPixels ();

		int textu_width = main.width;
		int textu_height = main.height;
		int width =	mask.width;
		int height= mask.height;

		int mPosX = (int)(main_pos.x);
		int mPosY = (int)(main_pos.y);

		for (int y = 0; y < height; y++) {

			for (int x = 0; x < width; x++) {

				// 合成する位置計算
				int calc_x = x + width * y;

				//mask位置計算
				int calc_tex_y = textu_height - (height - y) - mPosY;
				// Rows count from the bottom, so with mPosY 0 the top rows line up: a 50-high mask
				// over a 100-high main reads main row 50 for its row 0 and row 99 for its row 49;
				// x is shifted by mPosX.
				int calc_tex_x = x - mPosX;

				// マスク範囲内であれば透明度を保持
				if(calc_tex_y >= 0 && calc_tex_y < textu_height && calc_tex_x >= 0 && calc_tex_x < textu_width) {

					//テクスチャ計算
					int calc_tex = calc_tex_x + calc_tex_y * textu_width;

					next_pixels[calc_x].r = pixels1[calc_tex].r ;
					next_pixels[calc_x].g = pixels1[calc_tex].g ;
					next_pixels[calc_x].b = pixels1[calc_tex].b ;
					next_pixels[calc_x].a = pixels2[calc_x].a * pixels1[calc_tex].a ;

				} else {
					// マスク範囲外であれば透明に
					next_pixels[calc_x] = Color.clear ;
				}
			}
		}

		image.SetPixels (next_pixels) ;					// 合成した色をセット
		image.Apply ();									// 更新

		return image;
	}
}
