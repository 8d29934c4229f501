/*
 * Converts DevExpress SvgImage objects to and from byte arrays through a MemoryStream, looks up
 * built-in SVG images in the DevExpress image cache, and picks black or white to contrast with a
 * color.
 */
using DevExpress.Images;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Framework.Functions
{
    public static class ImageFunctions
    {
        public static byte[] SVGImageToByteArray(SvgImage image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream);
                return stream.ToArray();
            }
        }
        public static SvgImage? SVGByteArrayToImage(byte[]? bytesArr)
        {
            if (bytesArr == null)
                return null;
            using (var stream = new MemoryStream(bytesArr))
            {
                return SvgImage.FromStream(stream);
            }
        }
        public static SvgImage? GetDevExpressSVGImage(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            // Keys are lowercased and spaces become %20 before lookup, so "Add Item" and
            // "add%20item" hit the same entry.
            url = url.ToLower().Replace(" ", "%20");
            return ImageResourceCache.Default.GetSvgImage(url);
        }

        public static SvgImage? GetDevExpressSVGImageById(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            id = id.ToLower().Replace(" ", "%20");
            return ImageResourceCache.Default.GetSvgImageById(id);
        }
        public static Color ContrastColor(Color color)
        {
            // Weighted luminance in 0-1. Above 0.5 gives black, otherwise white; for example,
            // yellow (255,255,0) scores 0.886, so black.
            var gray = (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255;
            var tone = gray > 0.5 ? 0 : 255;
            return Color.FromArgb(tone, tone, tone);
        }
    }
}
