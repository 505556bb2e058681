/*
 * Draws a bitmap into a new one of the requested size with bicubic interpolation, optionally
 * keeping its aspect ratio.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObleTia.TradeStudio.Tools.Utility
{
	public class BitmapConverter
	{
		public static Bitmap Resize(Bitmap bitmap, int width, int height, bool keepAspect)
		{
			if(keepAspect)
			{
				// The smaller ratio fits both sides in the box: 400x200 into 100x100 gives 0.25,
				// so 100x50.
				double scale = Math.Min((double)width/bitmap.Width, (double)height/bitmap.Height);
				width = (int)(bitmap.Width*scale);
				height = (int)(bitmap.Height*scale);
			}
			Bitmap result = new Bitmap(width, height);
			using(Graphics g = Graphics.FromImage(result))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(bitmap, 0, 0, width, height);
			}
			return result;
		}
	}
}
