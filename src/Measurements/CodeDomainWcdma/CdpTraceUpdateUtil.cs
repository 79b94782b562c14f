/*
 * Converts code domain power traces into bar heights measured from the graph bottom. Each height
 * is the full scale (yDiv × numOfDivs) minus the value's depth below yRef, with the depth passed
 * through ClipAsPositive. The downlink overload uses one value per code. The uplink overload reads
 * value pairs per region and takes the even entry, or the odd entry negated. A null or short trace
 * fills base-length output with -999.
 */
using System;
using Keysight.Ccl.Api.UI;
using Agilent.SA.Measurements.DemodMeasUtil;

namespace Agilent.SA.Measurements.CodeDomainWcdma
{
  public class CdpTraceUpdateUtil 
  {
    /// <summary>
    /// Draw Data : Bottom - Y position
    /// Trace y : Top - Y position
    /// Without clipping to 0dB, negative value flowing up to the graph area was observed.  
    /// Reference Numeric Formatter constructor, the ClipAsPositive() is implemented.
    /// </summary>
    public static void TraceToDrawdata(ListValue traceListValue, ref double[] drawData, int numOfDivs,
                                                 double yDiv, double yRef, int baseCodeLengthDownlink)
    {
      int numOfPoints;
      // A null trace, or one shorter than the base code length, fills exactly
      // baseCodeLengthDownlink entries with -999 and returns.
      if (traceListValue == null || traceListValue.Length < baseCodeLengthDownlink) { 
          WcdmaCommonUtil.AllocateArray(ref drawData,baseCodeLengthDownlink);
          for (int i=0;i<baseCodeLengthDownlink;i++) {
              drawData[i] = -999d;
          }
        return;
      }

      numOfPoints = traceListValue.Length;
      WcdmaCommonUtil.AllocateArray(ref drawData, numOfPoints);

      for (int i = 0; i < numOfPoints; i++)
      {
        // E.g. yDiv 10, numOfDivs 10, yRef 0 and value −30: the depth is 30, so the height is 100
        // − 30 = 70.
        drawData[i] = yDiv * numOfDivs - WcdmaCommonUtil.ClipAsPositive(yRef - Convert.ToDouble(traceListValue[i]));
      }
      return;
    }

    public static void TraceToDrawdata(ListValue traceListValue, ref double[] drawData, int numOfDivs,
    double yDiv, double yRef, bool isNormal , int baseCodeLengthUplink)
    {
      int numOfRegions;
      // Uplink traces hold two values per region, so at least twice the base code length is
      // required.
      if (traceListValue == null || traceListValue.Length < baseCodeLengthUplink*2) {
          WcdmaCommonUtil.AllocateArray(ref drawData,baseCodeLengthUplink);
          for (int i=0;i<baseCodeLengthUplink;i++) {
              drawData[i] = -999d;
          }
        return;
      }
      // Integer division drops an odd trailing value.
      numOfRegions = traceListValue.Length/2;
      WcdmaCommonUtil.AllocateArray(ref drawData, numOfRegions);

      if (isNormal)
      {
          //drawData is bottom-Y position. Min=0;
        for (int i = 0; i < numOfRegions; i++)
        {
          drawData[i] = yDiv * numOfDivs - WcdmaCommonUtil.ClipAsPositive(yRef - Convert.ToDouble(traceListValue[2*i]));
        }
      } else {
          for (int i = 0; i < numOfRegions; i++)
          {
              // Odd entries give the second value of each pair; the height is negated, unlike the
              // normal case.
              drawData[i] = -( yDiv * numOfDivs - WcdmaCommonUtil.ClipAsPositive(yRef - Convert.ToDouble(traceListValue[2 * i+1])));
          }
      }
      return;
    }


  }

}
