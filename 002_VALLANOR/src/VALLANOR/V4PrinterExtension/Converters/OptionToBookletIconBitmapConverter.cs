/*
 * Chooses the booklet preview icon. Convert first asks the settings collection in values[0] to
 * recompute its derived orientation, paper size and binding length. It then reads orientation,
 * layout, duplex, binding, centre-staple and fold settings, letting a pending dictionary in
 * values[1] override most of them. When booklet layout is active, getBookletIconImage builds a
 * file name from orientation, binding, staple and fold, and getImage loads it through
 * BitmapManager into the returned DrawingGroup. The isBookletDriver flag, which Convert sets when
 * JobLayout is empty, chooses which binding value names the file. Any exception yields an unset
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VALLANOR.V4DriverCommonLib;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Converters
{
    public class OptionToBookletIconBitmapConverter : IMultiValueConverter
    {
        public const string IMAGE_RESOURCES_PATH = "pack://application:,,,/VALLANOR.V4PrinterExtension;component/Resources/";

        /// <summary>
        /// File names follow bookleticon_{H|V}_{fold|halffold|halffold_staple}_{1|2}.png. All share
        /// one folder and a (0,0) position, but getImage takes its offset from the caller rather
        /// than from this Position.
        /// </summary>
        Dictionary<string, ImageData> IMAGE_DATA = new Dictionary<string, ImageData>()
        {
            { "bookleticon_H_fold_1.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_H_fold_2.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_H_fold_staple_1.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_H_fold_staple_2.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_H_halffold_1.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_H_halffold_2.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_H_halffold_staple_1.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_H_halffold_staple_2.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_V_fold_1.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_V_fold_2.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_V_fold_staple_1.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_V_fold_staple_2.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_V_halffold_1.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_V_halffold_2.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_V_halffold_staple_1.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
            { "bookleticon_V_halffold_staple_2.png", new ImageData("png/New_AfterSep2016/view/viewicon/", new Point(0, 0)) },
        };

        /// <summary>
        /// Convert only ever sets this to true and never clears it. Once one conversion finds
        /// JobLayout empty, every later call on this instance takes the bookletBinding path.
        /// </summary>
        public bool isBookletDriver { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return DependencyProperty.UnsetValue;
            }

            PrintSettingsCollection driverProperties = values[0] as PrintSettingsCollection;

            Dictionary<string, string> TempSetting = null;
            try
            {
                // The length is checked first, so a single bound value leaves TempSetting null
                // instead of throwing.
                if (values.Count() > 1)
                {
                    TempSetting = values[1] as Dictionary<string, string>;
                }
            }
            catch
            {
            }
            
            if (driverProperties == null && TempSetting == null)
            {
                return DependencyProperty.UnsetValue;
            }
            
            try
            {
                // Without the derived PhysicalOutputOrientation entry no orientation can be read,
                // so the result is unset rather than an empty image.
                if (!driverProperties.SettingsList.ContainsKey("PhysicalOutputOrientation"))
                {
                    return DependencyProperty.UnsetValue;
                }

                // These run before any setting is read, so every read below, including
                // PhysicalOutputOrientation, sees the collection after its recompute steps.
                driverProperties.ComputePhysicalOutputOrientation();
                driverProperties.ComputePhysicalOutputPaperSize();
                driverProperties.ComputeBindingLength();

                string orientation = driverProperties.SettingsList["PhysicalOutputOrientation"].GetCurrentValue() as string;
                string PageContiguously = driverProperties.SettingsList["psk:JobNUpAllDocumentsContiguously"].GetCurrentValue() as string;
                string NupLayout = driverProperties.SettingsList["ns0000:JobLayout"].GetCurrentValue() as string;
                // An empty JobLayout switches to JobBooklet for the layout value and marks the
                // instance as a booklet driver. That in turn makes getBookletIconImage match on
                // bookletBinding instead of binding.
                if(string.IsNullOrEmpty(NupLayout))
                {
                    this.isBookletDriver = true;
                    NupLayout = driverProperties.SettingsList["ns0000:JobBooklet"].GetCurrentValue() as string;
                }
                // This is read with ToString rather than as string, so a null current value throws
                // here and the converter returns unset.
                string duplexType = driverProperties.SettingsList["psk:JobDuplexAllDocumentsContiguously"].GetCurrentValue().ToString();
                string bindingLocation = driverProperties.SettingsList["psk:DocumentBinding"].GetCurrentValue() as string;
                string pageBorder = driverProperties.SettingsList["ns0000:PageBlBorder"].GetCurrentValue() as string;
                // This starts equal to bindingLocation. Only this copy receives the orientation
                // default below, while bindingLocation keeps the raw value that the booklet-driver
                // path compares.
                string duplexBindingLocation = driverProperties.SettingsList["psk:DocumentBinding"].GetCurrentValue() as string;
                string presentationDirection = driverProperties.SettingsList["psk:PresentationDirection"].GetCurrentValue() as string;
                string nupBorder = driverProperties.SettingsList["ns0000:JobNupBorder"].GetCurrentValue() as string;
                string jobCStaple = driverProperties.SettingsList["ns0000:JobCStapleFold"].GetCurrentValue() as string;
                // A missing staple or fold value counts as Off, so the name-building comparisons
                // still match the Off branches.
                if(string.IsNullOrEmpty(jobCStaple))
                {
                    jobCStaple = "ns0000:Off";
                }
                string jobFolding = driverProperties.SettingsList["ns0000:JobFolding"].GetCurrentValue() as string;
                if(string.IsNullOrEmpty(jobFolding))
                {
                    jobFolding = "ns0000:Off";
                }

                DrawingGroup tempImage = new DrawingGroup();

                if(TempSetting != null)
                {
                    string orientationTemp = "";
                    // A missing PageOrientation key sets orientationTemp to null, which falls to
                    // the Landscape branch below.
                    TempSetting.TryGetValue("psk:PageOrientation", out orientationTemp);
                    TempSetting.TryGetValue("psk:JobNUpAllDocumentsContiguously", out PageContiguously);
                    // JobBooklet is consulted only when the dictionary has no JobLayout key at
                    // all. If neither key exists, NupLayout becomes null and no icon is drawn.
                    if (!TempSetting.TryGetValue("ns0000:JobLayout", out NupLayout))
                    {
                        TempSetting.TryGetValue("ns0000:JobBooklet", out NupLayout);
                    }
                    // A pending binding replaces both binding values. Without one, both keep the
                    // values read from the collection.
                    if (TempSetting.TryGetValue("psk:DocumentBinding", out bindingLocation)) duplexBindingLocation = bindingLocation;
                    // Each TryGetValue below sets its variable to null when the key is missing,
                    // discarding the collection's value.
                    TempSetting.TryGetValue("ns0000:PageBlBorder", out pageBorder);
                    TempSetting.TryGetValue("psk:PresentationDirection", out presentationDirection);
                    TempSetting.TryGetValue("ns0000:JobNupBorder", out nupBorder);
                    // A missing staple or fold key leaves null, which the next two lines turn back
                    // into Off.
                    TempSetting.TryGetValue("ns0000:JobCStapleFold", out jobCStaple);
                    TempSetting.TryGetValue("ns0000:JobFolding", out jobFolding);
                    if (string.IsNullOrEmpty(jobCStaple)) jobCStaple = "ns0000:Off";
                    if (string.IsNullOrEmpty(jobFolding)) jobFolding = "ns0000:Off";

                    // With a pending dictionary, orientation is recomputed from the paper
                    // orientation and the pages-per-sheet value, replacing the derived
                    // orientation. For example, Portrait with _4 gives Portrait, Landscape with _2
                    // gives Portrait, and Portrait with _2 or a missing value gives Landscape.
                    if (    (orientationTemp == "psk:Portrait" && (PageContiguously == "ns0000:_1" || PageContiguously == "ns0000:_4" || PageContiguously == "ns0000:_9" || PageContiguously == "ns0000:_16")) 
                        || (orientationTemp == "psk:Landscape" && (PageContiguously == "ns0000:_2" || PageContiguously == "ns0000:_6"))    )
                    {
                        orientation = "Portrait";
                    }
                    else
                    {
                        orientation = "Landscape";
                    }
                }

                
                //set default value when the option is not set
                if (string.IsNullOrEmpty(duplexBindingLocation))
                {
                    // Portrait defaults to BindLeft and Landscape to BindTop. Any other
                    // orientation string leaves the binding empty, so no icon name matches.
                    if (orientation == "Portrait")
                    {
                        duplexBindingLocation = "psk:BindLeft";
                    }
                    else if (orientation == "Landscape")
                    {
                        duplexBindingLocation = "psk:BindTop";
                    }
                }
                // One-sided and both two-sided duplex values force the layout Off, which
                // suppresses the icon. For example, psk:TwoSidedLongEdge gives an empty image even
                // with booklet layout on.
                if (duplexType == "psk:OneSided" || duplexType == "psk:TwoSidedShortEdge" || duplexType == "psk:TwoSidedLongEdge")
                {
                    NupLayout = "ns0000:Off";
                }
                                
                // Only Bl4in1 or On draws an icon. Any other layout, including null, returns an
                // empty DrawingImage rather than unset.
                if (NupLayout == "ns0000:Bl4in1" || NupLayout == "ns0000:On")
                {
                    // The defaulted duplexBindingLocation is passed as binding and the raw
                    // bindingLocation as bookletBinding. isBookletDriver decides which of the two
                    // is compared.
                    ImageDrawing imageA = getBookletIconImage(orientation, duplexBindingLocation, jobFolding, bindingLocation, jobCStaple);
                    if (imageA != null) tempImage.Children.Add(imageA);
                }
                
                return new DrawingImage(tempImage);
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Builds the name as bookleticon, then _H_ for Portrait or _V_ for Landscape, then a
        /// variant. Staple On gives halffold_staple. Staple Off gives fold when fold is Off, or
        /// halffold for HFOLDO or HFOLDOONE compared case-insensitively. BindLeft (Portrait) or
        /// BindTop (Landscape) adds suffix 1, and BindRight (Portrait only) adds suffix 2. For
        /// example, Portrait, BindRight, staple Off and fold ns0000:hfoldo give
        /// bookleticon_H_halffold_2.png. Every other combination returns null.
        /// </summary>
        private ImageDrawing getBookletIconImage(string orientation, string binding, string folding, string bookletBinding = "", string centerStapleFold = "")
        {
            string fileName = "bookleticon";

            //orientation Portrait or Landscape
            if (orientation == "Portrait")
            {
                //paper orientation
                fileName += "_H_";
                
                //in case of not booklet driver 
                if (!this.isBookletDriver)
                {
                    //output: portrait top binding
                    if (binding == "psk:BindLeft" && centerStapleFold == "ns0000:Off")
                    {
                        //folding
                        if (folding == "ns0000:Off")
                        {
                            //in case, the binding is topbinding and paper orientation is potrait, normal side
                            fileName += "fold_1.png";

                            // Every icon is drawn at offset (-35, 5), that is, 35 units left of
                            // and 5 below the group origin.
                            return getImage(fileName, new Point(-35, 5));
                        }
                        else if (string.Equals(folding, "ns0000:HFOLDO", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(folding, "ns0000:HFOLDOONE", StringComparison.OrdinalIgnoreCase))
                        {
                            //in case, the binding is topbinding and paper orientation is potrait, normal side
                            fileName += "halffold_1.png";

                            return getImage(fileName, new Point(-35, 5));
                        }
                    }
                    //output: portrait top binding and C-staple
                    else if (binding == "psk:BindLeft" && centerStapleFold == "ns0000:On")
                    {
                        //in case, the binding is topbinding and paper orientation is potrait, normal side
                        fileName += "halffold_staple_1.png";

                        return getImage(fileName, new Point(-35, 5));
                    }
                    //output: portrait left binding
                    if (binding == "psk:BindRight" && centerStapleFold == "ns0000:Off")
                    {
                        //folding
                        if (folding == "ns0000:Off")
                        {
                            //in case, the binding is leftbinding and paper orientation is potrait, normal side
                            fileName += "fold_2.png";

                            return getImage(fileName, new Point(-35, 5));
                        }
                        else if (string.Equals(folding, "ns0000:HFOLDO", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(folding, "ns0000:HFOLDOONE", StringComparison.OrdinalIgnoreCase))
                        {
                            //in case, the binding is leftbinding and paper orientation is potrait, normal side
                            fileName += "halffold_2.png";

                            return getImage(fileName, new Point(-35, 5));
                        }
                    }
                    //output: portrait left binding and C-Staple
                    else if (binding == "psk:BindRight" && centerStapleFold == "ns0000:On")
                    {
                        //in case, the binding is leftbinding and paper orientation is potrait, normal side
                        fileName += "halffold_staple_2.png";

                        return getImage(fileName, new Point(-35, 5));
                    }
                }
                //in case of booklet driver
                else
                {
                    //output: portrait top binding
                    if (bookletBinding == "psk:BindLeft" && centerStapleFold == "ns0000:Off")
                    {
                        //folding
                        if (folding == "ns0000:Off")
                        {
                            //in case, the binding is topbinding and paper orientation is potrait, normal side
                            fileName += "fold_1.png";

                            return getImage(fileName, new Point(-35, 5));
                        }
                        else if (string.Equals(folding, "ns0000:HFOLDO", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(folding, "ns0000:HFOLDOONE", StringComparison.OrdinalIgnoreCase))
                        {
                            //in case, the binding is topbinding and paper orientation is potrait, normal side
                            fileName += "halffold_1.png";

                            return getImage(fileName, new Point(-35, 5));
                        }
                    }
                    //output: portrait top binding and C-staple
                    else if (bookletBinding == "psk:BindLeft" && centerStapleFold == "ns0000:On")
                    {
                        //in case, the binding is topbinding and paper orientation is potrait, normal side
                        fileName += "halffold_staple_1.png";

                        return getImage(fileName, new Point(-35, 5));
                    }
                    //output: portrait left binding
                    else if (bookletBinding == "psk:BindRight" && centerStapleFold == "ns0000:Off")
                    {
                        //folding
                        if (folding == "ns0000:Off")
                        {
                            //in case, the binding is leftbinding and paper orientation is potrait, normal side
                            fileName += "fold_2.png";

                            return getImage(fileName, new Point(-35, 5));
                        }
                        else if (string.Equals(folding, "ns0000:HFOLDO", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(folding, "ns0000:HFOLDOONE", StringComparison.OrdinalIgnoreCase))
                        {
                            //in case, the binding is leftbinding and paper orientation is potrait, normal side
                            fileName += "halffold_2.png";

                            return getImage(fileName, new Point(-35, 5));
                        }
                    }
                    //output: portrait left binding and C-Staple
                    else if (bookletBinding == "psk:BindRight" && centerStapleFold == "ns0000:On")
                    {
                        //in case, the binding is leftbinding and paper orientation is potrait, normal side
                        fileName += "halffold_staple_2.png";

                        return getImage(fileName, new Point(-35, 5));
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                // Landscape compares only BindTop, so any other binding returns null and only the
                // suffix-1 names are built here.
                fileName += "_V_";

                // This is the same staple-then-fold order as Portrait, comparing binding, which is
                // the value defaulted in Convert.
                if (!this.isBookletDriver)
                {
                    if (binding == "psk:BindTop" && centerStapleFold == "ns0000:Off")
                    {
                        //folding
                        if (folding == "ns0000:Off")
                        {
                            fileName += "fold_1.png";
                            return getImage(fileName, new Point(-35, 5));
                        }
                        else if (string.Equals(folding, "ns0000:HFOLDO", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(folding, "ns0000:HFOLDOONE", StringComparison.OrdinalIgnoreCase))
                        {
                            fileName += "halffold_1.png";
                            return getImage(fileName, new Point(-35, 5));
                        }
                    }
                    else if (binding == "psk:BindTop" && centerStapleFold == "ns0000:On")
                    {
                        fileName += "halffold_staple_1.png";
                        return getImage(fileName, new Point(-35, 5));
                    }
                }
                else
                {
                    // The booklet-driver path compares the raw bindingLocation, which gets no
                    // orientation default, so an empty binding matches nothing here.
                    if (bookletBinding == "psk:BindTop" && centerStapleFold == "ns0000:Off")
                    {
                        //folding
                        if (folding == "ns0000:Off")
                        {
                            fileName += "fold_1.png";
                            return getImage(fileName, new Point(-35, 5));
                        }
                        else if (string.Equals(folding, "ns0000:HFOLDO", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(folding, "ns0000:HFOLDOONE", StringComparison.OrdinalIgnoreCase))
                        {
                            fileName += "halffold_1.png";
                            return getImage(fileName, new Point(-35, 5));
                        }
                    }
                    else if (bookletBinding == "psk:BindTop" && centerStapleFold == "ns0000:On")
                    {
                        fileName += "halffold_staple_1.png";
                        return getImage(fileName, new Point(-35, 5));
                    }
                }
            }

            // This is reached for any unmatched orientation, binding, staple or fold value.
            // Convert then adds nothing and returns an empty image.
            return null;
        }        
                
        /// <summary>
        /// Uses the caller's position rather than ImageData.Position. A name missing from
        /// IMAGE_DATA throws KeyNotFoundException, which Convert turns into unset.
        /// </summary>
        private ImageDrawing getImage(string imageName, Point position)
        {
            ImageData data = IMAGE_DATA[imageName];
            BitmapImage image = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);

            if (image != null)
            {
                // The rectangle takes the bitmap's pixel size, so the icon draws at one unit per
                // pixel whatever DPI the file records.
                ImageDrawing tempImageDrawing = new ImageDrawing(image, new Rect(position, new Size(image.PixelWidth, image.PixelHeight)));

                return tempImageDrawing;
            }
            else
            {
                // A null from BitmapManager gives no drawing, and Convert skips adding it.
                return null;
            }
        }
    }
}
