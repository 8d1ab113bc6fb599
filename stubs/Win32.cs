// Stand-in for the part of user32/gdi32 that FormMain.SetBitmap calls to push a frame to its
// layered window. Those calls do not exist under Mono. Here a device context is a handle that
// remembers the bitmap selected into it, and UpdateLayeredWindow shows that bitmap as the
// window's background at the given place and size, with SourceConstantAlpha as its opacity.
// Under Mono, Bitmap.GetHbitmap hands out a GDI+ image: DeleteObject frees it.
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace or
{
	public class Win32
	{
		public const byte AC_SRC_OVER = 0x00;
		public const byte AC_SRC_ALPHA = 0x01;
		public const int ULW_ALPHA = 0x00000002;

		public struct Size
		{
			public int cx;
			public int cy;

			public Size(int x,int y)
			{
				cx = x;
				cy = y;
			}
		}

		public struct Point
		{
			public int x;
			public int y;

			public Point(int _x,int _y)
			{
				x = _x;
				y = _y;
			}
		}

		public struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		[DllImport("gdiplus.dll")]
		static extern int GdipDisposeImage(IntPtr image);

		// Device context handle -> the object selected into it.
		private static Hashtable dcs = new Hashtable();
		private static int lastDc = 0;

		public static IntPtr GetDC(IntPtr hWnd)
		{
			return CreateCompatibleDC(IntPtr.Zero);
		}

		public static int ReleaseDC(IntPtr hWnd,IntPtr hDC)
		{
			return DeleteDC(hDC) ? 1 : 0;
		}

		public static IntPtr CreateCompatibleDC(IntPtr hDC)
		{
			IntPtr dc = new IntPtr(++lastDc);
			dcs[dc] = IntPtr.Zero;
			return dc;
		}

		public static bool DeleteDC(IntPtr hdc)
		{
			bool known = dcs.ContainsKey(hdc);
			dcs.Remove(hdc);
			return known;
		}

		public static IntPtr SelectObject(IntPtr hDC,IntPtr hObject)
		{
			IntPtr old = (IntPtr)dcs[hDC];
			dcs[hDC] = hObject;
			return old;
		}

		public static bool DeleteObject(IntPtr hObject)
		{
			return GdipDisposeImage(hObject) == 0;
		}

		public static bool UpdateLayeredWindow(IntPtr hwnd,IntPtr hdcDst,ref Point pptDst,ref Size psize,IntPtr hdcSrc,ref Point pprSrc,int crKey,ref BLENDFUNCTION pblend,int dwFlags)
		{
			Form form = Control.FromHandle(hwnd) as Form;

			if(form == null || !dcs.ContainsKey(hdcSrc) || (IntPtr)dcs[hdcSrc] == IntPtr.Zero)
				return false;

			Image old = form.BackgroundImage;
			form.BackgroundImage = Image.FromHbitmap((IntPtr)dcs[hdcSrc]);

			if(old != null)
				old.Dispose();

			form.Bounds = new Rectangle(pptDst.x,pptDst.y,psize.cx,psize.cy);

			double opacity = pblend.SourceConstantAlpha / 255.0;

			if(form.Opacity != opacity)
				form.Opacity = opacity;

			return true;
		}
	}
}
