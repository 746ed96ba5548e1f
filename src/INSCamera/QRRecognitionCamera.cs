/*
 * Reads camera settings from a text file, then runs a timer-driven loop that grabs camera frames,
 * finds QR codes in them and reports the result to a callback. QRRecognitionCamera takes a camera
 * object, a PictureBox and a RecognizedDelegate. Start sizes the preview and, when IsWinVer1607 is
 * false, starts a DeviceManager preview; it then starts a 50 ms Windows Forms timer. Each tick
 * gets a frame and tries QrDecoder.DecodeMulti first. If that finds nothing, it uses the
 * preprocessor's region search and decodes each region with ZXing. strContent is shared by
 * DecodeMulti, Decode and the callback, and bRecognized stops further ticks until
 * RestartRecognition clears it.
 */
using QrDecoder;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using INSQRCodeImagePreProcessorNet;
using ZXing;
using ZXing.Common;
using System.Threading;
using INSCamera;
using System.Collections;

namespace INSCamera
{
    /// <summary>
    /// Settings object filled from five integer lines of config.txt, read in this order: camera
    /// index, resolution index, width, height and rotation. The field initializers are replaced in
    /// the constructor before the file is read.
    /// </summary>
    class INSQRConfig
    {
        public int nCamera = 0;
        public int nResolution = 28;
        public int nRotation = 2;
        public int nWidth = 1024;
        public int nHeight = 768;

        /// <summary>
        /// A relative path, so it is resolved against the process's current directory rather than
        /// the executable's folder.
        /// </summary>
        private String pathCameraConfig = "config.txt";

        public INSQRConfig()
        {
            nCamera = 0;
            nResolution = 28;
            nRotation = 0;

            try
            {
                using (StreamReader reader = File.OpenText(pathCameraConfig))
                {
                    String sTemp = "";
                    sTemp = reader.ReadLine();
                    nCamera = Int32.Parse(sTemp);
                    sTemp = reader.ReadLine();
                    nResolution = Int32.Parse(sTemp);
                    sTemp = reader.ReadLine();
                    nWidth = Int32.Parse(sTemp);
                    sTemp = reader.ReadLine();
                    nHeight = Int32.Parse(sTemp);
                    sTemp = reader.ReadLine();
                    nRotation = Int32.Parse(sTemp);

                    reader.Close();
                }
            }
            catch (Exception e)
            {
                // Reached on any exception from opening or parsing the file. This includes a file
                // with fewer than five lines, because ReadLine then returns null and Int32.Parse
                // throws. All five fields are reset here, so values parsed before the failure do
                // not survive; the resolution index falls back to 5, not 28.
                nCamera = 0;
                nResolution = 5;
                nRotation = 0;
                nWidth = 1024;
                nHeight = 768;
            }
        }

    }

    class QRRecognitionCamera
    {
        private const int ROTATION_MODE_DEFAULT = 0;
        private const int ROTATION_MODE_90 = 1;
        private const int ROTATION_MODE_180 = 2;
        private const int ROTATION_MODE_270 = 3;

        /// <summary>
        /// These static frame dimensions size bmpCapture and are passed to DecodeMulti and
        /// CaptureToCvMat. Whatever fills bmpCapture must deliver exactly 640x480 pixels at 3 bytes
        /// each.
        /// </summary>
        public static int nVideoWidth = 640;
        public static int nVideoHeight = 480;
        public static int nVideoChannels = 3;
        /// <summary>
        /// Built from the statics when each instance is created, so changing nVideoWidth or
        /// nVideoHeight afterwards does not resize an existing bitmap.
        /// </summary>
        public Rectangle bmpCaptureRect = new Rectangle(0, 0, nVideoWidth, nVideoHeight);
        public Bitmap bmpCapture = new Bitmap(nVideoWidth, nVideoHeight, PixelFormat.Format24bppRgb);

        /// <summary>
        /// Handshake for the IsWinVer1607 path: the tick handler resets this event, then waits for
        /// it to be Set once bmpCapture holds a new frame.
        /// </summary>
        public ManualResetEvent ImageReady = new ManualResetEvent(false);



        public static int Scale = 1;
        public static String NOTRECOGNIZED = "FAILED";

