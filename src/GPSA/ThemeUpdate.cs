/*
 * Translates a Themes setting into a graph color-theme Type, folding the report variants into the
 * matching normal light or dark theme.
 */
using System;
using Agilent.SA.Graph.ColorThemes;
using Agilent.SA.Types;
using Type = Agilent.SA.Graph.ColorThemes.Type;

namespace Agilent.SA.GPSA
{
   public class ThemeUpdate
   {
      public static Type ConvertThemeType(Themes theTheme)
      {
         // This starting value is returned unchanged for any Themes member without a case below,
         // so unmatched themes are drawn as NormalLight.
         Type newType = Type.NormalLight;
         switch (theTheme)
         {
            case Themes.NormalLight:
            case Themes.ReportLight:
               newType = Type.NormalLight;
               break;
            case Themes.NormalDark:
            case Themes.ReportDark:
               newType = Type.NormalDark;
               break;
            case Themes.NormalHighContrast:
               newType = Type.NormalHighContrast;
               break;
            case Themes.NormalHighColor:
               newType = Type.NormalHighColor;
               break;
         }
         
         return newType;
      }
   }
}
