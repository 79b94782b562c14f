using System.Drawing;
using Agilent.SA.GPSA;

namespace GPSA.Tests
{
    // What the display tests share: the swept view joined as Program.cs joins it (result data on
    // a 600x400 display, events connected, then the settings), one sweep drawn, a display painted
    // on a bitmap and its pixels counted.
    internal static class DisplayHarness
    {
        public static SweptMeasResultData Start(GPSADisplay display, GpsaViewType view, out GPSAMeasurement meas)
        {
            meas = new GPSAMeasurement();
            display.Size = new Size(600, 400);
            var result = new SweptMeasResultData(meas, view, display);
            result.InitializeEvents();
            return result;
        }

        public static void Sweep(GPSAMeasurement meas, SweptMeasResultData result)
        {
            meas.Engine.TakeSweep();
            result.DrawResults();
        }

        public static Bitmap Paint(GPSADisplay display)
        {
            var bitmap = new Bitmap(display.Width, display.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                display.DrawAll(g);
            }
            return bitmap;
        }

        public static int Count(Bitmap bmp, Rectangle area, Color color, bool notColor = false)
        {
            int n = 0;
            for (int x = area.Left; x < area.Right; x++)
            {
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    if ((bmp.GetPixel(x, y).ToArgb() == color.ToArgb()) != notColor)
                    {
                        n++;
                    }
                }
            }
            return n;
        }
    }
}
