/*
 * Binds the native FastDrawHelper drawing library and lets it load images through GDI+.
 * SetupImageLoader registers ImageLoaderProc as a callback and then calls Setup with the
 * application path. When the callback is invoked, it decodes the file, converts it to 32-bit ARGB
 * and hands the locked pixel rows to ImageAlloc. It then returns that handle together with the
 * width, height and stride in pixels. The other imports are drawing and setting calls made by this
 * class's callers.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

class MUST_FAST2
{
    /// <summary>
    /// Width, height and stride in pixels come back through the ref parameters, and the return
    /// value is the handle from ImageAlloc.
    /// </summary>
    private delegate IntPtr ImageLoaderCallback([MarshalAs(UnmanagedType.LPWStr)] string path, ref int width, ref int height, ref int stride_pix);

    /// <summary>
    /// Keeps the delegate reachable for the life of the process, because the native side holds only
    /// a function pointer and the garbage collector would otherwise be free to collect the
    /// delegate.
    /// </summary>
    private static ImageLoaderCallback ImageLoaderCallbackImpl;

    [DllImport("FastDrawHelper.dll")]
    private static extern void SetImageLoader(ImageLoaderCallback func);
    [DllImport("FastDrawHelper.dll", CharSet = CharSet.Unicode)]
    private static extern void Setup([MarshalAs(UnmanagedType.LPWStr)] string app_path);
    [DllImport("FastDrawHelper.dll")]
    private static extern IntPtr ImageAlloc(IntPtr image, int height, int buffer_stride);
    [DllImport("FastDrawHelper.dll")]
    public static extern void ClearRect(IntPtr vram, int stride_pix, int top, int left, int width, int height);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SaveStore(byte[] frameData, int avg_mode);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetNarrow(int ch, int left, int width);
    [DllImport("FastDrawHelper.dll")]
    public static extern void DrawScope2D(IntPtr vram, int ch, int top, int left, int wf_len);
    [DllImport("FastDrawHelper.dll")]
    public static extern void DrawScope2D_SPE(IntPtr vram, int ch, int top, int left, int wf_len);
    [DllImport("FastDrawHelper.dll")]
    public static extern void DrawScope2D_WF(IntPtr vram, int ch, bool draw, int top, int left, int wf_len);
    [DllImport("FastDrawHelper.dll")]
    public static extern void DrawScope3D(IntPtr vram, int ch, bool draw, int top, int left, int width, int height);
    [DllImport("FastDrawHelper.dll")]
    public static extern void DrawAudioFilter(IntPtr vram, int ch, int top, int left, int expand);
    [DllImport("FastDrawHelper.dll")]
    public static extern void DrawScopeAF_FFT(IntPtr vram, int ch, int top, int left);
    [DllImport("FastDrawHelper.dll")]
    public static extern void DrawScopeAF_OSC(IntPtr vram, int ch, int top, int left);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetColor(int ch, int color, int narrow_color);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetWfSpeed(int ch, int speed);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetWfStepExt(int ext);
    [DllImport("FastDrawHelper.dll")]
    public static extern void Set3DHistorySpeed(int ch, int speed);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetPeak(int ch, int peak_level);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetPeakTable(int peak_level, int rate);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetZoom2D(int ch, bool zoom);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetZoom3D(int ch, bool zoom);
    [DllImport("FastDrawHelper.dll")]
    public static extern void SetHold(int ch, bool hold);
    [DllImport("FastDrawHelper.dll")]
    public static extern byte GetSpan(byte[] frameData, int band);
    [DllImport("FastDrawHelper.dll")]
    public static extern void ClearData();

    //この関数をC#プログラムの起動時に1回だけ呼ぶ必要があります
    public static void SetupImageLoader()
    {
        ImageLoaderCallbackImpl = ImageLoaderProc;
        // Registered before Setup, so the loader is already in place when Setup runs.
        SetImageLoader(ImageLoaderCallbackImpl);
        Setup(VBX.App.Path);
    }

    //単にビットマップをBitmapにして、App::ImageAlloc()を呼ぶだけ
    private static IntPtr ImageLoaderProc([MarshalAs(UnmanagedType.LPWStr)] string path, ref int width, ref int height, ref int stride_pix)
    {
        using (Bitmap bmpOrg = (Bitmap)Image.FromFile(path))
        using (Bitmap bmp = bmpOrg.Clone(new Rectangle(0, 0, bmpOrg.Width, bmpOrg.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
        {
            width = bmp.Width;
            height = bmp.Height;
            var lockData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, bmp.PixelFormat);
            // Scan0 is only valid until UnlockBits, so ImageAlloc has to finish reading the pixels
            // during this call.
            var image = ImageAlloc(lockData.Scan0, bmp.Height, lockData.Stride);
            // Stride in bytes divided by 4 bytes per pixel: a 100-pixel-wide row has stride 400
            // and stride_pix 100.
            stride_pix = lockData.Stride / 4;
            bmp.UnlockBits(lockData);
            // Both bitmaps are disposed when the using blocks end, after this value is handed
            // back.
            return image;
        }
    }
}
