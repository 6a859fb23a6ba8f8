/*
 * Builds one image for a symbol from up to eight parts: a main bar, a top part, full-height left
 * and right parts, and four corner parts. Each part path is rewritten by FixAlveniaUrl, fetched as
 * PNG bytes through GetSymbolPNG and decoded, and an empty path simply means no part. GetPng
 * scales each part to fit a 250-pixel-high canvas with five columns from left to right. These are
 * the left corners (top over bottom), the full left part, the centre (top part over main bar), the
 * full right part and the right corners. A missing main bar gives null.
 */
using System;
using System.Drawing;
using System.IO;
using clbridgelinkerLib;
using SymbolFinder.Taltenia;
using System.Text;

namespace SymbolFinder
{
	internal static class SymbolCompositor
	{
		public static Image GetPng(symbol symbolData, IBridgeLinker bridgeLinker)
		{
			if (symbolData == null)
			{
				throw new ArgumentNullException("symbolData");
			}

			if (bridgeLinker == null)
			{
				throw new ArgumentNullException("bridgeLinker");
			}

			Image barImage, topImage, leftImage, rightImage, topLeftImage, topRightImage, bottomLeftImage, bottomRightImage;
			try
			{
				// All parts are fetched with the same maximum width and height arguments before
				// any sizing, and any failure is wrapped in one exception.
				barImage = GetImageFromLinker(symbolData.main, 65535, 250, bridgeLinker);
				topImage = GetImageFromLinker(symbolData.top, 65535, 250, bridgeLinker);
				leftImage = GetImageFromLinker(symbolData.fullleft, 65535, 250, bridgeLinker);
				rightImage = GetImageFromLinker(symbolData.fullright, 65535, 250, bridgeLinker);
				topLeftImage = GetImageFromLinker(symbolData.topleft, 65535, 250, bridgeLinker);
				topRightImage = GetImageFromLinker(symbolData.topright, 65535, 250, bridgeLinker);
				bottomLeftImage = GetImageFromLinker(symbolData.bottomleft, 65535, 250, bridgeLinker);
				bottomRightImage = GetImageFromLinker(symbolData.bottomright, 65535, 250, bridgeLinker);
			}
			catch (Exception e)
			{
				throw new ApplicationException("GetImageFromLinker failed.", e);
			}

			// Without a main bar there is no image, even when other parts were loaded.
			if (barImage == null)
			{
				return null;
			}

            Size barSize, topSize;
            // Without a top part the bar fills the full 250 height. With one, the bar is scaled to
            // 200 and the top to 50. For example, a 100x400 bar becomes 50x200, and an 80x40 top
            // becomes 100x50.
            if (topImage == null)
            {
                barSize = new Size((int)(barImage.Width * (250f / barImage.Height)), 250);
                topSize = new Size(0, 0);
            }
            else
            {
                float barScale = 200f / barImage.Height;
                barSize = new Size((int)(barImage.Width * barScale), (int)(barImage.Height * barScale));
                float topScale = 50f / topImage.Height;
                topSize = new Size((int)(topImage.Width * topScale), (int)(topImage.Height * topScale));
            }

			// The centre column is as wide as the wider of bar and top, which gives 100 in the
			// example above.
			Size partSize = new Size(Math.Max(barSize.Width, topSize.Width), 250);

			Size fullLeftSize = Size.Empty;
			if (leftImage != null)
			{
				// Full side parts fill the 250 height and keep their aspect ratio. The int casts
				// truncate fractional pixels.
				float scale = 250f / leftImage.Height;
				fullLeftSize = new Size((int)(leftImage.Width * scale), (int)(leftImage.Height * scale));
			}

			Size fullRightSize = Size.Empty;
			if (rightImage != null)
			{
				float scale = 250f / rightImage.Height;
				fullRightSize = new Size((int)(rightImage.Width * scale), (int)(rightImage.Height * scale));
			}

			Size topLeftSize = Size.Empty;
			if (topLeftImage != null)
			{
				// Corner parts are scaled to 125, half the height, so that a top and a bottom
				// corner stack in one column.
				float scale = 125f / topLeftImage.Height;
				topLeftSize = new Size((int)(topLeftImage.Width * scale), (int)(topLeftImage.Height * scale));
			}

			Size bottomLeftSize = Size.Empty;
			if (bottomLeftImage != null)
			{
				float scale = 125f / bottomLeftImage.Height;
				bottomLeftSize = new Size((int)(bottomLeftImage.Width * scale), (int)(bottomLeftImage.Height * scale));
			}

			// The column takes the wider corner and is zero wide when both corners are absent,
			// since Size.Empty has width 0.
			Size leftPartSize = new Size(Math.Max(topLeftSize.Width, bottomLeftSize.Width), 250);

			Size topRightSize = Size.Empty;
			if (topRightImage != null)
			{
				float scale = 125f / topRightImage.Height;
				topRightSize = new Size((int)(topRightImage.Width * scale), (int)(topRightImage.Height * scale));
			}

			Size bottomRightSize = Size.Empty;
			if (bottomRightImage != null)
			{
				float scale = 125f / bottomRightImage.Height;
				bottomRightSize = new Size((int)(bottomRightImage.Width * scale), (int)(bottomRightImage.Height * scale));
			}

			Size rightPartSize = new Size(Math.Max(topRightSize.Width, bottomRightSize.Width), 250);

			// The canvas width is the sum of the five column widths. In the example with only bar
			// and top, that gives 0+0+100+0+0 = 100.
			Image mergedImage = new Bitmap(leftPartSize.Width + fullLeftSize.Width + partSize.Width + fullRightSize.Width + rightPartSize.Width, partSize.Height);
			using (Graphics g = Graphics.FromImage(mergedImage))
			{
                // The bar is centred horizontally in the centre column and sits below the top
                // area, whose height is 0 with no top part. For the 50-wide bar in a 100-wide
                // column, the offset is 25.
                g.DrawImage(barImage, leftPartSize.Width + fullLeftSize.Width + (partSize.Width - barSize.Width) / 2, topSize.Height, barSize.Width, barSize.Height);

                if (topImage != null)
                {
                    g.DrawImage(topImage, leftPartSize.Width + fullLeftSize.Width + (partSize.Width - topSize.Width) / 2, 0, topSize.Width, topSize.Height);
                    topImage.Dispose();
                    topImage = null;
                }

				if (leftImage != null)
				{
					g.DrawImage(leftImage, leftPartSize.Width, 0, fullLeftSize.Width, fullLeftSize.Height);
					leftImage.Dispose();
					leftImage = null;
				}

				if (rightImage != null)
				{
					g.DrawImage(rightImage, leftPartSize.Width + fullLeftSize.Width + partSize.Width, 0, fullRightSize.Width, fullRightSize.Height);
					rightImage.Dispose();
					rightImage = null;
				}

				if (topLeftImage != null)
				{
					// Left corners are right-aligned against the full-left column.
					g.DrawImage(topLeftImage, leftPartSize.Width - topLeftSize.Width, 0, topLeftSize.Width, topLeftSize.Height);
					topLeftImage.Dispose();
					topLeftImage = null;
				}

				if (bottomLeftImage != null)
				{
					// Bottom corners start at y=125, directly under the top corners.
					g.DrawImage(bottomLeftImage, leftPartSize.Width - bottomLeftSize.Width, 125, bottomLeftSize.Width, bottomLeftSize.Height);
					bottomLeftImage.Dispose();
					bottomLeftImage = null;
				}

				if (topRightImage != null)
				{
					// Right corners are left-aligned at the start of the right-hand column.
					g.DrawImage(topRightImage, leftPartSize.Width + fullLeftSize.Width + partSize.Width + fullRightSize.Width, 0, topRightSize.Width, topRightSize.Height);
					topRightImage.Dispose();
					topRightImage = null;
				}

				if (bottomRightImage != null)
				{
					g.DrawImage(bottomRightImage, leftPartSize.Width + fullLeftSize.Width + partSize.Width + fullRightSize.Width, 125, bottomRightSize.Width, bottomRightSize.Height);
					bottomRightImage.Dispose();
					bottomRightImage = null;
				}
			}

			return mergedImage;
		}

