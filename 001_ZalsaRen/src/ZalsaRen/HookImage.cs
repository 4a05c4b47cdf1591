/*
 * Copies the pixels of top-down 24- or 32-bit GDI+ bitmaps into managed byte arrays and, when
 * erasing, writes them back. HookImage.Setup records a bitmap's format, stride, first-scan-line
 * pointer and a pixel copy, and sizes an int buffer to the same byte count. The two static
 * EraseRect overloads zero pixels, one inside a rectangle and one wherever a mask bitmap is
 * non-black, and each copies the whole buffer back in a single call. RawBitmap holds one such copy
 * for the mask overload. Every entry point rejects other pixel sizes and bottom-up strides with
 * ArgumentException.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ZalsaRen {
	class HookImage
	{
		public PixelFormat pixelFormat;
		public int         pixelSize;
		public byte[]      pixels;
		public int         stride;
		public Rectangle   rect;
		public uint[]      _colors = new uint[6];
		
		public int[]       vram_buffer;
		public int         vram_stride;
        public IntPtr      scan0;
		
		/// <summary>
		/// pixelSize is bytes per pixel: 24-bit formats give 24/8 = 3 and 32-bit formats give 4;
		/// any other size throws before the bitmap is locked.
		/// </summary>
		public void Setup(Bitmap img) {
	        this.pixelFormat = img.PixelFormat;
	        this.pixelSize = Image.GetPixelFormatSize(pixelFormat) / 8;
	        if (this.pixelSize < 3 || 4 < this.pixelSize) {
	            throw new ArgumentException("1ピクセルあたり24または32ビットの形式のイメージのみ有効です。", "img");
	        }
	        this.rect = new Rectangle(0, 0, img.Width, img.Height);
	        BitmapData bmpData = img.LockBits(this.rect, ImageLockMode.ReadWrite, pixelFormat);
	        // A negative stride means bottom-up rows; the lock is released before throwing, so the
	        // bitmap stays usable.
	        if (bmpData.Stride < 0) {
	            img.UnlockBits(bmpData);
	            throw new ArgumentException("ボトムアップ形式のイメージには対応していません。", "img");
	        }
	        this.stride = bmpData.Stride;
	        this.scan0 = bmpData.Scan0;
	        IntPtr ptr = bmpData.Scan0;
	        // The copy includes row padding, Stride*Height bytes, and pixel (x,y) starts at
	        // y*stride + x*pixelSize.
	        this.pixels = new byte[bmpData.Stride * img.Height];
	        System.Runtime.InteropServices.Marshal.Copy(ptr, pixels, 0, pixels.Length);
	        
	        // One int covers 4 bytes: a 320-byte stride gives a vram_stride of 80 and 80*Height
	        // ints. GDI+ strides are multiples of 4, so the division is exact.
	        this.vram_buffer = new int[bmpData.Stride * img.Height / 4];
	        this.vram_stride = bmpData.Stride / 4;
	        
	        img.UnlockBits(bmpData);
			
		}
		
		/// <summary>
		/// The rectangle must lie inside the bitmap; an index beyond the copied array throws
		/// IndexOutOfRangeException before anything is written back. Example: with a 400-byte
		/// stride and 4-byte pixels, (10,2) starts at 2*400+10*4 = 840.
		/// </summary>
		public static void EraseRect(Bitmap bmp, Rectangle rectangle){
	        PixelFormat pixelFormat = bmp.PixelFormat;
	        int pixelSize = Image.GetPixelFormatSize(pixelFormat) / 8;
	        if (pixelSize < 3 || 4 < pixelSize) {
	            throw new ArgumentException("1ピクセルあたり24または32ビットの形式のイメージのみ有効です。", "img");
	        }
	        BitmapData bmpData = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size),
	                                          ImageLockMode.ReadWrite, pixelFormat);
	        if (bmpData.Stride < 0) {
	            bmp.UnlockBits(bmpData);
	            throw new ArgumentException("ボトムアップ形式のイメージには対応していません。", "img");
	        }
	        int stride = bmpData.Stride;
	        IntPtr scan0 = bmpData.Scan0;
	        byte[] pixels = new byte[bmpData.Stride * bmp.Height];
	        System.Runtime.InteropServices.Marshal.Copy(scan0, pixels, 0, pixels.Length);
	        for(int y = rectangle.Y; y < rectangle.Bottom; ++ y){
	        	for(int x = rectangle.X; x < rectangle.Right; ++ x){
	        		int idx = y * bmpData.Stride + x * pixelSize;
	        		pixels[idx+0] = 0;
	        		pixels[idx+1] = 0;
	        		pixels[idx+2] = 0;
	        		// With 4-byte pixels the fourth byte is zeroed as well, so every byte of an
	        		// erased pixel is 0.
	        		if (pixelSize == 4) pixels[idx+3] = 0;
	        	}
	        }
	        
	        System.Runtime.InteropServices.Marshal.Copy(pixels, 0, scan0, pixels.Length);
	        bmp.UnlockBits(bmpData);
		}

		/// <summary>
		/// Zeroes each pixel of bmp at point + (x,y) for which pixel (x,y) of area_bmp has any
		/// non-zero byte, so fully zero mask pixels leave the target untouched. Both bitmaps must
		/// pass the format checks, and the masked area must fit inside bmp.
		/// </summary>
		public static void EraseRect(Bitmap bmp, Point point, Bitmap area_bmp){
			RawBitmap dst = new RawBitmap();
			RawBitmap area = new RawBitmap();
			dst.Import(bmp);
			area.Import(area_bmp);
			
	        for(int y = 0; y < area_bmp.Height; ++ y){
	        	for(int x = 0; x < area_bmp.Width; ++ x){
	        		int idx = y * area.bmpData.Stride + x * area.pixelSize;
	        		if( area.pixels[idx+0] == 0
		        		&& area.pixels[idx+1] == 0
	        			&& area.pixels[idx+2] == 0
	        			&& (area.pixelSize < 4 || area.pixels[idx+3] == 0) )
	        		{
	        			continue;
	        		}
	        		int dst_idx =  (point.Y + y) * dst.bmpData.Stride + (point.X + x) * dst.pixelSize;
	        		dst.pixels[dst_idx+0] = 0;
	        		dst.pixels[dst_idx+1] = 0;
	        		dst.pixels[dst_idx+2] = 0;
	        		if (dst.pixelSize == 4) dst.pixels[dst_idx+3] = 0;
	        	}
	        }
	        
	        // dst.Import already unlocked bmp, so it is locked again write-only to copy the
	        // modified buffer back.
	        BitmapData dstData = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size),
	                                          ImageLockMode.WriteOnly, bmp.PixelFormat);
	        System.Runtime.InteropServices.Marshal.Copy(dst.pixels, 0, dstData.Scan0, dst.pixels.Length);
	        bmp.UnlockBits(dstData);
		}

	}
	
	class RawBitmap {
		public byte[] pixels;
		public Bitmap bitmap;
		public BitmapData bmpData;
		public int pixelSize;
		
		/// <summary>
		/// Copies the whole bitmap into pixels and then unlocks; bmpData is kept after the unlock
		/// so that its Stride can still be read when indexing pixels.
		/// </summary>
		public void Import(Bitmap bmp){
	        PixelFormat pixelFormat = bmp.PixelFormat;
	        pixelSize = Image.GetPixelFormatSize(pixelFormat) / 8;
	        if (pixelSize < 3 || 4 < pixelSize) {
	            throw new ArgumentException("1ピクセルあたり24または32ビットの形式のイメージのみ有効です。", "img");
	        }
	        bmpData = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size),
	                                          ImageLockMode.ReadWrite, pixelFormat);
	        if (bmpData.Stride < 0) {
	            bmp.UnlockBits(bmpData);
	            throw new ArgumentException("ボトムアップ形式のイメージには対応していません。", "img");
	        }
	        this.bitmap = bmp;
	        pixels = new byte[bmpData.Stride * bmp.Height];
	        System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, pixels, 0, pixels.Length);
	        
	        bmp.UnlockBits(bmpData);
		}
	}
}