        /// <summary>
        /// Static fields are initialized in textual order, so Scale (declared above) is already 1
        /// here. These boxes are computed once, and later changes to Scale do not move them.
        /// </summary>
        public static int VIEWFINDER_BOX_X = 10 * Scale;
        public static int VIEWFINDER_BOX_Y = 160 * Scale;
        public static int VIEWFINDER_BOX_W = 780 * Scale;
        public static int VIEWFINDER_BOX_H = 250 * Scale;

        private RecognizedDelegate WhenRecognized;

        // For Camera Device
        public float xRatio = 1.0f;
        /// <summary>
        /// Ratios from the 640x480 frame to the on-screen size, recomputed in ResizeScreen and
        /// passed to DecodeMulti to map detected corners onto the display.
        /// </summary>
        public float yRatio = 1.0f;

        /// <summary>
        /// DecodeMulti fills this list by reference; each inner list is read as four corners at
        /// indices 0 to 3 when the boxes are drawn.
        /// </summary>
        public List<List<Point>> exBoundarySquaresList = new List<List<Point>>();
        public PictureBox screenToBlit;

        private String strContent;
        public DeviceManager manager;
        List<String> listDevice;

        private int nCamera;
        private int nResolution;
        public bool WantImageCapture;
        public int nWidth;
        public int nHeight;
        public bool bFocusing;
        public bool bAutoFocusing;

        private ZXing.BarcodeReader reader;

        // For OpenCV 
        private INSQRCodeImagePreProcessorNet.QRCodeImagePreProcessorNet qrCodeImagePreProcessorNet;
        public String strQrCodeMergedText = "";

        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// While true, the tick handler returns at once. It is set on recognition and by
        /// WaitRecognition, and cleared only by RestartRecognition.
        /// </summary>
        private bool bRecognized;

        private fenmevik.camera mCamera;

        /// <summary>
        /// Used both as the timer period and as the longest wait for a frame on the IsWinVer1607
        /// path, so a slow frame simply skips that tick.
        /// </summary>
        private const int TimerInterval = 50;

        /* for test */
        private int cnt = 0;

        /// <summary>
        /// Counts consecutive ticks without recognition. Every fifth failure advances
        /// nCurrentCameraFocus and applies the next value from nCameraFocuses, wrapping around.
        /// Because the index is incremented before use, the first change applies 350, then 400, 450
        /// and 300.
        /// </summary>
        private int FailedDecodedImageCount = 0;
        private int[] nCameraFocuses = new int[] { 300, 350, 400, 450 };
        private int nCurrentCameraFocus = 0;
        private int nDetectedQrCodeNumber = 0;

        /// <summary>
        /// Only stores settings and builds helpers; no preview runs until Start. The DeviceManager
        /// is created only when IsWinVer1607 is false, so Update_VMR, Repaint and every manager
        /// branch depend on that case.
        /// </summary>
        public QRRecognitionCamera(fenmevik.camera Cam, PictureBox pbForCamera, int nCamera, int nResolution, int nWidthCamera, int nHeightCamera, RecognizedDelegate recognized)
        {
            Debug.WriteLine(string.Format("QR Recognition camera constructor"));
            this.mCamera = Cam;
            this.screenToBlit = pbForCamera;
            this.nCamera = nCamera;
            this.nResolution = nResolution;
            this.nWidth = nWidthCamera;
            this.nHeight = nHeightCamera;
            this.WhenRecognized = recognized;

            if (!mCamera.IsWinVer1607)
            {
                this.manager = new DeviceManager();
                this.listDevice = manager.listDevice; 
            }
            
            this.qrCodeImagePreProcessorNet = new QRCodeImagePreProcessorNet();

            // A single reader is reused for every region. AutoRotate, TryInverted and TryHarder
            // trade speed for more decoding attempts per image.
            reader = new ZXing.BarcodeReader
            {
                AutoRotate = true,
                TryInverted = true, 
                Options = new DecodingOptions
                {
                    TryHarder = true
                }
            };

            // Empty handlers; results are taken from the return value of Decode instead.
            reader.ResultPointFound += point => { };
            reader.ResultFound += result => { };
        }

        /// <summary>
        /// The PictureBox and the preprocessor drawing size change only when the preprocessor
        /// exists, but the ratios are always recomputed. For example, 1024x768 over 640x480 gives
        /// xRatio and yRatio of 1.6.
        /// </summary>
        public void ResizeScreen(int width, int height)
        {
            if (qrCodeImagePreProcessorNet != null)
            {
                nWidth = width;
                nHeight = height;
                screenToBlit.Size = new System.Drawing.Size(nWidth, nHeight);
                screenToBlit.ClientSize = new System.Drawing.Size(nWidth, nHeight);

                qrCodeImagePreProcessorNet.SetImageDrawingSize(nWidth, nHeight);
            }

            xRatio = nWidth / (float)nVideoWidth;
            yRatio = nHeight / (float)nVideoHeight;
        }

