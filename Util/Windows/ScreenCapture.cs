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
		/// <param name="view"></param>
		/// <param name="Width"></param>
		/// <param name="Height"></param>
		public void SaveScreen(Control view,int Width,int Height) 
		{
			// gdi32's BitBlt from the hdc of the control's Graphics is not on this platform: the
			// control draws itself into the image, which holds its top-left Width by Height area.
			// This replaces any earlier capture without disposing it, and Width and Height must be
			// positive.
			mScreenImage = new Bitmap(Width,Height);
			view.DrawToBitmap(mScreenImage, new Rectangle(0, 0, Width, Height));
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
		/// <summary>
		/// 保存屏幕图像的Bitmap对象
		/// </summary>
		private Bitmap mScreenImage = null;
	}
}
