/*
 * Attaches icon conditions to a print-schema Feature, picked by the feature's name.
 * MakeFeatureIconConditions compares Feature.Name against a fixed chain of keywords and hands the
 * matching static two-column string table to makeConditions. makeConditions walks that table row
 * by row. For each row it turns the condition text into an expression through
 * ExpressionBuilder.MakeExpression and appends an ImageWithExpression, holding that expression and
 * the row's image path, to the feature's OptionIconConditions. The tables are static and only read
 * here, so every call for a given name adds the same rows in the same order, and a name with no
 * matching branch leaves the feature unchanged.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using System;
using VALLANOR.V4DriverCommonLib.Model.Constraints;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// Holds no instance state: every method and table is static, so callers use
    /// MakeFeatureIconConditions on the type itself. With no access modifier the class is internal
    /// to its assembly.
    /// </summary>
    class FeatureOptionIconPathLoader
    {
        /// <summary>
        /// Turns a two-column table into ImageWithExpression entries on f.OptionIconConditions, in
        /// row order. Column 0 of each row is condition text and column 1 an image path. A foreach
        /// over a string[,] yields elements in row-major order, so the counter i alternates
        /// condition, image, condition, image, and an entry is built on each odd i, once both
        /// halves of a row are held. A table with zero rows adds nothing. The pairing holds only
        /// for exactly two columns: with three, the third column would be read as the next
        /// condition and row 1's condition as an image path.
        /// </summary>
        static void makeConditions(Model.Schema.Feature f, string[,] array)
        {
            // Zero-based position in the flattened enumeration; (i + 1) % 2 == 0 is true for odd
            // i, which is column 1 of a row. Example: the duplex table's first row gives i = 0 for
            // its condition and i = 1 for its image, and the second row starts at i = 2.
            var i = 0;
            // Holds the first half of the current row between iterations. It is set on the even
            // step and is still the same row's text on the following odd step, when the entry is
            // built. The first element of any table goes here, so the empty start value is
            // replaced before it is ever used.
            var condition = "";
            // Set on the odd step just before the entry is built, so the empty start value never
            // reaches an entry.
            var image = "";

            // Enumerates every element of the rectangular array, not whole rows; the element count
            // is rows times two, so a 12-row table gives 24 iterations and 12 added entries.
            foreach (var text in array)
            {
                // Odd i is column 1, the image path; even i is column 0, the condition text.
                if ((i + 1) % 2 == 0)
                {
                    image = text;
                }
                else
                {
                    condition = text;
                }
                
                // Same parity test as above, placed after the assignment so this row's image is
                // already stored when the entry is built. Run before the first if, it would pair
                // the first row's condition with the empty string and each later condition with
                // the previous row's image.
                if ((i + 1) % 2 == 0)
                {
                    // Builds one entry per row: ImagePath is the raw column 1 string, and
                    // Expression is whatever ExpressionBuilder.MakeExpression returns for the
                    // column 0 text. Entries are appended, and nothing in this method clears
                    // OptionIconConditions first.
                    f.OptionIconConditions.Add(new ImageWithExpression
                    {
                        ImagePath = image,
                        Expression = ExpressionBuilder.MakeExpression(condition)
                    });
                }

                // Advanced on both halves of every row, so its parity keeps tracking the column
                // across rows.
                i++;
            }
        }
        
        /// <summary>
        /// Picks the table for f by its Name and passes it to makeConditions. Branches are tested
        /// top to bottom and the first match wins, so at most one table is applied per call. Most
        /// tests use ==, an ordinal case-sensitive match; the JobHold and JobTColorType tests use
        /// OrdinalIgnoreCase. A name matching none of the keywords leaves f untouched. f itself
        /// must not be null because f.Name is read first; a null Name makes every == test false but
        /// throws NullReferenceException at the JobHold Equals call.
        /// </summary>
        public static void MakeFeatureIconConditions(Feature f)
        {
            if (f.Name == "psk:JobDuplexAllDocumentsContiguously")
            {
                // makeConditions only reads the static array passed here, so the shared table
                // stays the same for later calls.
                makeConditions(f, duplex);
            }
            else if (f.Name == "ns0000:DocumentKMDuplex")  //inbox
            {
                // A second duplex keyword with its own value names (_1Sided, _2Sided,
                // DuplexTumble), pointing at the same duplex image files as the psk branch above.
                makeConditions(f, inboxduplex);
            }
            else if (f.Name == "psk:JobNUpAllDocumentsContiguously")
            {
                // Its table keys on the N-up value together with psk:PageOrientation.
                makeConditions(f, nup);
            }
            else if (f.Name == "psk:PagePoster")
            {
                // Its rows key on the poster value alone, with no orientation.
                makeConditions(f, poster);
            }
            else if (f.Name == "psk:DocumentBinding")
            {
                // Its rows also read the duplex value and PhysicalOutputOrientation, not the
                // binding value alone.
                makeConditions(f, binding);
            }
            else if (f.Name.Equals("ns0000:JobHold", StringComparison.OrdinalIgnoreCase))
            {
                // Matched ignoring case, so a name such as "NS0000:JOBHOLD" also selects the
                // jobhold table.
                makeConditions(f, jobhold);
            }
            else if (f.Name == "ns0000:JobFolding")
            {
                makeConditions(f, fold);
            }
            else if (f.Name == "psk:JobHolePunch")
            {
                // Its table mixes psk and ns0000 value names in its conditions.
                makeConditions(f, punch);
            }
            else if (f.Name == "psk:JobStapleAllDocuments")
            {
                makeConditions(f, staple);
            }
            else if (f.Name == "psk:PageOrientation")
            {
                makeConditions(f, orientation);
            }
            else if (f.Name == "ns0000:JobOffset")
            {
                makeConditions(f, offset);
            }
            else if (f.Name == "ns0000:DocumentOffset") //inbox
            {
                // Like offset, but its table also accepts 'ns0000:True' and 'ns0000:False' as
                // values.
                makeConditions(f, inboxoffset);
            }
            else if (f.Name == "psk:DocumentCollate")
            {
                makeConditions(f, collate);
            }
            else if (f.Name == "psk:PresentationDirection")
            {
                // Eight of its rows add a PhysicalOutputOrientation test and four do not.
                makeConditions(f, presentation);
            }
            else if (f.Name == "ns0000:JobNupBorder")
            {
                makeConditions(f, border);
            }
            else if (f.Name == "ns0000:JobDateTimeColor")
            {
                makeConditions(f, datetimecolor);
            }
            else if (f.Name == "ns0000:JobDateTimePosition")
            {
                makeConditions(f, datetimeposition);
            }
            else if (f.Name == "ns0000:JobPageNumberColor")
            {
                makeConditions(f, pagenumbercolor);
            }
            else if (f.Name == "ns0000:JobPageNumberPosition")
            {
                makeConditions(f, pagenumberposition);
            }
            else if (f.Name == "ns0000:JobCopySecurityOption")
            {
                makeConditions(f, copysecurityoption);
            }
            else if (f.Name == "ns0000:JobCopyProtectTextAngle")
            {
                makeConditions(f, copysecuritytextangle);
            }
            else if (f.Name == "ns0000:JobCopyProtectColor")
            {
                makeConditions(f, copysecuritycolor);
            }
            else if (f.Name == "ns0000:JobCopyProtectPlacement")
            {
                makeConditions(f, copysecurityplacement);
            }
            else if (f.Name == "ns0000:JobCopyProtectEffect")
            {
                makeConditions(f, copysecurityeffect);
            }
            else if (f.Name == "ns0000:JobCopyProtectPattern")
            {
                makeConditions(f, copyprotectpattern);
            }
            else if (f.Name == "ns0000:JobCopyProtectPatternOverwrite")
            {
                makeConditions(f, copyprotectpatternoverwrite);
            }
            else if (f.Name == "ns0000:JobCopyProtectColor")
            {
                makeConditions(f, copyprotectcolor);
            }
            else if (f.Name == "ns0000:JobCopyProtectBackgroundPattern")
            {
                makeConditions(f, copyprotectbackpattern);
            }
            else if (f.Name == "ns0000:JobSeparatePageType")
            {
                makeConditions(f, seperatepage);
            }
            else if (f.Name == "ns0000:JobFCoverMode")
            {
                makeConditions(f, frontcover);
            }
            else if (f.Name == "ns0000:JobBCoverMode")
            {
                makeConditions(f, backcover);
            }
            else if (f.Name == "ns0000:JobOHPInter")
            {
                makeConditions(f, transparencyinterleave);
            }
            else if (f.Name == "ns0000:JobExposure")
            {
                makeConditions(f, colorsettings);
            }
            else if (f.Name == "ns0000:JobCOLORMATCHINGTYPE")
            {
                makeConditions(f, colormatchingtype);
            }
            else if (f.Name == "ns0000:JobBSMode")
            {
                // Its rows add conditions on PhysicalOutputOrientation and psk:DocumentBinding.
                makeConditions(f, shiftMode);
            }
            else if (f.Name == "ns0000:JobPerPageSettingTabFontColor")
            {
                makeConditions(f, perPageSettings);
            }
            else if (f.Name == "ns0000:JobCStapleFold")
            {
                // Its rows add conditions on the duplex value and PhysicalOutputOrientation.
                makeConditions(f, centerstaplefold);
            }
            else if (f.Name == "psk:PageOutputColor")
            {
                // Its table includes two-colour rows that also test ns0000:JobTColorType.
                makeConditions(f, pageoutputcolor);
            }
            else if(f.Name == "ns0000:DocumentKMSelectColor")//inbox
            {
                // The second colour keyword, with two rows keyed on its own value names.
                makeConditions(f, inboxpageoutputcolor);
            }
            else if (f.Name.Equals("ns0000:JobTColorType", StringComparison.OrdinalIgnoreCase))
            {
                // Matched ignoring case, like the JobHold branch; this keyword gets the two-colour
                // rows keyed on JobTColorType alone.
                makeConditions(f, twocolor);
            }
        }

        /// <summary>
        /// Sixteen rows. Rows 1 to 6 key the duplex value with PhysicalOutputOrientation
        /// ('Landscape' or 'Portrait', no prefix), and rows 7 to 12 repeat the same three duplex
        /// values against psk:PageOrientation ('psk:Landscape' or 'psk:Portrait'). The last four
        /// rows cover 'ns0000:On' and 'ns0000:Bl4in1' with PhysicalOutputOrientation only.
        /// Long-edge and short-edge two-sided share one image per orientation (_V_02 or _H_02). All
        /// sixteen become entries on the feature, in this order.
        /// </summary>
        static string[,] duplex = 
        {
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided' && PhysicalOutputOrientation == 'Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_01.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided' && PhysicalOutputOrientation == 'Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_01.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge' && PhysicalOutputOrientation == 'Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_02.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge' && PhysicalOutputOrientation == 'Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_02.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge' && PhysicalOutputOrientation == 'Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_02.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge' && PhysicalOutputOrientation == 'Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_02.png" },

            { "psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_01.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_01.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_02.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_02.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_02.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_02.png" },

            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:On' && PhysicalOutputOrientation == 'Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_03.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:On' && PhysicalOutputOrientation == 'Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_03.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1' && PhysicalOutputOrientation == 'Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_03.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1' && PhysicalOutputOrientation == 'Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_03.png" }
        };

        /// <summary>
        /// Fifteen rows: five duplex values times three psk:PageOrientation values. For every value
        /// ReverseLandscape takes the same _H_ image as Landscape. _2Sided and DuplexTumble share
        /// the _02 images, and On and Bl4in1 share the _03 images. Example: _1Sided with
        /// psk:ReverseLandscape gives 03_Layout_duplex_H_01.png.
        /// </summary>
        static string[,] inboxduplex =
        {
            { "ns0000:DocumentKMDuplex == 'ns0000:_1Sided' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_01.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:_1Sided' && psk:PageOrientation == 'psk:ReverseLandscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_01.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:_1Sided' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_01.png" },
            
            { "ns0000:DocumentKMDuplex == 'ns0000:_2Sided' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_02.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:_2Sided' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_02.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:_2Sided' && psk:PageOrientation == 'psk:ReverseLandscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_02.png" },

            { "ns0000:DocumentKMDuplex == 'ns0000:DuplexTumble' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_02.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:DuplexTumble' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_02.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:DuplexTumble' && psk:PageOrientation == 'psk:ReverseLandscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_02.png" },

            { "ns0000:DocumentKMDuplex == 'ns0000:On' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_03.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:On' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_03.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:On' && psk:PageOrientation == 'psk:ReverseLandscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_03.png" },

            { "ns0000:DocumentKMDuplex == 'ns0000:Bl4in1' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_V_03.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:Bl4in1' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_03.png" },
            { "ns0000:DocumentKMDuplex == 'ns0000:Bl4in1' && psk:PageOrientation == 'psk:ReverseLandscape'", "png/New_AfterSep2016/03_layout/03_Layout_duplex_H_03.png" }
        };

        /// <summary>
        /// Twelve rows: six page counts, each with Landscape and Portrait. For _1, _4, _9 and _16
        /// Landscape pairs with an _H_ image and Portrait with a _V_ image. For _2 and _6 the
        /// pairing is the other way round: Landscape gives _V_ and Portrait gives _H_. Only
        /// psk:PageOrientation is tested here, never PhysicalOutputOrientation.
        /// </summary>
        static string[,] nup =
        {
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_1' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_1in1_H_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_1' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_1in1_V_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_2' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_2in1_V_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_2' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_2in1_H_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_4' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_4in1_H_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_4' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_4in1_V_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_6' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_6in1_V_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_6' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_6in1_H_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_9' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_9in1_H_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_9' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_9in1_V_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_16' && psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/03_layout/03_Layout_16in1_H_01.png" },
            { "psk:JobNUpAllDocumentsContiguously == 'ns0000:_16' && psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/03_layout/03_Layout_16in1_V_01.png" }
        };

        /// <summary>
        /// Four rows: value _1 pairs with the 1x1 image, _4 with 2x2, _9 with 3x3 and _16 with 4x4.
        /// </summary>
        static string[,] poster = 
        {
            { "psk:PagePoster == 'ns0000:_1'", "png/New_AfterSep2016/03_layout/03_Layout_1x1_01.png" },
            { "psk:PagePoster == 'ns0000:_4'", "png/New_AfterSep2016/03_layout/03_Layout_2x2_01.png" },
            { "psk:PagePoster == 'ns0000:_9'", "png/New_AfterSep2016/03_layout/03_Layout_3x3_01.png" },
            { "psk:PagePoster == 'ns0000:_16'", "png/New_AfterSep2016/03_layout/03_Layout_4x4_01.png" }
        };

        /// <summary>
        /// Twelve rows: three binding edges times two orientations times one-sided or not. The
        /// second half of each orientation group uses != 'psk:OneSided', so any other duplex value,
        /// including one no table lists, selects the 2s image. Example: BindLeft, Portrait and
        /// TwoSidedShortEdge satisfy only the row giving 03_Layout_bind_left_2s_V_01.png.
        /// </summary>
        static string[,] binding =
        {
            { "psk:DocumentBinding == 'psk:BindLeft' && PhysicalOutputOrientation == 'Landscape' && psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_left_1s_H_01.png" },
            { "psk:DocumentBinding == 'psk:BindRight' && PhysicalOutputOrientation == 'Landscape' && psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_right_1s_H_01.png" },
            { "psk:DocumentBinding == 'psk:BindTop' && PhysicalOutputOrientation == 'Landscape' && psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_top_1s_H_01.png" },
            { "psk:DocumentBinding == 'psk:BindLeft' && PhysicalOutputOrientation == 'Landscape' && psk:JobDuplexAllDocumentsContiguously != 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_left_2s_H_01.png" },
            { "psk:DocumentBinding == 'psk:BindRight' && PhysicalOutputOrientation == 'Landscape' && psk:JobDuplexAllDocumentsContiguously != 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_right_2s_H_02.png" },
            { "psk:DocumentBinding == 'psk:BindTop' && PhysicalOutputOrientation == 'Landscape' && psk:JobDuplexAllDocumentsContiguously != 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_top_2s_H_01.png" },
            { "psk:DocumentBinding == 'psk:BindLeft' && PhysicalOutputOrientation == 'Portrait' && psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_left_1s_V_01.png" },
            { "psk:DocumentBinding == 'psk:BindRight' && PhysicalOutputOrientation == 'Portrait' && psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_right_1s_V_01.png" },
            { "psk:DocumentBinding == 'psk:BindTop' && PhysicalOutputOrientation == 'Portrait' && psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_top_1s_V_01.png" },
            { "psk:DocumentBinding == 'psk:BindLeft' && PhysicalOutputOrientation == 'Portrait' && psk:JobDuplexAllDocumentsContiguously != 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_left_2s_V_01.png" },
            { "psk:DocumentBinding == 'psk:BindRight' && PhysicalOutputOrientation == 'Portrait' && psk:JobDuplexAllDocumentsContiguously != 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_right_2s_V_02.png" },
            { "psk:DocumentBinding == 'psk:BindTop' && PhysicalOutputOrientation == 'Portrait' && psk:JobDuplexAllDocumentsContiguously != 'psk:OneSided'", "png/New_AfterSep2016/03_layout/03_Layout_bind_top_2s_V_01.png" }
        };
 
        /// <summary>
        /// Twelve rows, several sharing an image. On, ON_SECURE and ON_SECURE_ENCRYPT give the
        /// secure icon; Store and StoreJob give save; StorePrint and ON_STORE give print_save;
        /// PROOF and KMProof give proof. The conditions spell the name as 'ns0000:JobHold' and
        /// reach ExpressionBuilder as written, even though the branch that selects this table
        /// ignores case.
        /// </summary>
        static string[,] jobhold =
        {
            { "ns0000:JobHold == 'ns0000:Off'", "png/New_AfterSep2016/02_setting/02_Setting_output_default_01.png" },
            { "ns0000:JobHold == 'ns0000:On'", "png/New_AfterSep2016/02_setting/02_Setting_output_secure_01.png" },
            { "ns0000:JobHold == 'ns0000:Store'", "png/New_AfterSep2016/02_setting/02_Setting_output_save_01.png" },
            { "ns0000:JobHold == 'ns0000:StorePrint'", "png/New_AfterSep2016/02_setting/02_Setting_output_print_save_01.png" },
            { "ns0000:JobHold == 'ns0000:ON_STORE'", "png/New_AfterSep2016/02_setting/02_Setting_output_print_save_01.png" },
            { "ns0000:JobHold == 'ns0000:ON_SECURE'", "png/New_AfterSep2016/02_setting/02_Setting_output_secure_01.png" },
            { "ns0000:JobHold == 'ns0000:ON_SECURE_ENCRYPT'", "png/New_AfterSep2016/02_setting/02_Setting_output_secure_01.png" },
            { "ns0000:JobHold == 'ns0000:PROOF'", "png/New_AfterSep2016/02_setting/02_Setting_output_proof_01.png" },
            { "ns0000:JobHold == 'ns0000:KMProof'", "png/New_AfterSep2016/02_setting/02_Setting_output_proof_01.png" },
            { "ns0000:JobHold == 'ns0000:KMCrtStore'", "png/New_AfterSep2016/02_setting/02_Setting_output_touchprint_01.png" },
            { "ns0000:JobHold == 'ns0000:StoreJob'", "png/New_AfterSep2016/02_setting/02_Setting_output_save_01.png" },
            { "ns0000:JobHold == 'ns0000:PrintHold'", "png/New_AfterSep2016/02_setting/02_Setting_output_hold_01.png" }
        };

        /// <summary>
        /// Nine rows: Off gives fold_off, the three HFOLD values share half_out, the three LFOLDI
        /// values share letter_out, and Z_FOLD1 and Z_FOLD2 share zigzag_in.
        /// </summary>
        static string[,] fold =
        {
            { "ns0000:JobFolding == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_fold_off.png" },
            { "ns0000:JobFolding == 'ns0000:HFOLDO'", "png/New_AfterSep2016/04_finish/04_Finish_fold_half_out_01.png" },
            { "ns0000:JobFolding == 'ns0000:HFOLDOONE'", "png/New_AfterSep2016/04_finish/04_Finish_fold_half_out_01.png" },
            { "ns0000:JobFolding == 'ns0000:HFOLDOSEL'", "png/New_AfterSep2016/04_finish/04_Finish_fold_half_out_01.png" },
            { "ns0000:JobFolding == 'ns0000:LFOLDI'", "png/New_AfterSep2016/04_finish/04_Finish_fold_letter_out_01.png" },
            { "ns0000:JobFolding == 'ns0000:LFOLDIONE'", "png/New_AfterSep2016/04_finish/04_Finish_fold_letter_out_01.png" },
            { "ns0000:JobFolding == 'ns0000:LFOLDISEL'", "png/New_AfterSep2016/04_finish/04_Finish_fold_letter_out_01.png" },
            { "ns0000:JobFolding == 'ns0000:Z_FOLD1'", "png/New_AfterSep2016/04_finish/04_Finish_fold_zigzag_in_01.png" },
            { "ns0000:JobFolding == 'ns0000:Z_FOLD2'", "png/New_AfterSep2016/04_finish/04_Finish_fold_zigzag_in_01.png" }
        };

        /// <summary>
        /// Ten rows: 'psk:None' gives punch_off, then two, three and four holes, each at left,
        /// right and top, give the matching 2h, 3h and 4h images.
        /// </summary>
        static string[,] punch = 
        {
            { "psk:JobHolePunch == 'psk:None'", "png/New_AfterSep2016/04_finish/04_Finish_punch_off.png" },
            { "psk:JobHolePunch == 'ns0000:TwoHolesLeft'", "png/New_AfterSep2016/04_finish/04_Finish_punch_2h_left.png" },
            { "psk:JobHolePunch == 'ns0000:TwoHolesRight'", "png/New_AfterSep2016/04_finish/04_Finish_punch_2h_right.png" },
            { "psk:JobHolePunch == 'ns0000:TwoHolesTop'", "png/New_AfterSep2016/04_finish/04_Finish_punch_2h_top.png" },
            { "psk:JobHolePunch == 'ns0000:ThreeHolesLeft'", "png/New_AfterSep2016/04_finish/04_Finish_punch_3h_left.png" },
            { "psk:JobHolePunch == 'ns0000:ThreeHolesRight'", "png/New_AfterSep2016/04_finish/04_Finish_punch_3h_right.png" },
            { "psk:JobHolePunch == 'ns0000:ThreeHolesTop'", "png/New_AfterSep2016/04_finish/04_Finish_punch_3h_top.png" },
            { "psk:JobHolePunch == 'ns0000:FourHolesLeft'", "png/New_AfterSep2016/04_finish/04_Finish_punch_4h_left.png" },
            { "psk:JobHolePunch == 'ns0000:FourHolesRight'", "png/New_AfterSep2016/04_finish/04_Finish_punch_4h_right.png" },
            { "psk:JobHolePunch == 'ns0000:FourHolesTop'", "png/New_AfterSep2016/04_finish/04_Finish_punch_4h_top.png" }
        };

        /// <summary>
        /// Eight rows mixing psk and ns0000 values. The two ns0000 Zero values get the corner
        /// images ending in -0, while StapleTopLeft gets the left-auto image.
        /// </summary>
        static string[,] staple =
        {
            { "psk:JobStapleAllDocuments == 'psk:StapleDualLeft'", "png/New_AfterSep2016/04_finish/04_Finish_staple_2P_left.png" },
            { "psk:JobStapleAllDocuments == 'psk:StapleDualRight'", "png/New_AfterSep2016/04_finish/04_Finish_staple_2P_right.png" },
            { "psk:JobStapleAllDocuments == 'psk:StapleDualTop'", "png/New_AfterSep2016/04_finish/04_Finish_staple_2P_top.png" },
            { "psk:JobStapleAllDocuments == 'psk:StapleTopLeft'", "png/New_AfterSep2016/04_finish/04_Finish_staple_corner_left-auto.png" },
            { "psk:JobStapleAllDocuments == 'ns0000:StapleTopLeftZero'", "png/New_AfterSep2016/04_finish/04_Finish_staple_corner_left-0.png" },
            { "psk:JobStapleAllDocuments == 'psk:StapleTopRight'", "png/New_AfterSep2016/04_finish/04_Finish_staple_corner_right.png" },
            { "psk:JobStapleAllDocuments == 'ns0000:StapleTopRightZero'", "png/New_AfterSep2016/04_finish/04_Finish_staple_corner_right-0.png" },
            { "psk:JobStapleAllDocuments == 'psk:None'", "png/New_AfterSep2016/04_finish/04_Finish_staple_off.png" }
        };

        /// <summary>
        /// Three rows: Landscape gives the _H_ paper image, Portrait the _V_ image, and
        /// ReverseLandscape the blank paper image.
        /// </summary>
        static string[,] orientation = 
        {
            { "psk:PageOrientation == 'psk:Landscape'", "png/New_AfterSep2016/02_setting/02_Setting_paper_H_01.png" },
            { "psk:PageOrientation == 'psk:Portrait'", "png/New_AfterSep2016/02_setting/02_Setting_paper_V_01.png" },
            { "psk:PageOrientation == 'psk:ReverseLandscape'", "png/New_AfterSep2016/02_setting/02_Setting_paper_blank.png" }
        };

        /// <summary>
        /// Two rows, Off and On, each with its own offset image.
        /// </summary>
        static string[,] offset =
        {
            { "ns0000:JobOffset == 'ns0000:Off'", "png/New_AfterSep2016/02_setting/02_Setting_offset_off_01.png" },
            { "ns0000:JobOffset == 'ns0000:On'", "png/New_AfterSep2016/02_setting/02_Setting_offset_on_01.png" }
        };
        /// <summary>
        /// Four rows: 'ns0000:False' shares the off image with 'ns0000:Off', and 'ns0000:True'
        /// shares the on image with 'ns0000:On', so either spelling of the value gets the same
        /// icon.
        /// </summary>
        static string[,] inboxoffset =
        {
            { "ns0000:DocumentOffset == 'ns0000:Off'", "png/New_AfterSep2016/02_setting/02_Setting_offset_off_01.png" },
            { "ns0000:DocumentOffset == 'ns0000:On'", "png/New_AfterSep2016/02_setting/02_Setting_offset_on_01.png" },
            { "ns0000:DocumentOffset == 'ns0000:False'", "png/New_AfterSep2016/02_setting/02_Setting_offset_off_01.png" },
            { "ns0000:DocumentOffset == 'ns0000:True'", "png/New_AfterSep2016/02_setting/02_Setting_offset_on_01.png" }
        };

        /// <summary>
        /// Two rows: Collated gives sort_on and Uncollated gives sort_off.
        /// </summary>
        static string[,] collate = 
        {
            { "psk:DocumentCollate == 'psk:Collated'", "png/New_AfterSep2016/02_setting/02_Setting_sort_on_01.png" },
            { "psk:DocumentCollate == 'psk:Uncollated'", "png/New_AfterSep2016/02_setting/02_Setting_sort_off_01.png" }
        };

        /// <summary>
        /// Twelve rows. The four psk directions each have a Landscape row giving an _H_ image and a
        /// Portrait row giving the _V_ image with the same number, for example BottomRight gives
        /// _05. The four ns0000 directions have no orientation test and take fixed images _H_01,
        /// _H_02, _V_01 and _V_02.
        /// </summary>
        static string[,] presentation =
        {
            { "psk:PresentationDirection == 'psk:RightBottom' && PhysicalOutputOrientation == 'Landscape'", "png/icon/03_Layout_nupp_H_03.png" },
            { "psk:PresentationDirection == 'psk:BottomRight' && PhysicalOutputOrientation == 'Landscape'", "png/icon/03_Layout_nupp_H_05.png" },
            { "psk:PresentationDirection == 'psk:LeftBottom' && PhysicalOutputOrientation == 'Landscape'", "png/icon/03_Layout_nupp_H_04.png" },
            { "psk:PresentationDirection == 'psk:BottomLeft' && PhysicalOutputOrientation == 'Landscape'", "png/icon/03_Layout_nupp_H_06.png" },
            { "psk:PresentationDirection == 'psk:RightBottom' && PhysicalOutputOrientation == 'Portrait'", "png/icon/03_Layout_nupp_V_03.png" },
            { "psk:PresentationDirection == 'psk:BottomRight' && PhysicalOutputOrientation == 'Portrait'", "png/icon/03_Layout_nupp_V_05.png" },
            { "psk:PresentationDirection == 'psk:LeftBottom' && PhysicalOutputOrientation == 'Portrait'", "png/icon/03_Layout_nupp_V_04.png" },
            { "psk:PresentationDirection == 'psk:BottomLeft' && PhysicalOutputOrientation == 'Portrait'", "png/icon/03_Layout_nupp_V_06.png" },
            { "psk:PresentationDirection == 'ns0000:LeftToRight'", "png/icon/03_Layout_nupp_H_01.png" },
            { "psk:PresentationDirection == 'ns0000:RightToLeft'", "png/icon/03_Layout_nupp_H_02.png" },
            { "psk:PresentationDirection == 'ns0000:TopToBottom'", "png/icon/03_Layout_nupp_V_01.png" },
            { "psk:PresentationDirection == 'ns0000:BottomToTop'", "png/icon/03_Layout_nupp_V_02.png" }
        };

        /// <summary>
        /// Six rows: three border values, each with both orientations. The Off rows point under
        /// png/New_AfterSep2016, while Frame and Line point under png/icon.
        /// </summary>
        static string[,] border = 
        {
            { "ns0000:JobNupBorder == 'ns0000:Off' && PhysicalOutputOrientation == 'Portrait'", "png/New_AfterSep2016/03_Layout/03_Layout_BorderOff_V_01.png" },
            { "ns0000:JobNupBorder == 'ns0000:Off' && PhysicalOutputOrientation == 'Landscape'", "png/New_AfterSep2016/03_Layout/03_Layout_BorderOff_H_01.png" },
            { "ns0000:JobNupBorder == 'ns0000:Frame' && PhysicalOutputOrientation == 'Landscape'", "png/icon/03_Layout_Frame_H_01.png" },
            { "ns0000:JobNupBorder == 'ns0000:Line' && PhysicalOutputOrientation == 'Landscape'", "png/icon/03_Layout_line_H_01.png" },
            { "ns0000:JobNupBorder == 'ns0000:Frame' && PhysicalOutputOrientation == 'Portrait'", "png/icon/03_Layout_Frame_V_01.png" },
            { "ns0000:JobNupBorder == 'ns0000:Line' && PhysicalOutputOrientation == 'Portrait'", "png/icon/03_Layout_line_V_01.png" }
        };

        /// <summary>
        /// Seven colour rows, each paired with its 06_Stamp_color image; the same seven paths serve
        /// the page-number colour table.
        /// </summary>
        static string[,] datetimecolor = 
        {
            { "ns0000:JobDateTimeColor == 'ns0000:Black'", "png/icon/06_Stamp_color_BK_01.png" },
            { "ns0000:JobDateTimeColor == 'ns0000:Red'", "png/icon/06_Stamp_color_R_01.png" },
            { "ns0000:JobDateTimeColor == 'ns0000:Green'", "png/icon/06_Stamp_color_G_01.png" },
            { "ns0000:JobDateTimeColor == 'ns0000:Blue'", "png/icon/06_Stamp_color_B_01.png" },
            { "ns0000:JobDateTimeColor == 'ns0000:Yellow'", "png/icon/06_Stamp_color_Y_01.png" },
            { "ns0000:JobDateTimeColor == 'ns0000:Magenta'", "png/icon/06_Stamp_color_M_01.png" },
            { "ns0000:JobDateTimeColor == 'ns0000:Cyan'", "png/icon/06_Stamp_color_C_01.png" }
        };

        /// <summary>
        /// Eighteen rows: nine positions with each orientation. The suffix _01 to _09 follows the
        /// order LEFTTOP, CENTERTOP, RIGHTTOP, then the CENTER row, then the BOTTOM row, left to
        /// right. Example: CENTER with Portrait gives 06_Stamp_position_V_05.png.
        /// </summary>
        static string[,] datetimeposition =
        {
            { "ns0000:JobDateTimePosition == 'ns0000:LEFTTOP' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_01.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:CENTERTOP' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_02.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:RIGHTTOP' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_03.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:LEFTCENTER' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_04.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:CENTER' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_05.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:RIGHTCENTER' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_06.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:LEFTBOTTOM' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_07.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:CENTERBOTTOM' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_08.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:RIGHTBOTTOM' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_09.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:LEFTTOP' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_01.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:CENTERTOP' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_02.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:RIGHTTOP' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_03.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:LEFTCENTER' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_04.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:CENTER' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_05.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:RIGHTCENTER' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_06.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:LEFTBOTTOM' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_07.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:CENTERBOTTOM' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_08.png" },
            { "ns0000:JobDateTimePosition == 'ns0000:RIGHTBOTTOM' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_09.png" }
        };

        /// <summary>
        /// Same seven colours and image paths as datetimecolor, keyed on the page-number colour
        /// feature.
        /// </summary>
        static string[,] pagenumbercolor = 
        {
            { "ns0000:JobPageNumberColor == 'ns0000:Black'", "png/icon/06_Stamp_color_BK_01.png" },
            { "ns0000:JobPageNumberColor == 'ns0000:Red'", "png/icon/06_Stamp_color_R_01.png" },
            { "ns0000:JobPageNumberColor == 'ns0000:Green'", "png/icon/06_Stamp_color_G_01.png" },
            { "ns0000:JobPageNumberColor == 'ns0000:Blue'", "png/icon/06_Stamp_color_B_01.png" },
            { "ns0000:JobPageNumberColor == 'ns0000:Yellow'", "png/icon/06_Stamp_color_Y_01.png" },
            { "ns0000:JobPageNumberColor == 'ns0000:Magenta'", "png/icon/06_Stamp_color_M_01.png" },
            { "ns0000:JobPageNumberColor == 'ns0000:Cyan'", "png/icon/06_Stamp_color_C_01.png" }
        };

        /// <summary>
        /// Same eighteen-cell grid and image numbering as datetimeposition, keyed on the
        /// page-number position feature.
        /// </summary>
        static string[,] pagenumberposition = 
        {
            { "ns0000:JobPageNumberPosition == 'ns0000:LEFTTOP' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_01.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:CENTERTOP' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_02.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:RIGHTTOP' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_03.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:LEFTCENTER' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_04.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:CENTER' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_05.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:RIGHTCENTER' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_06.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:LEFTBOTTOM' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_07.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:CENTERBOTTOM' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_08.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:RIGHTBOTTOM' && PhysicalOutputOrientation == 'Landscape'", "png/icon/06_Stamp_position_H_09.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:LEFTTOP' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_01.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:CENTERTOP' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_02.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:RIGHTTOP' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_03.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:LEFTCENTER' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_04.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:CENTER' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_05.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:RIGHTCENTER' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_06.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:LEFTBOTTOM' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_07.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:CENTERBOTTOM' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_08.png" },
            { "ns0000:JobPageNumberPosition == 'ns0000:RIGHTBOTTOM' && PhysicalOutputOrientation == 'Portrait'", "png/icon/06_Stamp_position_V_09.png" }
        };

        /// <summary>
        /// Four rows whose image suffixes _01 to _04 follow the row order.
        /// </summary>
        static string[,] copysecurityoption = 
        {
            { "ns0000:JobCopySecurityOption == 'ns0000:CopyProtect'", "png/icon/06_Stamp_copy_security_01.png" },
            { "ns0000:JobCopySecurityOption == 'ns0000:RepeatableStamp'", "png/icon/06_Stamp_copy_security_02.png" },
            { "ns0000:JobCopySecurityOption == 'ns0000:CopyGuard'", "png/icon/06_Stamp_copy_security_03.png" },
            { "ns0000:JobCopySecurityOption == 'ns0000:PasswordCopy'", "png/icon/06_Stamp_copy_security_04.png" }
        };

        /// <summary>
        /// Three rows numbered in reverse of the row order: P45 gives angle_03, None gives angle_02
        /// and M45 gives angle_01.
        /// </summary>
        static string[,] copysecuritytextangle = 
        {
            { "ns0000:JobCopyProtectTextAngle == 'ns0000:P45'", "png/icon/06_Stamp_copy_character_angle_03.png" },
            { "ns0000:JobCopyProtectTextAngle == 'ns0000:None'", "png/icon/06_Stamp_copy_character_angle_02.png" },
            { "ns0000:JobCopyProtectTextAngle == 'ns0000:M45'", "png/icon/06_Stamp_copy_character_angle_01.png" }
        };

        /// <summary>
        /// Three colours, Black, Magenta and Cyan, reusing the shared stamp colour images.
        /// </summary>
        static string[,] copysecuritycolor = 
        {
            { "ns0000:JobCopyProtectColor == 'ns0000:Black'", "png/icon/06_Stamp_color_BK_01.png" },
            { "ns0000:JobCopyProtectColor == 'ns0000:Magenta'", "png/icon/06_Stamp_color_M_01.png" },
            { "ns0000:JobCopyProtectColor == 'ns0000:Cyan'", "png/icon/06_Stamp_color_C_01.png" }
        };

        /// <summary>
        /// Composition1 gives character_over_02 and Composition2 gives character_over_01, the
        /// reverse of the row order.
        /// </summary>
        static string[,] copysecurityplacement =
        {
            { "ns0000:JobCopyProtectPlacement == 'ns0000:Composition1'", "png/icon/06_Stamp_copy_character_over_02.png" },
            { "ns0000:JobCopyProtectPlacement == 'ns0000:Composition2'", "png/icon/06_Stamp_copy_character_over_01.png" }
        };

        /// <summary>
        /// Effect1 gives unauthorized_01 and Effect2 gives unauthorized_02.
        /// </summary>
        static string[,] copysecurityeffect = 
        {
            { "ns0000:JobCopyProtectEffect == 'ns0000:Effect1'", "png/icon/06_Stamp_copy_unauthorized_01.png" },
            { "ns0000:JobCopyProtectEffect == 'ns0000:Effect2'", "png/icon/06_Stamp_copy_unauthorized_02.png" }
        };

        /// <summary>
        /// EMBOSSTEXT and EMBOSSBACKGROUND reuse the two unauthorized images from
        /// copysecurityeffect, in the same order.
        /// </summary>
        static string[,] copyprotectpattern = 
        {
            { "ns0000:JobCopyProtectPattern == 'ns0000:EMBOSSTEXT'", "png/icon/06_Stamp_copy_unauthorized_01.png" },
            { "ns0000:JobCopyProtectPattern == 'ns0000:EMBOSSBACKGROUND'", "png/icon/06_Stamp_copy_unauthorized_02.png" }
        };

        /// <summary>
        /// FRONT gives character_over_02 and BACK gives character_over_01, the same two images as
        /// copysecurityplacement.
        /// </summary>
        static string[,] copyprotectpatternoverwrite =
        {
            { "ns0000:JobCopyProtectPatternOverwrite == 'ns0000:FRONT'", "png/icon/06_Stamp_copy_character_over_02.png" },
            { "ns0000:JobCopyProtectPatternOverwrite == 'ns0000:BACK'", "png/icon/06_Stamp_copy_character_over_01.png" }
        };

        static string[,] copyprotectcolor = 
        {
            { "ns0000:JobCopyProtectColor == 'ns0000:Black'", "png/icon/06_Stamp_color_BK_01.png" },
            { "ns0000:JobCopyProtectColor == 'ns0000:Magenta'", "png/icon/06_Stamp_color_M_01.png" },
            { "ns0000:JobCopyProtectColor == 'ns0000:Cyan'", "png/icon/06_Stamp_color_C_01.png" }
        };

        /// <summary>
        /// Eight rows: PATTERN1 to PATTERN8 give copy_pattern_01 to _08 in the same order.
        /// </summary>
        static string[,] copyprotectbackpattern = 
        {
            { "ns0000:JobCopyProtectBackgroundPattern == 'ns0000:PATTERN1'", "png/icon/06_Stamp_copy_pattern_01.png" },
            { "ns0000:JobCopyProtectBackgroundPattern == 'ns0000:PATTERN2'", "png/icon/06_Stamp_copy_pattern_02.png" },
            { "ns0000:JobCopyProtectBackgroundPattern == 'ns0000:PATTERN3'", "png/icon/06_Stamp_copy_pattern_03.png" },
            { "ns0000:JobCopyProtectBackgroundPattern == 'ns0000:PATTERN4'", "png/icon/06_Stamp_copy_pattern_04.png" },
            { "ns0000:JobCopyProtectBackgroundPattern == 'ns0000:PATTERN5'", "png/icon/06_Stamp_copy_pattern_05.png" },
            { "ns0000:JobCopyProtectBackgroundPattern == 'ns0000:PATTERN6'", "png/icon/06_Stamp_copy_pattern_06.png" },
            { "ns0000:JobCopyProtectBackgroundPattern == 'ns0000:PATTERN7'", "png/icon/06_Stamp_copy_pattern_07.png" },
            { "ns0000:JobCopyProtectBackgroundPattern == 'ns0000:PATTERN8'", "png/icon/06_Stamp_copy_pattern_08.png" }
        };

        /// <summary>
        /// Three rows: JobHeader and CopyHeader give front cover images (_03 and _02), and
        /// CopyTrailer gives a back cover image.
        /// </summary>
        static string[,] seperatepage = 
        {
            { "ns0000:JobSeparatePageType == 'ns0000:JobHeader'", "png/icon/05_Cover_front_03.png" },
            { "ns0000:JobSeparatePageType == 'ns0000:CopyHeader'", "png/icon/05_Cover_front_02.png" },
            { "ns0000:JobSeparatePageType == 'ns0000:CopyTrailer'", "png/icon/05_Cover_back_02.png" }
        };

        /// <summary>
        /// Three rows: Off gives front_05, BLANK gives front_01 and PRINT gives front_02.
        /// </summary>
        static string[,] frontcover = 
        {
            { "ns0000:JobFCoverMode == 'ns0000:Off'", "png/New_AfterSep2016/05_cover/05_Cover_front_05.png" },
            { "ns0000:JobFCoverMode == 'ns0000:BLANK'", "png/New_AfterSep2016/05_cover/05_Cover_front_01.png" },
            { "ns0000:JobFCoverMode == 'ns0000:PRINT'", "png/New_AfterSep2016/05_cover/05_Cover_front_02.png" }
        };

        /// <summary>
        /// Same numbering as frontcover for the back cover: Off gives _05, BLANK _01 and PRINT _02.
        /// </summary>
        static string[,] backcover = 
        {
            { "ns0000:JobBCoverMode == 'ns0000:Off'", "png/New_AfterSep2016/05_cover/05_Cover_back_05.png" },
            { "ns0000:JobBCoverMode == 'ns0000:BLANK'", "png/New_AfterSep2016/05_cover/05_Cover_back_01.png" },
            { "ns0000:JobBCoverMode == 'ns0000:PRINT'", "png/New_AfterSep2016/05_cover/05_Cover_back_02.png" }
        };

        /// <summary>
        /// Two rows: Off gives OHP_off and BLANK gives OHP_on.
        /// </summary>
        static string[,] transparencyinterleave = 
        {
            { "ns0000:JobOHPInter == 'ns0000:Off'", "png/New_AfterSep2016/05_cover/05_Cover_OHP_off.png" },
            { "ns0000:JobOHPInter == 'ns0000:BLANK'", "png/New_AfterSep2016/05_cover/05_Cover_OHP_on.png" }
        };

        /// <summary>
        /// Fifteen colour rows. Unlike the other tables, the compared values carry no prefix
        /// ('Black', not 'ns0000:Black'). Maroon gives color_M_02 while Magenta gives color_M_01;
        /// the rest use their own letter or name.
        /// </summary>
        static string[,] perPageSettings = 
        {
            { "ns0000:JobPerPageSettingTabFontColor == 'Black'", "png/icon/06_Stamp_color_BK_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Silver'", "png/icon/06_Stamp_color_S_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Gray'", "png/icon/06_Stamp_color_Gray_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Maroon'", "png/icon/06_Stamp_color_M_02.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Red'", "png/icon/06_Stamp_color_R_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Purple'", "png/icon/06_Stamp_color_P_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Magenta'", "png/icon/06_Stamp_color_M_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Green'", "png/icon/06_Stamp_color_G_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Lime'", "png/icon/06_Stamp_color_L_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Olive'", "png/icon/06_Stamp_color_O_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Yellow'", "png/icon/06_Stamp_color_Y_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Navy'", "png/icon/06_Stamp_color_N_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Blue'", "png/icon/06_Stamp_color_B_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Teal'", "png/icon/06_Stamp_color_T_01.png" },
            { "ns0000:JobPerPageSettingTabFontColor == 'Cyan'", "png/icon/06_Stamp_color_C_01.png" }
        };

        static string[,] colorsettings = 
        {
            
        };

        /// <summary>
        /// Five rows, one quality image per matching type: Auto, Photo, Presentation, Custom and
        /// Disable.
        /// </summary>
        static string[,] colormatchingtype = 
        {
            { "ns0000:JobCOLORMATCHINGTYPE == 'ns0000:Auto'", "png/icon/07_Quality_auto_01.png" },
            { "ns0000:JobCOLORMATCHINGTYPE == 'ns0000:Photo'", "png/icon/07_Quality_photo_01.png" },
            { "ns0000:JobCOLORMATCHINGTYPE == 'ns0000:Presentation'", "png/icon/07_Quality_presen_01.png" },
            { "ns0000:JobCOLORMATCHINGTYPE == 'ns0000:Custom'", "png/icon/07_Quality_custom_01.png" },
            { "ns0000:JobCOLORMATCHINGTYPE == 'ns0000:Disable'", "png/icon/07_Quality_disable_01.png" }
        };

        /// <summary>
        /// Twelve rows: two modes times two orientations times three binding edges, each reading
        /// psk:DocumentBinding as well. Images sit under png/dialog; Parallel gives the
        /// shift_Parallel set and Auto the shift_reduction set, with _01, _02 and _03 for top, left
        /// and right. Example: Auto, Portrait and BindLeft give 03_Layout_shift_reduction_V_02.png.
        /// </summary>
        static string[,] shiftMode = 
        {
            { "ns0000:JobBSMode == 'ns0000:Parallel' && PhysicalOutputOrientation == 'Landscape' && psk:DocumentBinding == 'psk:BindTop'", "png/dialog/03_Layout_shift_Parallel_H_01.png" },
            { "ns0000:JobBSMode == 'ns0000:Parallel' && PhysicalOutputOrientation == 'Landscape' && psk:DocumentBinding == 'psk:BindLeft'", "png/dialog/03_Layout_shift_Parallel_H_02.png" },
            { "ns0000:JobBSMode == 'ns0000:Parallel' && PhysicalOutputOrientation == 'Landscape' && psk:DocumentBinding == 'psk:BindRight'", "png/dialog/03_Layout_shift_Parallel_H_03.png" },
            { "ns0000:JobBSMode == 'ns0000:Parallel' && PhysicalOutputOrientation == 'Portrait' && psk:DocumentBinding == 'psk:BindTop'", "png/dialog/03_Layout_shift_Parallel_V_01.png" },
            { "ns0000:JobBSMode == 'ns0000:Parallel' && PhysicalOutputOrientation == 'Portrait' && psk:DocumentBinding == 'psk:BindLeft'", "png/dialog/03_Layout_shift_Parallel_V_02.png" },
            { "ns0000:JobBSMode == 'ns0000:Parallel' && PhysicalOutputOrientation == 'Portrait' && psk:DocumentBinding == 'psk:BindRight'", "png/dialog/03_Layout_shift_Parallel_V_03.png" },

            { "ns0000:JobBSMode == 'ns0000:Auto' && PhysicalOutputOrientation == 'Landscape' && psk:DocumentBinding == 'psk:BindTop'", "png/dialog/03_Layout_shift_reduction_H_01.png" },
            { "ns0000:JobBSMode == 'ns0000:Auto' && PhysicalOutputOrientation == 'Landscape' && psk:DocumentBinding == 'psk:BindLeft'", "png/dialog/03_Layout_shift_reduction_H_02.png" },
            { "ns0000:JobBSMode == 'ns0000:Auto' && PhysicalOutputOrientation == 'Landscape' && psk:DocumentBinding == 'psk:BindRight'", "png/dialog/03_Layout_shift_reduction_H_03.png" },
            { "ns0000:JobBSMode == 'ns0000:Auto' && PhysicalOutputOrientation == 'Portrait' && psk:DocumentBinding == 'psk:BindTop'", "png/dialog/03_Layout_shift_reduction_V_01.png" },
            { "ns0000:JobBSMode == 'ns0000:Auto' && PhysicalOutputOrientation == 'Portrait' && psk:DocumentBinding == 'psk:BindLeft'", "png/dialog/03_Layout_shift_reduction_V_02.png" },
            { "ns0000:JobBSMode == 'ns0000:Auto' && PhysicalOutputOrientation == 'Portrait' && psk:DocumentBinding == 'psk:BindRight'", "png/dialog/03_Layout_shift_reduction_V_03.png" }
        };

        /// <summary>
        /// Twenty rows: five duplex values times two orientations times Off and On. For OneSided,
        /// TwoSidedLongEdge and TwoSidedShortEdge, Landscape gives an _H image and Portrait a _V
        /// image. For 'ns0000:On' and 'ns0000:Bl4in1' the letters swap. Example: Bl4in1, Landscape
        /// and On give center_staple_and_fold_on_V.png.
        /// </summary>
        static string[,] centerstaplefold = 
        {
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_H.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_V.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_H.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:OneSided' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_V.png" },

            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_H.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_V.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_H.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_V.png" },

            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_H.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_V.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_H.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedShortEdge' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_V.png" },

            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:On' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_V.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:On' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_H.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:On' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_V.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:On' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_H.png" },

            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_V.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:Off'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_off_H.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1' && PhysicalOutputOrientation == 'Landscape' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_V.png" },
            { "psk:JobDuplexAllDocumentsContiguously == 'ns0000:Bl4in1' && PhysicalOutputOrientation == 'Portrait' && ns0000:JobCStapleFold == 'ns0000:On'", "png/New_AfterSep2016/04_finish/04_Finish_center_staple_and_fold_on_H.png" }
        };

        /// <summary>
        /// Ten rows. AutoColor and Color share the color_01 image and Grayscale gives mono_01. The
        /// seven two-colour rows need both PageOutputColor == 'ns0000:On' and a JobTColorType
        /// value, so this feature's icon also depends on the two-colour type.
        /// </summary>
        static string[,] pageoutputcolor = 
        {
            { "psk:PageOutputColor == 'ns0000:AutoColor'", "png/New_AfterSep2016/07_quality/07_Quality_color_01.png" },
            { "psk:PageOutputColor == 'psk:Color'", "png/New_AfterSep2016/07_quality/07_Quality_color_01.png" },
            { "psk:PageOutputColor == 'psk:Grayscale'", "png/New_AfterSep2016/07_quality/07_Quality_mono_01.png" },
            { "psk:PageOutputColor == 'ns0000:On' && ns0000:JobTColorType == 'ns0000:BlackR'", "png/New_AfterSep2016/07_quality/07_Quality_2color_R.png" },
            { "psk:PageOutputColor == 'ns0000:On' && ns0000:JobTColorType == 'ns0000:BlackG'", "png/New_AfterSep2016/07_quality/07_Quality_2color_G.png" },
            { "psk:PageOutputColor == 'ns0000:On' && ns0000:JobTColorType == 'ns0000:BlackB'", "png/New_AfterSep2016/07_quality/07_Quality_2color_B.png" },
            { "psk:PageOutputColor == 'ns0000:On' && ns0000:JobTColorType == 'ns0000:BlackC'", "png/New_AfterSep2016/07_quality/07_Quality_2color_C.png" },
            { "psk:PageOutputColor == 'ns0000:On' && ns0000:JobTColorType == 'ns0000:BlackM'", "png/New_AfterSep2016/07_quality/07_Quality_2color_M.png" },
            { "psk:PageOutputColor == 'ns0000:On' && ns0000:JobTColorType == 'ns0000:BlackY'", "png/New_AfterSep2016/07_quality/07_Quality_2color_Y.png" },
            { "psk:PageOutputColor == 'ns0000:On' && ns0000:JobTColorType == 'ns0000:BlackCR'", "png/New_AfterSep2016/07_quality/07_Quality_2color_CR.png" }
        };

        /// <summary>
        /// Two rows: 'ns0000:Color' gives color_01 and 'ns0000:Grayscale' gives mono_01, the same
        /// files as the psk colour table.
        /// </summary>
        static string[,] inboxpageoutputcolor =
        {
            { "ns0000:DocumentKMSelectColor == 'ns0000:Color'", "png/New_AfterSep2016/07_quality/07_Quality_color_01.png" },
            { "ns0000:DocumentKMSelectColor == 'ns0000:Grayscale'", "png/New_AfterSep2016/07_quality/07_Quality_mono_01.png" }

        };

        /// <summary>
        /// Seven rows with the same images as the 'ns0000:On' rows of pageoutputcolor, keyed on
        /// JobTColorType alone and with no PageOutputColor test.
        /// </summary>
        static string[,] twocolor = 
        {
            { "ns0000:JobTColorType == 'ns0000:BlackR'", "png/New_AfterSep2016/07_quality/07_Quality_2color_R.png" },
            { "ns0000:JobTColorType == 'ns0000:BlackG'", "png/New_AfterSep2016/07_quality/07_Quality_2color_G.png" },
            { "ns0000:JobTColorType == 'ns0000:BlackB'", "png/New_AfterSep2016/07_quality/07_Quality_2color_B.png" },
            { "ns0000:JobTColorType == 'ns0000:BlackC'", "png/New_AfterSep2016/07_quality/07_Quality_2color_C.png" },
            { "ns0000:JobTColorType == 'ns0000:BlackM'", "png/New_AfterSep2016/07_quality/07_Quality_2color_M.png" },
            { "ns0000:JobTColorType == 'ns0000:BlackY'", "png/New_AfterSep2016/07_quality/07_Quality_2color_Y.png" },
            { "ns0000:JobTColorType == 'ns0000:BlackCR'", "png/New_AfterSep2016/07_quality/07_Quality_2color_CR.png" }
        };
    }
}
