/*
 * StringExtensions adds a list search that ignores case. QPBEditorCustomizeSettings is a data
 * holder that PrintHelper's GetCustomizeSettings returns. CustomPaperQPBUtil reads it:
 * SupportedCustomMediaSizeNo sets how many custom paper slots are scanned, and
 * SupportedCustomPaperTypes gives the paper type list.
 */
using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public static class StringExtensions
    {
        /// <summary>
        /// Returns true as soon as FindIndex finds an element that matches toCheck under ordinal
        /// case-insensitive comparison, and false when the list has no match.
        /// </summary>
        public static bool Contains(this List<string> source, string toCheck, StringComparison comp)
        {
            return source.FindIndex(new Predicate<string>(x=>x.Equals(toCheck,StringComparison.OrdinalIgnoreCase))) != -1;
        }
    }

    public class QPBEditorCustomizeSettings
    {
        public string EncryptionPassphrase { get; set; }
        public string PaperTrayInformation { get; set; }
        public string SetPaperNameByUser { get; set; }
        public string AuthenticationSettings { get; set; }
        public string SecurePrintSettings { get; set; }
        public string SNMPSettings { get; set; }

        public List<string> SupportedTrays { get; set; }
        /// <summary>
        /// This is the inclusive upper bound of the 1-based slot loop in GetCustomPapers, and 0
        /// means no slots are read.
        /// </summary>
        public int SupportedCustomMediaSizeNo { get; set; }
        public List<string> SupportedFeedDirection { get; set; }
        public List<string> SupportedPaperSizes { get; set; }
        public List<string> SupportedPaperTypes {get;set;}

        /// <summary>
        /// When this is null, CustomPaperQPBUtil falls back to its fixed default type list; an
        /// empty list is used as it is.
        /// </summary>
        public List<string> SupportedCustomPaperTypes {get;set;}
    }
}
