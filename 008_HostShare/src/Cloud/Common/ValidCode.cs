/*
 * Renders a captcha image from a given string and returns it as a PNG in a MemoryStream rewound to
 * position 0. CreateCheckCodeImage first builds a white width-by-height bitmap and warps it with
 * TwistImage. It then draws each character onto a separate bitmap sized from the character count,
 * using a random font, a random colour and sometimes a rotation. That bitmap is warped along both
 * axes, and four thick lines are drawn across it. TwistImage shifts pixels along a sine wave and
 * relies on GetPixelColor to fill positions that fall outside the source.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace HostShare.Cloud.Common
{
    public class ValidCode
    {
        private int _mWidth; //图形宽度
        private int _mHeight; //图形高度
        #region 公有属性
        private string _mCheckCode = String.Empty;
        /// <summary>
        /// 获取的随机验证码
        /// </summary>
        public string CheckCode
        {
            get { return _mCheckCode; }
            private set { _mCheckCode = value; }
        }
        #endregion


        #region 绘制正弦波形，来处理文字
        /// <summary>
        /// 绘制正弦波形(a*sin(bx+c)+k)，进行复杂处理
        /// </summary>
        /// <param name="srcBmp">需要处理的位图</param>
        /// <param name="bXDir">是否根据X轴坐标偏移。若是，就根据X坐标在Y方向偏移；否则，相反</param>
        /// <param name="dMultValue">绘制时，原图像素偏移的最大值。所需要的参数a</param>
        /// <param name="dPhase">初相位</param>
        /// <returns></returns>
        private static Bitmap TwistImage(Bitmap srcBmp, bool bXDir, double dMultValue, double dPhase)
        {
            // Works backwards: each destination pixel (i, j) copies the source pixel shifted by
            // a*sin(2π·pos/size + phase), so one full period spans the height when bXDir is true
            // and the width otherwise. Example: height 50, a = 5, phase 0, j = 12 gives 2π·12/50 ≈
            // 1.508 and sin ≈ 0.998, so the shift is (int)4.99 = 4 pixels along X.
            double PI = Math.PI;
            double PI2 = Math.PI * 2;

            Bitmap destBmp = new Bitmap(srcBmp.Width, srcBmp.Height);

            // 将波形根据X或者Y轴方向偏移
            for (int i = 0; i < destBmp.Width; i++)
            {
                for (int j = 0; j < destBmp.Height; j++)
                {
                    double dx = 0;
                    //如果是X轴方向的波形变换（即左右来回摆动），就是偏离Y轴的方向
                    if (bXDir)
                    {
                        dx = PI2 * (double)j / destBmp.Height + dPhase; //根据Y点的坐标来得到X波动之后得到向X轴皮马的距离
                    }
                    else  //否则就是其他Y轴时，就是偏离X轴的方向
                    {
                        dx = PI2 * (double)i / destBmp.Width + dPhase;//根据X点的坐标来得到Y波动之后得到向Y轴皮马的距离
                    }

                    // 取得当前点X方向或Y方向扭曲之后的坐标
                    double dy = Math.Sin(dx);

                    // 取得当前点周围四点的位置
                    int nOldX = 0;  //需要处理的色素点的当前点X，该点色素会扭曲处理
                    int nOldY = 0;   //需要处理的色素点的当前点Y，该点色素会扭曲处理
                    //如果时根据X轴做正弦曲线
                    if (bXDir)
                    {
                        // The cast truncates toward zero. Coordinates pushed below 0 or past the
                        // edge are resolved by GetPixelColor rather than checked here.
                        nOldX = i + (int)(dy * dMultValue);   //根据正弦屈线处理之后的X坐标
                        nOldY = j;  //跟随X的偏移 Y坐标会产生偏移
                    }
                    else  //否则相反操作
                    {
                        nOldX = i;
                        nOldY = j + (int)(dy * dMultValue);
                    }

                    Color color = GetPixelColor(srcBmp, nOldX, nOldY);  //获取点的颜色
                    destBmp.SetPixel(i, j, color);    //似的处理图像 产生偏移效果
                }
            }

            return destBmp;
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="width">验证图片的宽度</param>
        /// <param name="height">验证图片的高度</param>
        public ValidCode(int width, int height)
        {
            // Sizes are not checked here; a width below 6 makes FONT_WIDTH 0, and the text Bitmap
            // constructor then throws.
            this._mWidth = width;
            this._mHeight = height;
        }
        #endregion

        #region 创建最终的验证码图片
        /// <summary>
        /// 创建最终的验证码图片
        /// </summary>
        /// <param name="checkCode">文字</param>
        public Stream CreateCheckCodeImage(string checkCode)
        {
            // CheckCode is overwritten on every call, so it holds only the text of the last image
            // made.
            CheckCode = checkCode; //将随机的验证码赋值给验证文字
            // The slot width divides by 4 whatever the string length; for 160 by 50 this gives
            // FONT_WIDTH 39 and FONT_HEIGHT (int)(48·0.9) = 43.
            int FONT_WIDTH = (int)((_mWidth - 2) / 4); //根据长度求的每个随机定义的文字的宽度
            int FONT_HEIGHT = (int)((_mHeight - 2) * 0.9); //定义的文字高度
            int BASE_HEIGHT = (int)(_mHeight * 0.8);  //定义的文字基于整个验证图片的高度，为了文字可以正好在验证图片中间画出

            // 创建图形位图(在内存中操作)
            Bitmap baseBmp = new Bitmap(_mWidth, _mHeight);
            Graphics graph = Graphics.FromImage(baseBmp);

            // 绘制背景图片及正弦波
            Random rand = new Random();

            Brush newBrush = new SolidBrush(GetRandColor(160, 255));
            graph.FillRectangle(new SolidBrush(Color.White), 0, 0, _mWidth, _mHeight);  //填充白色背景，上面已经代码实现了，因为正弦屈线处理的时候将做过图片处理
            graph.Dispose();
            newBrush.Dispose();

            // 将刚才生成的带绘制了背景颜色和图片的位图，转换成对象
            Bitmap destBmp = new Bitmap(baseBmp);
            if (baseBmp != null)
            {
                baseBmp.Dispose();
                baseBmp = null;
            }

            // In the following steps, the background is warped along X on an even random draw,
            // then always along Y and again along X. Each pass uses an amplitude of 4 to 6 pixels
            // and a phase of 0 to 99 radians.
            Graphics destGraph = Graphics.FromImage(destBmp);

            // 进行波形扭曲处理，正弦处理
            if (rand.Next() % 2 == 0)
            {
                // X轴方法形变
                destBmp = TwistImage(destBmp, true, rand.NextDouble() * 2 + 4, rand.Next(100));
            }

            //最终验证图片的背景，也是经过正弦屈线处理成上面这样的背景
            using (Image imageback = TwistImage(destBmp, false, rand.NextDouble() * 2 + 4, rand.Next(100)))
            {
                // X轴方法形变
                destBmp = TwistImage(new Bitmap(imageback), true, rand.NextDouble() * 2 + 4, rand.Next(100));
            }

            //一次性了爱绘制需要的图形，文字
            destGraph.Dispose();

            //创建文字区域图片【设定文字倾斜度随意加个转换矩阵，然后弄回原来的状态，添加条纹噪音】
            using (Bitmap checkCodeImage = new Bitmap((int)checkCode.Length * FONT_WIDTH, (int)(FONT_HEIGHT * 1.2)))
            {
                // The text bitmap is checkCode.Length·FONT_WIDTH wide and 1.2·FONT_HEIGHT high,
                // for example 156 by 51 for four characters at 160 by 50.
                Graphics dynGraph = Graphics.FromImage(checkCodeImage);
                FontFamily fontFamily;
                Font stringFont;
                //随机字体
                string[] fontArray = new string[] { "宋体", "微软雅黑", "Arail", "字魂58号-创粗黑", "方正粗宋简体", "黑体" };
                // Next(length) excludes its upper bound, so the index always falls among the six
                // names.
                string strFont = fontArray[rand.Next(fontArray.Length)];
                //验证图片文字到处都是不一样的，需要重新在加载一次
                try
                {
                    // A font name that is not installed makes FontFamily throw, and the catch
                    // switches to the fixed fallback without italic. The fallback is outside the
                    // try, so its own failure propagates to the caller.
                    fontFamily = new FontFamily(strFont == null ? "字魂58号-创粗黑" : strFont);
                    stringFont = new Font(fontFamily, FONT_WIDTH, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline, GraphicsUnit.Pixel);
                }
                catch (Exception e)
                {
                    fontFamily = new FontFamily("字魂58号-创粗黑");
                    stringFont = new Font(fontFamily, FONT_WIDTH, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Pixel);
                }
                dynGraph.FillRectangle(new SolidBrush(Color.White), 0, 0, checkCodeImage.Width, checkCodeImage.Height);  //整个背景填充白色
                Matrix mat = new Matrix();
                //在填充位图
                //这里处理都是为了让一个一个字符单独存在，并给他们一些随机设置，比如倾斜度，笔刷颜色，可以都不一样，最后一次处理处理成起来的图
                for (int i = 0; i < checkCode.Length; i++)
                {//判断当前方向判断函数，不同的参数正负，可以产生不同的倾斜
                    // (Next() % 5 + 1) ranges over 1 to 5 and is even only for 2 and 4, so a
                    // character gets a new rotation with a chance of about two in five.
                    if ((rand.Next() % 5 + 1) % 2 == 0)
                    {
                        // rand.Next() & 1 | -1 evaluates to -1 for any value, so the angle is 0 to
                        // -27 degrees about the centre of this character's slot. The second
                        // RotateAt adds one degree after the transform was assigned. Because mat
                        // is never reset and dynGraph keeps its last Transform, rotations carry
                        // over to later characters.
                        mat.RotateAt(rand.Next(28) * (float)(rand.Next() & 1 | -1), new PointF((float)(i * FONT_WIDTH + (FONT_WIDTH / 2)), (float)(checkCodeImage.Height / 2)));//将字符图片倾斜
                        dynGraph.Transform = mat;  //将倾斜放到图片见整个转换当中
                        //为了实现对此的偏移在做这个变换 即2次变换
                        mat.RotateAt(-1 * (float)(rand.Next() & 1 | -1), new PointF((float)(i * FONT_WIDTH + (FONT_WIDTH / 2)), (float)(checkCodeImage.Height / 2)));  //实现倾斜变回来
                    }

                    //创建笔刷，设定颜色
                    using (SolidBrush brushDrawstring = new SolidBrush(GetRandColor(0x33, 0x99)))
                    {
                        //将每个单字符都画到x --> i*每个字符的长度位移的（横着绘制） y---> checkCodeImage.Height / 4  是为了让文字中间有一点空 不占满整行
                        dynGraph.DrawString(checkCode.Substring(i, 1), stringFont, brushDrawstring, i * FONT_WIDTH, checkCodeImage.Height / 4);  //按每个字符的宽度排开
                    }
                }

                Bitmap bimg = checkCodeImage;
                if (dynGraph != null)
                {
                    dynGraph.Dispose();
                    dynGraph = null;
                }
                //前面回转的一切内容都是为了在边界超出图片边缘，向左右上下翻转
                bimg = TwistImage(bimg, false, rand.NextDouble() + 3, rand.Next(100));   //又做了一次正弦屈线
                bimg = TwistImage(bimg, true, rand.NextDouble() + 3, rand.Next(100));
                // The warped text bitmap replaces destBmp, so the returned image has the text
                // bitmap's size rather than width by height.
                destBmp = bimg;

                /*四个条纹线 颜色开设随机创建 位置开设添加*/
                destGraph = Graphics.FromImage(destBmp);
                Pen pen = null;
                /*左上到右下*/
                pen = new Pen(GetRandColor(220, 180), 8);
                // Each line is 8 pixels wide, and this line's end point lies 26 pixels beyond the
                // corner, where drawing is clipped. Reversed colour bounds are swapped, so (220,
                // 180) picks each channel from 180 to 219, while (120, 120) gives a fixed gray.
                destGraph.DrawLine(pen, 0, 0, destBmp.Width + 26, destBmp.Height + 26);
                /*左下到右上*/
                pen = new Pen(GetRandColor(120, 120), 8);
                destGraph.DrawLine(pen, destBmp.Width, 0, 0, destBmp.Height);
                /*左中到右中*/
                pen = new Pen(GetRandColor(180, 220), 8);
                destGraph.DrawLine(pen, 0, destBmp.Height / 2, destBmp.Width, destBmp.Height / 2);
                /*上中到下中*/
                pen = new Pen(GetRandColor(180, 180), 8);
                destGraph.DrawLine(pen, destBmp.Width / 2, 0, destBmp.Width / 2, destBmp.Height);
                destGraph.Dispose();
                MemoryStream memStream = new MemoryStream();
                destBmp.Save(memStream, ImageFormat.Png);
                // The stream is rewound so the caller reads the PNG from the start; it is returned
                // open for the caller to dispose.
                memStream.Position = 0;


                return memStream;
            }
        }
        #endregion

        #region 获取位图上某个坐标的颜色值
        /// <summary>
        /// 取得给定坐标颜色值的函数
        /// </summary>
        /// <param name="bmp">位图</param>
        /// <param name="nX">X轴坐标</param>
        /// <param name="nY">Y轴坐标</param>
        /// <returns></returns>
        private static Color GetPixelColor(Bitmap bmp, int nX, int nY)
        {
            // Coordinates outside the bitmap fall back to the top-left pixel's colour, so warped
            // edges are filled with it instead of staying transparent.
            Color color = bmp.GetPixel(0, 0);

            if (nX >= 0 && nX < bmp.Width && nY >= 0 && nY < bmp.Height)
            {
                color = bmp.GetPixel(nX, nY);  //大于图片的内容 则画出图片的警示 最大值
            }

            return color;
        }
        #endregion

        #region 获取两种随机颜色之间的随机颜色
        //此方法获取随机出来的色域主色，为了让随机验证图片更好看
        /// <summary>
        /// 获取两种随机颜色之间的随机颜色
        /// </summary>
        /// <param name="iStart">起始颜色值</param>
        /// <param name="iEnd">终止颜色值</param>
        /// <returns>返回的颜色</returns>
        private Color GetRandColor(int iStart, int iEnd)
        {
            // 定义随机函数
            Random rand = new Random();

            // 大于255时，则重置该值
            if (iStart > 255)
            {
                iStart = 255;
            }

            // 大于255时，则重置该值
            if (iEnd > 255)
            {
                iEnd = 255;
            }

            // 起始值大于终止值时，交换两者
            if (iStart > iEnd)
            {
                // The swap keeps Next's min ≤ max requirement. Next excludes its upper bound, so
                // each channel lies in iStart to iEnd-1, or is exactly iStart when both bounds are
                // equal.
                int temp = iStart;
                iStart = iEnd;
                iEnd = temp;
            }

            // 获取给定范围的随机颜色值
            int nRed = rand.Next(iStart, iEnd);
            int nGreen = rand.Next(iStart, iEnd);
            int nBlue = rand.Next(iStart, iEnd);

            // 返回颜色值
            return Color.FromArgb(nRed, nGreen, nBlue);
        }
        #endregion
    }
}
