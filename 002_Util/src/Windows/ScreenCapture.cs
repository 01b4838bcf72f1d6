using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace Util.Windows
{
	/// <summary>
	/// 屏幕截圖,取像素顏色
	/// </summary>
	public sealed class ScreenCapture
	{
		/// <summary>
		/// 建構方法
		/// </summary>
		public ScreenCapture()
		{
		}
		/// <summary>
		/// 截取屏幕指定尺寸图像,保存在mScreenImage中
		/// </summary>
		/// <param name="g"></param>
		/// <param name="Width"></param>
		/// <param name="Height"></param>
		public void SaveScreen(System.Drawing.Graphics g,int Width,int Height) 
		{
			// The source handle must be released before g is used again; this method also disposes
			// g, so the caller must not use that Graphics afterwards.
			IntPtr iSrc = g.GetHdc();
			// This replaces any earlier capture without disposing it, and Width and Height must be
			// positive.
			mScreenImage = new Bitmap(Width,Height,System.Drawing.Imaging.PixelFormat.Format64bppArgb);
			System.Drawing.Graphics gImg = System.Drawing.Graphics.FromImage(mScreenImage);
			IntPtr iDesk = gImg.GetHdc();
			// Copies from (0,0) of the source, so the image holds only the top-left Width by
			// Height area.
			BitBlt(iDesk,0,0,Width,Height,iSrc,0,0,SRCCOPY);
			// Handles are released in reverse order of acquisition, the image first and then the
			// source.
			gImg.ReleaseHdc(iDesk);
			gImg.Dispose();
			g.ReleaseHdc(iSrc);
			g.Dispose();
		}
		/// <summary>
		/// 获取屏幕指定点的颜色
		/// </summary>
		/// <param name="mousePointX"></param>
		/// <param name="mousePointY"></param>
		/// <returns></returns>
		public Color GetPixel(int mousePointX,int mousePointY)
		{
			// Throws if SaveScreen has never been called, or if the point lies outside 0..Width-1
			// and 0..Height-1.
			return mScreenImage.GetPixel(mousePointX, mousePointY);
		}
		/// <summary>
		/// 获取屏幕指定点的颜色
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Color GetPixel(Point point)
		{
			return mScreenImage.GetPixel(point.X, point.Y);
		}
		//GDI
		/// <summary>
		/// BitBlt
		/// </summary>
		/// <param name="hDC"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="nWidth"></param>
		/// <param name="nHeight"></param>
		/// <param name="hSrcDC"></param>
		/// <param name="xSrc"></param>
		/// <param name="ySrc"></param>
		/// <param name="dwRop"></param>
		/// <returns></returns>
		[DllImport("gdi32.dll",CharSet=CharSet.Auto,ExactSpelling=true)]
		public static extern bool BitBlt(IntPtr hDC,int x,int y,int nWidth,int nHeight,IntPtr hSrcDC,
			int xSrc,int ySrc,int dwRop);
		/// <summary>
		/// 直接複製源矩形
		/// </summary>
		private const int SRCCOPY = 0x00CC0020;
		/// <summary>
		/// 保存屏幕图像的Bitmap对象
		/// </summary>
		private Bitmap mScreenImage = null;
	}
}
