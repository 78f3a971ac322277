using System;
using System.Drawing;

namespace Torrimex.Navsuite.PPI
{
    /// <summary>
    /// The radar picture (plan position indicator) a chart lays under its layers: a square image,
    /// centred in the view. No radar is connected to this module, so the picture holds no echoes.
    /// </summary>
    public class RadarPicture : IDisposable
    {
        private Size _Size = new Size(1, 1);

        /// <summary>
        /// Sizes the picture to the view; resolution is in pixels per metre.
        /// </summary>
        public void SetSize(Size size, double resolution)
        {
            _Size = size;
        }

        /// <summary>
        /// A new image of the view's size with the picture drawn in, each time it is read.
        /// </summary>
        public Image Snapshot
        {
            get { return new Bitmap(Math.Max(1, _Size.Width), Math.Max(1, _Size.Height)); }
        }

        /// <summary>
        /// The side of the square radar image: the smaller side of the view.
        /// </summary>
        public int ImageSize
        {
            get { return Math.Min(_Size.Width, _Size.Height); }
        }

        /// <summary>
        /// The top left corner of the radar image in the view.
        /// </summary>
        public Point TopLeft
        {
            get { return new Point((_Size.Width - ImageSize) / 2, (_Size.Height - ImageSize) / 2); }
        }

        /// <summary>
        /// The radius of the scan-converted circle, inscribed in the radar image.
        /// </summary>
        public int ScanConvertRadius
        {
            get { return ImageSize / 2; }
        }

        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Disposed = true;
        }
    }
}
