/*
 * Draws a report cell's images when a page is printed. Images are queued with AddImage and only
 * laid out in Print. Print returns early for cells whose right or bottom edge is negative,
 * rescales to the zoom ratio, lets the base cell print, and then draws every non-null image into
 * the cell rectangle minus its margins. An image is either stretched to that box or kept in
 * proportion: at natural size when it fits, scaled down when it doesn't, and placed by the display
 * format's alignments. Images not in 32-bit ARGB are converted once and stored back, and on a page
 * without color each image is drawn through MakeGrayscale3.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

namespace fenmevik
{
    class report_image_cell : report_cell
    {
        /// <summary>
        /// All images share the same content box in Print and are drawn in list order, so a later
        /// image is painted over an earlier one where they overlap.
        /// </summary>
        public List<report_print_image> listImage = new List<report_print_image>();

        /// <summary>
        /// Only tags the cell as an image cell; geometry, margins and background settings go to the
        /// base constructor unchanged.
        /// </summary>
        public report_image_cell(RectangleF rect, float leftMargin, float topMargin, float rightMargin, float bottomMargin, bool bBkgrdColorMixing, Color BkgrdColor)
            : base(rect, leftMargin, topMargin, rightMargin, bottomMargin, bBkgrdColorMixing, BkgrdColor)
        {
            this.type = report_cell_type.image;
        }

        /// <summary>
        /// Same as the other constructor but also hands xRatio and yRatio to the base constructor.
        /// </summary>
        public report_image_cell(RectangleF rect, float leftMargin, float topMargin, float rightMargin, float bottomMargin, float xRatio, float yRatio, bool bBkgrdColorMixing, Color BkgrdColor)
            : base(rect, leftMargin, topMargin, rightMargin, bottomMargin, xRatio, yRatio, bBkgrdColorMixing, BkgrdColor)
        {
            this.type = report_cell_type.image;
        }

        /// <summary>
        /// Only queues the image with its stretch flag and alignments; nothing is measured or drawn
        /// until Print.
        /// </summary>
        public void AddImage(Image img, bool bStrecth, StringAlignment horizAlignment, StringAlignment vertAlignment)
        {
            listImage.Add(new report_print_image(img, bStrecth, horizAlignment, vertAlignment));
        }

        public override void Print(System.Drawing.Printing.PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
        {
            // cell의 좌표가 음수라면 해당 영역은 출력하지 않음(상위 row의 영역에 포함되어 있지만 출력 불필요)
            if (m_Rect.Right < 0 || m_Rect.Bottom < 0)
            {
                // A cell whose right edge is exactly 0 still prints; only a strictly negative
                // right or bottom edge skips it.
                return;
            }

            // zoom ratio에 비율을 맞춘다.
            Rescale(new SizeF(paperSizeZoomRatio, paperSizeZoomRatio));

            // Rescale and base.Print both run before pr is derived from m_Rect and the margins
            // below, and before any image is drawn.
            base.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);


            for (int i = 0; i < listImage.Count; ++i)
            {
                // Null entries are skipped entirely, including the bound rectangle and the
                // pixel-format conversion.
                if (listImage[i].m_Img != null)
                {
                    // Content box: the cell rectangle shrunk by the four margins. Stretched images
                    // fill it as is.
                    RectangleF pr = new RectangleF(m_Rect.X + m_LeftMargin, m_Rect.Y + m_TopMargin, m_Rect.Width - m_LeftMargin - m_RightMargin, m_Rect.Height - m_TopMargin - m_BottomMargin);

                    // 이미지의 비율을 유지
                    if (!(listImage[i].m_bStrecth))
                    {
                        // Per-axis scale from image pixels to the content box; a value under 1
                        // means the image is larger than the box on that axis. Example: box 200 by
                        // 100, image 50 by 40 gives 4 by 2.5.
                        SizeF ratio = new SizeF(pr.Width / listImage[i].m_Img.Width, pr.Height / listImage[i].m_Img.Height);

                        float leftX = 0;
                        float rightX = 0;
                        float leftY = 0;
                        float rightY = 0;

                        // The image fits on both axes, so it keeps its pixel size and only the
                        // leftover space is split. leftX and rightX are insets from the left and
                        // right edges, leftY and rightY from top and bottom, and each pair sums to
                        // the leftover width or height.
                        if (ratio.Width >= 1 && ratio.Height >= 1)
                        {
                            // LineAlignment picks the vertical placement and Alignment the
                            // horizontal one: Center splits the slack evenly, Far puts it all
                            // before the image, and anything else puts it all after.
                            if (listImage[i].m_DisplayFormat.LineAlignment == StringAlignment.Center)
                            {
                                if (listImage[i].m_DisplayFormat.Alignment == StringAlignment.Center)
                                {
                                    // Example: box 200 by 100, image 50 by 40: slack of 150 and 60
                                    // gives insets of 75 and 30 on each side, leaving a 50 by 40
                                    // rectangle in the middle.
                                    leftX = (pr.Width - listImage[i].m_Img.Width) / 2;
                                    rightX = (pr.Width - listImage[i].m_Img.Width) / 2;
                                    leftY = (pr.Height - listImage[i].m_Img.Height) / 2;
                                    rightY = (pr.Height - listImage[i].m_Img.Height) / 2;
                                }
                                else if (listImage[i].m_DisplayFormat.Alignment == StringAlignment.Far)
                                {
                                    // Flush right: all horizontal slack goes to the left inset.
                                    leftX = (pr.Width - listImage[i].m_Img.Width);
                                    rightX = 0;
                                    leftY = (pr.Height - listImage[i].m_Img.Height) / 2;
                                    rightY = (pr.Height - listImage[i].m_Img.Height) / 2;
                                }
                                else
                                {
                                    leftX = 0;
                                    rightX = (pr.Width - listImage[i].m_Img.Width);
                                    leftY = (pr.Height - listImage[i].m_Img.Height) / 2;
                                    rightY = (pr.Height - listImage[i].m_Img.Height) / 2;
                                }
                            }
                            else if (listImage[i].m_DisplayFormat.LineAlignment == StringAlignment.Far)
                            {
                                // Bottom placement: all vertical slack goes above the image.
                                if (listImage[i].m_DisplayFormat.Alignment == StringAlignment.Center)
                                {
                                    leftX = (pr.Width - listImage[i].m_Img.Width) / 2;
                                    rightX = (pr.Width - listImage[i].m_Img.Width) / 2;
                                    leftY = pr.Height - listImage[i].m_Img.Height;
                                    rightY = 0;
                                }
                                else if (listImage[i].m_DisplayFormat.Alignment == StringAlignment.Far)
                                {
                                    leftX = (pr.Width - listImage[i].m_Img.Width);
                                    rightX = 0;
                                    leftY = pr.Height - listImage[i].m_Img.Height;
                                    rightY = 0;
                                }
                                else
                                {
                                    leftX = 0;
                                    rightX = (pr.Width - listImage[i].m_Img.Width);
                                    leftY = pr.Height - listImage[i].m_Img.Height;
                                    rightY = 0;
                                }
                            }
                            else
                            {
                                // Top placement, used for Near and any other LineAlignment.
                                if (listImage[i].m_DisplayFormat.Alignment == StringAlignment.Center)
                                {
                                    leftX = (pr.Width - listImage[i].m_Img.Width) / 2;
                                    rightX = (pr.Width - listImage[i].m_Img.Width) / 2;
                                    leftY = 0;
                                    rightY = pr.Height - listImage[i].m_Img.Height;
                                }
                                else if (listImage[i].m_DisplayFormat.Alignment == StringAlignment.Far)
                                {
                                    leftX = (pr.Width - listImage[i].m_Img.Width);
                                    rightX = 0;
                                    leftY = 0;
                                    rightY = pr.Height - listImage[i].m_Img.Height;
                                }
                                else
                                {
                                    leftX = 0;
                                    rightX = (pr.Width - listImage[i].m_Img.Width);
                                    leftY = 0;
                                    rightY = pr.Height - listImage[i].m_Img.Height;
                                }
                            }
                        }
                        else
                        {
                            // The image is larger than the box on at least one axis, so it is
                            // scaled by the smaller ratio. When width is the tighter axis, the
                            // image spans the full box width and only vertical slack remains.
                            if (ratio.Width < ratio.Height)
                            {
                                // Example: box 100 by 100, image 200 by 100 gives ratios 0.5 and 1
                                // and a newHeight of 50; centered, 25 is left above and below.
                                float newHeight = listImage[i].m_Img.Height * ratio.Width;
                                if (listImage[i].m_DisplayFormat.LineAlignment == StringAlignment.Center)
                                {
                                    leftY = (pr.Height - newHeight) / 2;
                                    rightY = (pr.Height - newHeight) / 2;
                                }
                                else if (listImage[i].m_DisplayFormat.LineAlignment == StringAlignment.Far)
                                {
                                    leftY = (pr.Height - newHeight);
                                    rightY = 0;
                                }
                                else
                                {
                                    leftY = 0;
                                    rightY = (pr.Height - newHeight);
                                }
                            }
                            else
                            {
                                // Height is the tighter axis, or the ratios are equal, so the
                                // image spans the full box height. Example: box 100 by 100, image
                                // 100 by 400 gives a height ratio of 0.25 and a newWidth of 25,
                                // and Far alignment puts 75 to its left. Equal ratios give a
                                // newWidth equal to the box width and no insets.
                                float newWidth = listImage[i].m_Img.Width * ratio.Height;
                                if (listImage[i].m_DisplayFormat.Alignment == StringAlignment.Center)
                                {
                                    leftX = (pr.Width - newWidth) / 2;
                                    rightX = (pr.Width - newWidth) / 2;
                                }
                                else if (listImage[i].m_DisplayFormat.Alignment == StringAlignment.Far)
                                {
                                    leftX = (pr.Width - newWidth);
                                    rightX = 0;
                                }
                                else
                                {
                                    leftX = 0;
                                    rightX = (pr.Width - newWidth);
                                }
                            }
                        }


                        // Applies the insets to the content box; leftX plus rightX equals the
                        // width slack, so the result is exactly the image's natural or scaled
                        // size.
                        pr = RectangleF.FromLTRB(pr.X + leftX, pr.Y + leftY, pr.Right - rightX, pr.Bottom - rightY);
                    }





                    if (bDrawBoundRect)
                    {
                        // Outlines the final target rectangle, truncated to whole units.
                        Rectangle rect = new Rectangle((int)pr.X, (int)pr.Y, (int)pr.Width, (int)pr.Height);
                        e.Graphics.DrawRectangle(Pens.Black, rect);
                    }



                    // Images in any other pixel format are redrawn into a new 32-bit ARGB bitmap
                    // of the same pixel size.
                    if (listImage[i].m_Img.PixelFormat != PixelFormat.Format32bppArgb)
                    {
                        Bitmap bmp = new Bitmap(listImage[i].m_Img.Width, listImage[i].m_Img.Height, PixelFormat.Format32bppArgb);
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            g.DrawImage(listImage[i].m_Img, new Rectangle(0, 0, listImage[i].m_Img.Width, listImage[i].m_Img.Height));
                        }
                        // The converted bitmap replaces the entry's image, so later prints of this
                        // cell skip the conversion.
                        listImage[i].m_Img = bmp;
                    }
                    
                    // Color pages draw the image as stored, scaled into pr.
                    if (e.PageSettings.Color)
                    {
                       
                        e.Graphics.DrawImage(listImage[i].m_Img, pr);
                    }
                    else
                    {// 흑백 출력
                        // Both temporary bitmaps are disposed by the using blocks once the
                        // grayscale copy has been drawn.
                        using (Bitmap bmp1 = new Bitmap(listImage[i].m_Img))
                        using (Image bmp2 = MakeGrayscale3(bmp1))
                        {
                            e.Graphics.DrawImage(bmp2, pr);
                        }
                    }
                    
                }
            }

            if (bDrawCellRect)
            {
                // Debug label: writes the cell rectangle as integer (X, Y, Width, Height) in its
                // top-left corner.
                Font fnt = new Font("Arial", (float)12, FontStyle.Italic, GraphicsUnit.World);
                Brush brsh = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                StringFormat style = new StringFormat();
                style.Alignment = StringAlignment.Near;
                style.LineAlignment = StringAlignment.Near;

                Rectangle tRect = new Rectangle((int)m_Rect.X, (int)m_Rect.Y, (int)m_Rect.Width, (int)m_Rect.Height);
                e.Graphics.DrawString("(" + tRect.X.ToString() + ", " + tRect.Y.ToString() + ", " + tRect.Width.ToString() + ", " + tRect.Height.ToString() + ")", fnt, brsh, tRect, style);
            }
        }

        // 흑백이미지로 변환
        public static Bitmap MakeGrayscale3(Bitmap original)
        {
            //create a blank bitmap the same size as original
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);

            //get a graphics object from the new image
            Graphics g = Graphics.FromImage(newBitmap);

            //create the grayscale ColorMatrix
            ColorMatrix colorMatrix = new ColorMatrix(
               new float[][] 
      {
         new float[] {.3f, .3f, .3f, 0, 0},
         new float[] {.59f, .59f, .59f, 0, 0},
         new float[] {.11f, .11f, .11f, 0, 0},
         new float[] {0, 0, 0, 1, 0},
         new float[] {0, 0, 0, 0, 1}
      });

            //create some image attributes
            ImageAttributes attributes = new ImageAttributes();

            //set the color matrix attribute
            attributes.SetColorMatrix(colorMatrix);

            //draw the original image on the new image
            //using the grayscale color matrix
            g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
               0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

            //dispose the Graphics object
            g.Dispose();
            // The returned bitmap has the original's size, with each pixel's red, green and blue
            // all set to 0.3R + 0.59G + 0.11B of the source and alpha kept. The caller owns it, as
            // the using block in Print shows.
            return newBitmap;
        }
    }
}
