using System.Drawing;
using System.Drawing.Imaging;

namespace flowvis
{
	/// <summary>
	/// Recolours a bitmap in place through its locked 32-bit ARGB pixels.
	/// </summary>
	public unsafe class UnsafeBitmap
	{
		private Bitmap bitmap;

		public UnsafeBitmap(Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}

		public Bitmap Bitmap
		{
			get
			{
				return bitmap;
			}
		}

		/// <summary>
		/// Every pixel gets col.
		/// </summary>
		public void changeColorCompleteUnsafeFaster(Color col)
		{
			changeColor(col, true);
		}

		/// <summary>
		/// Every pixel of the glyph (alpha above 0) gets col; its own alpha, weighted by col's alpha,
		/// keeps the shape. Transparent pixels stay transparent.
		/// </summary>
		public void changeColorUnsafeFaster(Color col)
		{
			changeColor(col, false);
		}

		private void changeColor(Color col, bool complete)
		{
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData bd = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			uint argb = (uint)col.ToArgb();
			uint rgb = argb & 0x00FFFFFF;
			for (int y = 0; y < bd.Height; y++)
			{
				uint* row = (uint*)((byte*)bd.Scan0 + y * bd.Stride);
				for (int x = 0; x < bd.Width; x++)
				{
					if (complete)
						row[x] = argb;
					else
					{
						uint a = row[x] >> 24;
						if (a != 0)
							row[x] = ((a * col.A / 255) << 24) | rgb;
					}
				}
			}
			bitmap.UnlockBits(bd);
		}
	}
}