        /// <summary>
        /// Returns false when no device is listed or the preview fails to start; otherwise it
        /// starts the polling timer and returns true. On the IsWinVer1607 path only the resize and
        /// the timer happen.
        /// </summary>
        public bool Start()
        {
            Debug.WriteLine(string.Format("QRRecognitionCamera Start()"));

            ResizeScreen(nWidth, nHeight);

            if (!mCamera.IsWinVer1607)
            {
                // The manager exists only when it was created in the constructor, and it must
                // list a device.
                if(manager == null || manager.listDevicesInfo.Count() == 0)
                {
                    return false;
                }
                manager.stopPreview();

                // nCamera and nResolution are positions in the manager's device and resolution
                // lists; ElementAt throws if either is out of range, and nothing here catches it.
                Resolution resolution = manager.listDevicesInfo.ElementAt(nCamera).m_listResolutions.ElementAt(nResolution);

                ResizeScreen(nWidth, nHeight);
                // The video is rendered straight into the PictureBox window handle; a negative
                // return code means the preview failed.
                int iRet = manager.startPreview(this.screenToBlit.Handle, this.screenToBlit.ClientRectangle, nCamera, resolution.m_iWidth, resolution.m_iHeight, resolution.m_pGuidMediaSubType, 2);
                Debug.WriteLine(string.Format("iRet 1 : {0}", iRet));
                if (iRet < 0)
                {
                    Debug.WriteLine(string.Format("QRRecognitionCamera Start() return false"));
                    return false;
                }

                // bFocusing records whether focus control is available, and bAutoFocusing holds
                // the result of setting manual focus to 1000.
                bFocusing = manager.checkFocusEnable();
                bAutoFocusing = manager.setFocusManual(1000);

                Debug.WriteLine(string.Format("bFocusing : {0}", bFocusing));
                Debug.WriteLine(string.Format("mfocuuuus : {0}", manager.getFocusValue()));

                ResizeScreen(nWidth, nHeight);

                mCamera.DrawQrCodeAreasRect();
                manager.UpdateOverlayBitmap();
            }

            // A Windows Forms timer raises Tick on the UI thread, so the whole capture and decode
            // handler runs there and blocks the UI while it works.
            timer = new System.Windows.Forms.Timer();
            timer.Interval = TimerInterval;
            timer.Enabled = true;
            timer.Tick += new EventHandler(Processing_Capture_Snapshot);
            timer.Start();

            return true;
        }

        /// <summary>
        /// On the manager path the timer is stopped only while a preview is running, and the
        /// manager is disposed either way, so Start cannot reuse it afterwards.
        /// </summary>
        public void Stop()
        {
            Debug.WriteLine(string.Format("QRRecognitionScreen Stop()"));

            if (!mCamera.IsWinVer1607)
            {
                if (manager == null)
                {
                    return;
                }

                if (manager.bStartPreview == true)
                {
                    manager.stopPreview();
                    timer.Stop();
                }

                manager.Dispose();
            }
            else
            {
                timer.Stop();
            }

        }