		private static Image GetImageFromLinker(string symbolPath, uint maxWidth, uint maxHeight, IBridgeLinker bridgeLinker)
		{
			// it is valid for some parts of the symbol to not exist
			// in that case we just dont place that part in the image
			if (string.IsNullOrEmpty(symbolPath))
			{
				return null;
			}
			Array bytes;
			uint widthResult;
			uint heightResult;
			uint alveniaResult;

			string fixedSymbolPath = FixAlveniaUrl(symbolPath);

			try
			{
				// Only the byte array is used. The width, height and result outputs are not read.
				bridgeLinker.GetSymbolPNG(fixedSymbolPath, maxWidth, maxHeight, out widthResult, out heightResult, out alveniaResult, out bytes);
			}
			catch (Exception e)
			{
				throw new SystemException("Failed to get PNG.", e);
			}

			MemoryStream ms = null;
			Image image = null;
			try
			{
				// The stream is not disposed here, because an Image created by FromStream needs
				// its stream to stay open while the image is in use.
				ms = new MemoryStream((byte[])bytes, false);
				image = Image.FromStream(ms);
			}
			catch (Exception e)
			{
				throw new SystemException("Failed to convert data to Image.", e);
			}

			return image;
		}
	    /// <summary>
	    /// Paths beginning with graphics\ or qualifiers\ get a "$(WidRes)\" prefix. Every
	    /// "\graphics\" or "\qualifiers\" in a $(WidRes) path then gains a "_co" suffix. For
	    /// example, graphics\a.png becomes $(WidRes)\graphics\a.png and then
	    /// $(WidRes)\graphics_co\a.png.
	    /// </summary>
	    private static string FixAlveniaUrl(string path)
	    {
	        if (path == null)
	        {
	            throw new NullReferenceException("path");
	        }

			StringBuilder sb = new StringBuilder(path);
			if (sb.ToString().StartsWith(@"graphics\") || sb.ToString().StartsWith(@"qualifiers\"))
			{
				sb.Insert(0, @"$(WidRes)\");
			}

			if (sb.ToString().StartsWith(@"$(WidRes)"))
			{
				sb.Replace(@"\graphics\", @"\graphics_co\");
				sb.Replace(@"\qualifiers\", @"\qualifiers_co\");
			}

			return sb.ToString();
			
	    }

    }
}
