namespace VALLANOR.V4DriverCommonLib.Util
{
    using SharpDX.DirectWrite;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Lists the family names of the fonts installed on the system through DirectWrite. Each name
    /// is given in the current culture if the font has one, and in US English otherwise.
    /// </summary>
    public class InstalledFont
    {
        /// <summary>
        /// Gets the font names. 
        /// </summary>
        /// <returns>List of font names</returns>
        public static List<string> GetFonts()
        {
            List<string> fonts = new List<string>();

            var factory = new Factory();
            // Passing false means the collection is not checked for font changes made after it was
            // cached.
            var collection = factory.GetSystemFontCollection(false); //  Returns the font collection which were included with the operating system. 
            var familyCount = collection.FontFamilyCount;

            //  Enumerate each font family in the font collection 
            for (int index = 0; index < familyCount; ++index)
            {
                var fontFamily = collection.GetFontFamily(index);
                var familyNames = fontFamily.FamilyNames;

                // FindLocaleName sets the index to -1 when the locale is absent, so the check
                // below filters out fonts that lack both names.
                int cultureIndex;
                //  If we do it this way then our system will show the names of fonts based on our current culture, provided the font has a name for that culture     
                if (!familyNames.FindLocaleName(CultureInfo.CurrentCulture.Name, out cultureIndex))
                {
                    //  The font doesn't have a name for our current culture so try to default to US-English which is nearly always there. 
                    familyNames.FindLocaleName("en-US", out cultureIndex);
                }

                //  if the font doesn't have a US-English name either then it is skipped 
                if (cultureIndex > -1)
                {
                    string fontName = familyNames.GetString(cultureIndex);
                    fonts.Add(fontName);
                }
            }

            //  Return a sorted list of font names 
            fonts.Sort();

            return fonts;
        }
    }
}