        // Creo que es aquí fundamentalmente donde se acontece el trabajo de reconocimiento...
        private unsafe void Processing_Capture_Snapshot(object sender, EventArgs e)
        {
            // Once a result has been reported, or WaitRecognition was called, ticks do nothing
            // until RestartRecognition.
            if (bRecognized == true)
            {
                return;
            }

            bool bRet = false;
            if (mCamera.IsWinVer1607)
            {
                // Resetting before setting WantImageCapture keeps an earlier signal from
                // satisfying this wait with an old frame. WaitOne returns false after
                // TimerInterval ms, and the tick is then skipped.
                ImageReady.Reset();
                WantImageCapture = true;

                // ImageReady 가 WaitOne 시그널이면 대기하지 않고 리턴
                // ImageReady가 Reset인 상태가 되면, TryDropPreviouseFrame에서 Set 할 때까지 대기
                bRet = ImageReady.WaitOne(TimerInterval, false);

            }
            else
            {
                // The manager copies the current preview frame into the preprocessor's own Mat
                // buffer, which the manager branch below decodes from.
                bRet = manager.CaptureToCvMat(qrCodeImagePreProcessorNet.GetMatPointer());
            }

            if (bRet == true)
            {
                try
                {
                    if (mCamera.IsWinVer1607)
                    {
                        // The overlay is cleared and the QR area rectangles are redrawn on every
                        // processed frame before any new boxes are drawn.
                        mCamera.ResetAlphaBitmap(screenToBlit);
                        mCamera.DrawQrCodeAreasRect();

                        // Locking gives a raw pointer to the 24bpp pixels. 640 x 3 = 1920 bytes is
                        // a multiple of 4, so each row has no padding and the buffer is width x
                        // height x channels bytes. The finally block unlocks it even when decoding
                        // throws.
                        BitmapData bitmapData = 
                            bmpCapture.LockBits(bmpCaptureRect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                        try
                        {

                        // Fills exBoundarySquaresList and strContent by reference and returns
                        // whether it found codes. If it does, the ZXing fallback below is skipped.
                        bool bFound = QrDecoder.QrDecoder.DecodeMulti(false, bitmapData.Scan0.ToPointer(), nVideoWidth, nVideoHeight, nVideoChannels, xRatio, yRatio, ref exBoundarySquaresList, ref strContent);
                        if (bFound == false)
                        {
                            // Fallback: copies the same locked pixels into the preprocessor's Mat
                            // so that FindQRCodesInfo can search them for code regions.
                            bool bResult = qrCodeImagePreProcessorNet.CaptureToCvMat(qrCodeImagePreProcessorNet.GetMatPointer(), bitmapData.Scan0, nVideoWidth, nVideoHeight);
                            if (bResult == true)
                            {
                                int nFoundExtendedQrCode = 0;
                                // On success, mExBoundarySquareList holds the boxes drawn in
                                // yellow and mImageList holds the cropped region images decoded
                                // below.
                                if (qrCodeImagePreProcessorNet.FindQRCodesInfo(3) == true)
                                {
                                    foreach (var item in qrCodeImagePreProcessorNet.mQRCodesInfoNet.mExBoundarySquareList)
                                    {
                                        mCamera.DrawSquareOnAlphaBitmap(item.mLeftTop, 
                                                                        item.mRightTop, 
                                                                        item.mRightBottom, 
                                                                        item.mLeftBottom, 
                                                                        (int)(fenmevik.camera.VIDEO_WIDTH / mCamera.QrBoundaryLineWidthDevide), 
                                                                        Color.Yellow);
                                    }

                                    mCamera.UpdateAlphaBitmap();

                                    // Cleared because Decode appends each decoded text to
                                    // strContent.
                                    strContent = string.Empty;
                                    int nCntOfImages = qrCodeImagePreProcessorNet.mQRCodesInfoNet.mImageList.Count;
                                    nFoundExtendedQrCode = nCntOfImages;
                                    // Three regions are treated as a target of two: the loop stops
                                    // after two decode and success needs exactly two. For example,
                                    // with three images where the first two decode, the counter
                                    // reaches 2 and breaks, and 2 == 2 reports success. If the
                                    // second fails both attempts, nCntOfImages drops to 1 and
                                    // nothing is reported. An empty image list gives 0 == 0 and
                                    // reports success with empty text.
                                    if (nCntOfImages == 3)
                                    {
                                        nCntOfImages = 2;
                                        nFoundExtendedQrCode = 2;
                                    }
                                    int nDecodedImageCount = 0;
                                    foreach (var image in qrCodeImagePreProcessorNet.mQRCodesInfoNet.mImageList)
                                    {
                                        if (Decode(image, new[] { BarcodeFormat.QR_CODE }) == false)
                                        {
                                            Bitmap resizedImage = null; 
                                            // Each failed region gets one more try at twice its
                                            // width and height, scaled with bicubic interpolation
                                            // by ResizeImage.
                                            Size size = new Size(image.Size.Width * 2, image.Size.Height * 2);
                                            resizedImage = ResizeImage(image, size);
                                            if (Decode(resizedImage, new[] { BarcodeFormat.QR_CODE }) == false)
                                            {
                                                nCntOfImages -= 1;
                                                break;
                                            }
                                        }
                                        nDecodedImageCount++;
                                        if (nDecodedImageCount == nCntOfImages)
                                        {
                                            break;
                                        }
                                    }

                                    if (nCntOfImages == nFoundExtendedQrCode)
                                    {
                                        // Pauses the UI thread for 200 ms before reporting; the
                                        // manager branch reports without this pause.
                                        Thread.Sleep(200);
                                        bRecognized = true;
                                        nDetectedQrCodeNumber = qrCodeImagePreProcessorNet.mQRCodesInfoNet.mImageList.Count;
                                        When_Recognized();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A direct DecodeMulti hit resets the failure streak that drives focus
                            // changes.
                            FailedDecodedImageCount = 0;

                            foreach (List<Point> corners in exBoundarySquaresList)
                            {
                                mCamera.DrawSquareOnAlphaBitmap(corners[0], 
                                                                corners[1], 
                                                                corners[2], 
                                                                corners[3], 
                                                                (int)(fenmevik.camera.VIDEO_WIDTH / mCamera.QrBoundaryLineWidthDevide), 
                                                                Color.Yellow);
                            }

                            mCamera.UpdateAlphaBitmap();
                            Thread.Sleep(200);
                            bRecognized = true;
                            nDetectedQrCodeNumber = exBoundarySquaresList.Count;
                            When_Recognized();
                        }

                        // Any tick that processed a frame without recognizing counts as a failure;
                        // ticks with no frame do not count.
                        if (bRecognized == false)
                        {
                            mCamera.UpdateAlphaBitmap();
                            FailedDecodedImageCount++;
                            if (FailedDecodedImageCount % 5 == 0)
                            {
                                /* Change the value of the camera focus */
                                nCurrentCameraFocus++;
                                // On this path focus is changed through the camera object; the
                                // manager branch uses manager.setFocusManual instead.
                                mCamera.SetCameraFocusManual(nCameraFocuses[nCurrentCameraFocus % nCameraFocuses.Length]);
                            }
                        }
                        }
                        finally
                        {
                            bmpCapture.UnlockBits(bitmapData);
                        }
                    }
                    else
                    {
                        // The manager branch mirrors the one above but draws on the manager's
                        // overlay and decodes from the preprocessor's Mat data that CaptureToCvMat
                        // filled.
                        manager.ResetOverlayBitmap(screenToBlit.Handle);

                        mCamera.DrawQrCodeAreasRect();

                        bool bFound = QrDecoder.QrDecoder.DecodeMulti(false, qrCodeImagePreProcessorNet.GetMatImageDataPointer(), nVideoWidth, nVideoHeight, nVideoChannels, xRatio, yRatio, ref exBoundarySquaresList, ref strContent);
                        if (bFound == false)
                        {
                            // No CaptureToCvMat copy is needed here, since the manager already
                            // wrote the frame into the same Mat.
                            if (qrCodeImagePreProcessorNet.FindQRCodesInfo(3) == true)
                            {
                                int nFoundExtendedQrCode = 0;
                                foreach (var item in qrCodeImagePreProcessorNet.mQRCodesInfoNet.mExBoundarySquareList)
                                {
                                    manager.DrawSquare(item.mLeftTop, 
                                                       item.mRightTop, 
                                                       item.mRightBottom, 
                                                       item.mLeftBottom, 
                                                       (int)(fenmevik.camera.VIDEO_WIDTH / mCamera.QrBoundaryLineWidthDevide), 
                                                       Color.Yellow);
                                }

                                manager.UpdateOverlayBitmap();

                                strContent = string.Empty;
                                int nCntOfImages = qrCodeImagePreProcessorNet.mQRCodesInfoNet.mImageList.Count;
                                nFoundExtendedQrCode = nCntOfImages;
                                if (nCntOfImages == 3)
                                {
                                    nCntOfImages = 2;
                                    nFoundExtendedQrCode = 2;
                                }
                                int nDecodedImageCount = 0;
                                foreach (var image in qrCodeImagePreProcessorNet.mQRCodesInfoNet.mImageList)
                                {
                                    if (Decode(image, new[] { BarcodeFormat.QR_CODE }) == false)
                                    {
                                        Bitmap resizedImage = null;
                                        Size size = new Size(image.Size.Width * 2, image.Size.Height * 2);
                                        resizedImage = ResizeImage(image, size);
                                        if (Decode(resizedImage, new[] { BarcodeFormat.QR_CODE }) == false)
                                        {
                                            nCntOfImages -= 1;
                                            break;
                                        }
                                    }
                                    nDecodedImageCount++;
                                    if (nDecodedImageCount == nCntOfImages)
                                    {
                                        break;
                                    }
                                }

                                if (nCntOfImages == nFoundExtendedQrCode)
                                {
                                    bRecognized = true;
                                    nDetectedQrCodeNumber = qrCodeImagePreProcessorNet.mQRCodesInfoNet.mImageList.Count;
                                    When_Recognized();
                                }
                            }
                        }
                        else
                        {
                            FailedDecodedImageCount = 0;

                            foreach (var corners in exBoundarySquaresList)
                            {
                                manager.DrawSquare(corners[0],
                                                   corners[1],
                                                   corners[2],
                                                   corners[3],
                                                   (int)(fenmevik.camera.VIDEO_WIDTH / mCamera.QrBoundaryLineWidthDevide),
                                                   Color.Yellow);
                            }

                            manager.UpdateOverlayBitmap();
                            bRecognized = true;
                            nDetectedQrCodeNumber = exBoundarySquaresList.Count;
                            When_Recognized();
                        }

                        if (bRecognized == false)
                        {
                            manager.UpdateOverlayBitmap();
                            FailedDecodedImageCount++;
                            if (FailedDecodedImageCount % 5 == 0)
                            {
                                /* Change the value of the camera focus */
                                nCurrentCameraFocus++;
                                manager.setFocusManual(nCameraFocuses[nCurrentCameraFocus % nCameraFocuses.Length]);
                            }
                        }
                    }
                }
                catch(Exception ee)
                {
                    // Any exception from drawing or decoding ends this tick quietly. bRecognized
                    // is left unchanged, so the next tick tries again.
                    Debug.WriteLine(string.Format("Exception processing_capture_snapshot"));
                }
            }
        }

        public void Render_ViewFinderBox()
        {
        }

        public void Update_VMR()
        {
            manager.UpdateOverlayBitmap();
        }

        public void Repaint()
        {
            manager.RepaintVideo(screenToBlit.Handle);
        }

        /// <summary>
        /// Passes the number of codes found and the accumulated text to the delegate given to the
        /// constructor.
        /// </summary>
        public void When_Recognized()
        {
            WhenRecognized(nDetectedQrCodeNumber, strContent);
        }

        /// <summary>
        /// Returns a new bitmap in the default pixel format that the caller owns, or null if
        /// allocating or drawing fails.
        /// </summary>
        public static Bitmap ResizeImage(System.Drawing.Bitmap imgToResize, Size size)
        {
            try
            {
                Bitmap b = new System.Drawing.Bitmap(size.Width, size.Height);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((System.Drawing.Image)b))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(imgToResize, 0, 0, size.Width, size.Height);
                }
                return b;
            }
            catch
            {
                Debug.WriteLine(string.Format("resize image excetption"));
                return null;
            }
        }

        /// <summary>
        /// Temporarily narrows the shared reader to the given formats and restores the previous
        /// list before returning, so later calls are not affected. On a hit it appends the result's
        /// string form to strContent and returns true. Exceptions from the reader are swallowed and
        /// count as a miss.
        /// </summary>
        bool Decode(Bitmap image, IList<BarcodeFormat> possibleFormats)
        {
            long start = DateTime.Now.Ticks;
            ZXing.Result[] results = null;
            IList<BarcodeFormat> oldPossibleFormats = reader.Options.PossibleFormats;

            if (possibleFormats != null)
            {
                reader.Options.PossibleFormats = possibleFormats;
            }

            try
            {
                ZXing.Result result = reader.Decode(image);
                if (result != null)
                {
                    results = new[] { result };
                }
            }
            catch (Exception ex)
            {
                string a = ex.ToString() + "\n\n" + ex.StackTrace;
            }

            long ms = (DateTime.Now.Ticks - start) / TimeSpan.TicksPerMillisecond;
            reader.Options.PossibleFormats = oldPossibleFormats;

            if (results == null)
            {
                return false;
            }
            else
            {
                foreach (ZXing.Result result in results)
                {
                    strContent += result;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the same flag as a successful recognition, so the timer keeps ticking but each tick
        /// returns at once.
        /// </summary>
        public void WaitRecognition()
        {
            bRecognized = true;
        }

        /// <summary>
        /// Lets the next timer tick process frames again; strContent is not cleared here.
        /// </summary>
        public void RestartRecognition()
        {
            bRecognized = false;
        }
    }
}
