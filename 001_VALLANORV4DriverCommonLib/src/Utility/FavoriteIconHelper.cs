/*
 * Builds a small WPF preview icon for a saved set of print options by stacking bitmap layers into
 * one DrawingGroup. GenerateFavoriteIcon reads each option through GetFeatureValue, either from
 * the favorite's name-to-value map or from the live printer settings. It then normalises the
 * values (physical sheet orientation, booklet binding, default page order) and asks one get*
 * helper per layer for an ImageDrawing: paper, page content, binding, punch, staple, overlay,
 * watermark, N-up borders and page-number badges, and finally a duplex mask with an overleaf
 * strip. Every bitmap is found through the IMAGE_DATA table, which pairs a file name with its
 * resource folder and default position. Grayscale and two-color printing are shown by recolouring
 * each layer, and the source image is reused as an opacity mask so transparency survives the
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;
using Matrix = System.Drawing.Drawing2D.Matrix;
using FontStyle = System.Drawing.FontStyle;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    /// <summary>
    /// Holds one favorite's option values plus the current printer settings. GenerateFavoriteIcon
    /// can be called repeatedly on the same instance, and each call may replace CurrentSettingsList
    /// and may set isBookletDriver, so a result can depend on earlier calls.
    /// </summary>
    class FavoriteIconHelper
    {
        /// <summary>
        /// Base pack URI for every bitmap. Each lookup concatenates this base, the IMAGE_DATA
        /// folder and the file name, so the folders in that table must be relative and end with a
        /// slash.
        /// </summary>
        const string IMAGE_RESOURCES_PATH = "pack://application:,,,/VALLANOR.V4PrinterExtension;component/Resources/";

        /// <summary>
        /// Pixel size of the portrait and landscape paper drawing. getWatermark uses these as the
        /// size of the watermark bitmap outside booklet mode, for example 69 wide by 97 high for a
        /// Portrait sheet.
        /// </summary>
        static readonly System.Windows.Point size_paper_v = new System.Windows.Point(69, 97);
        static readonly System.Windows.Point size_paper_h = new System.Windows.Point(97, 69);
        /// <summary>
        /// Marker position for IMAGE_DATA entries whose placement always depends on binding or
        /// layout. Those images must be drawn through an overload that takes an explicit position,
        /// because the stored double.MinValue coordinates would put the image far outside the icon.
        /// </summary>
        static readonly System.Windows.Point offset_notuse = new System.Windows.Point(double.MinValue, double.MinValue);
        /// <summary>
        /// Paper images sit at the icon origin, and every other offset in this class is measured
        /// from that corner.
        /// </summary>
        static readonly System.Windows.Point offset_paper_v = new System.Windows.Point(0, 0);
        static readonly System.Windows.Point offset_paper_h = new System.Windows.Point(0, 0);
        /// <summary>
        /// Top-left corner of the printable page area on the paper, used for plain layout images,
        /// N-up lines and frames and the watermark. X and Y swap between portrait (14,12) and
        /// landscape (12,14) because the sheet is turned.
        /// </summary>
        static readonly System.Windows.Point offset_drawing_v = new System.Windows.Point(14, 12);
        static readonly System.Windows.Point offset_drawing_h = new System.Windows.Point(12, 14);
        static readonly System.Windows.Point offset_frame_v = new System.Windows.Point(0, 0);
        static readonly System.Windows.Point offset_frame_h = new System.Windows.Point(0, 0);
        /// <summary>
        /// Positions of the overleaf strip drawn for duplex, one per side. getDuplexImage picks the
        /// side opposite the binding, so BindLeft on a landscape sheet uses overleaf_H_right at
        /// (76,0) and BindTop on a portrait sheet uses overleaf_V_bottom at (0,76).
        /// </summary>
        static readonly System.Windows.Point offset_overleaf_h_bottom = new System.Windows.Point(0, 46);
        static readonly System.Windows.Point offset_overleaf_h_left = new System.Windows.Point(0, 0);
        static readonly System.Windows.Point offset_overleaf_h_right = new System.Windows.Point(76, 0);
        static readonly System.Windows.Point offset_overleaf_v_bottom = new System.Windows.Point(0, 76);
        static readonly System.Windows.Point offset_overleaf_v_left = new System.Windows.Point(0, 0);
        static readonly System.Windows.Point offset_overleaf_v_right = new System.Windows.Point(46, 0);
        /// <summary>
        /// Binding-edge image positions, reached through BindingImagePoints. Left and top stay at
        /// (6,6) in both orientations, while the right edge lies at X 116 on the wider landscape
        /// sheet and at X 86 on the portrait sheet.
        /// </summary>
        static readonly System.Windows.Point offset_bind_h_left = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_bind_h_right = new System.Windows.Point(116, 6);
        static readonly System.Windows.Point offset_bind_h_top = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_bind_v_left = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_bind_v_right = new System.Windows.Point(86, 6);
        static readonly System.Windows.Point offset_bind_v_top = new System.Windows.Point(6, 6);
        /// <summary>
        /// Margin image positions on a booklet spread. getBindingImageBooklet pairs (61,5) with
        /// Bind_ON_H_left on a portrait page and (5,61) with Bind_ON_V_top on a landscape page.
        /// </summary>
        static readonly System.Windows.Point offset_bind_booklet_h = new System.Windows.Point(61, 5);
        static readonly System.Windows.Point offset_bind_booklet_v = new System.Windows.Point(5, 61);
        /// <summary>
        /// Staple image positions per orientation and staple kind. getStapleImage passes no
        /// explicit position, so these IMAGE_DATA defaults decide where every staple is drawn.
        /// </summary>
        static readonly System.Windows.Point offset_staple_h_oblique_left = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_staple_h_oblique_right = new System.Windows.Point(107, 6);
        static readonly System.Windows.Point offset_staple_h_left = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_staple_h_right = new System.Windows.Point(116, 6);
        static readonly System.Windows.Point offset_staple_h_top = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_staple_h_left_0degrees = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_staple_h_right_0degrees = new System.Windows.Point(116, 6);
        /// <summary>
        /// Positions for the center staple fold image. getCenterStapleFold uses (61,6) with the H
        /// image and (6,61) with the V image, pairing them with orientation and booklet mode as
        /// described there.
        /// </summary>
        static readonly System.Windows.Point offset_stable_center_h = new System.Windows.Point(61, 6);
        static readonly System.Windows.Point offset_staple_v_oblique_left = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_staple_v_oblique_right = new System.Windows.Point(77, 6);
        static readonly System.Windows.Point offset_staple_v_left = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_staple_v_right = new System.Windows.Point(86, 6);
        static readonly System.Windows.Point offset_staple_v_top = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_staple_v_left_0degrees = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_staple_v_right_0degrees = new System.Windows.Point(86, 6);
        static readonly System.Windows.Point offset_stable_center_v = new System.Windows.Point(6, 61);
        /// <summary>
        /// Hole-punch positions, shared by the 2, 3 and 4 hole variants of the same edge.
        /// getPunchImage relies on these IMAGE_DATA defaults.
        /// </summary>
        static readonly System.Windows.Point offset_punch_v_top = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_punch_v_left = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_punch_v_right = new System.Windows.Point(86, 6);
        static readonly System.Windows.Point offset_punch_h_top = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_punch_h_left = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_punch_h_right = new System.Windows.Point(116, 6);
        /// <summary>
        /// Where booklet-mode layers go according to binding: right (6,6), left (68,6), top (6,68).
        /// Bottom (12,12) is used only by getBookletBorderImage for the BottomBind page type.
        /// </summary>
        static readonly System.Windows.Point offset_booklet_right = new System.Windows.Point(6, 6);
        static readonly System.Windows.Point offset_booklet_left = new System.Windows.Point(68, 6);
        static readonly System.Windows.Point offset_booklet_top = new System.Windows.Point(6, 68);
        static readonly System.Windows.Point offset_booklet_bottom = new System.Windows.Point(12, 12);
        /// <summary>
        /// Positions of the page-1 badge when N-up is off: one for plain paper and three for
        /// booklet spreads, chosen by binding in getNUpOffPageLabel1.
        /// </summary>
        static readonly System.Windows.Point offset_label1_nupoff_bookletoff = new System.Windows.Point(17, 19);
        static readonly System.Windows.Point offset_label1_nupoff_bookleton_left = new System.Windows.Point(80, 60);
        static readonly System.Windows.Point offset_label1_nupoff_bookleton_right = new System.Windows.Point(20, 60);
        static readonly System.Windows.Point offset_label1_nupoff_bookleton_top = new System.Windows.Point(35, 100);

        /// <summary>
        /// Maps each image file name to its resource folder and default position. getImage looks
        /// entries up by exact file name with the default case-sensitive comparer, so names built
        /// by concatenation elsewhere, such as Bind_ON_H_left.png, must match a key character for
        /// character; otherwise the indexer throws KeyNotFoundException, which GenerateFavoriteIcon
        /// turns into a null icon. Entries holding offset_notuse need an explicit position from the
        /// caller.
        /// </summary>
        private Dictionary<string, ImageData> IMAGE_DATA = new Dictionary<string, ImageData>()
        {
            //Paper
            { "paper_V.png", new ImageData("png/New_AfterSep2016/view/paper_v/",   offset_paper_v) },
            { "paper_H.png", new ImageData("png/New_AfterSep2016/view/paper_h/",   offset_paper_h) },
            { "paper_booklet_V.png", new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_paper_v) },
            { "paper_booklet_H.png", new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_paper_h) },
            { "overleaf_booklet_H_left.png", new ImageData("png/New_AfterSep2016/view/booklet_h/",   new System.Windows.Point(0, 63)) },
            { "overleaf_booklet_H_right.png", new ImageData("png/New_AfterSep2016/view/booklet_h/",   new System.Windows.Point(94, 63))  },
            { "overleaf_booklet_V_bottom.png", new ImageData("png/New_AfterSep2016/view/booklet_v/",   new System.Windows.Point(63, 94)) },
            { "overleaf_booklet_V_top.png", new ImageData("png/New_AfterSep2016/view/booklet_v/",   new System.Windows.Point(63, 0))  },

            { "layout_booklet_V_1in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_1in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_2in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_2in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_4in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_4in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_6in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_6in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_9in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_9in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_16in1.png",  new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_16in1.png",  new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "overlay_frame_V.png", new ImageData("png/page_v/",   new System.Windows.Point(12,12)) },
            { "overlay_frame_H.png", new ImageData("png/page_h/",   new System.Windows.Point(12, 12)) },

            { "layout_booklet_V_1in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_1in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_2in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_2in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_4in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_4in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_6in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_6in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_9in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_9in1_B.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_16in1_B.png",  new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_16in1_B.png",  new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},

            { "layout_booklet_V_1in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_1in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_2in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_2in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_4in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_4in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_6in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_6in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_9in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_9in1_S.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "layout_booklet_V_16in1_S.png",  new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "layout_booklet_H_16in1_S.png",  new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},

            { "layout_V_1in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_1in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_2in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_2in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_4in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_4in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_6in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_6in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_9in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_9in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_16in1.png",  new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_16in1.png",  new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},

            { "layout_V_1in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_1in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_2in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_2in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_4in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_4in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_6in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_6in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_9in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_9in1_B.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},
            { "layout_V_16in1_B.png",  new ImageData("png/New_AfterSep2016/view/page_v/",   offset_drawing_v )},
            { "layout_H_16in1_B.png",  new ImageData("png/New_AfterSep2016/view/page_h/",   offset_drawing_h )},

            { "layout_V_1in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_v/",  offset_drawing_v )},
            { "layout_H_1in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_h/",  offset_drawing_h )},
            { "layout_V_2in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_v/",  offset_drawing_v )},
            { "layout_H_2in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_h/",  offset_drawing_h )},
            { "layout_V_4in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_v/",  offset_drawing_v )},
            { "layout_H_4in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_h/",  offset_drawing_h )},
            { "layout_V_6in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_v/",  offset_drawing_v )},
            { "layout_H_6in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_h/",  offset_drawing_h )},
            { "layout_V_9in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_v/",  offset_drawing_v )},
            { "layout_H_9in1_S.png",   new ImageData("png/New_AfterSep2016/view/page_h/",  offset_drawing_h )},
            { "layout_V_16in1_S.png",  new ImageData("png/New_AfterSep2016/view/page_v/",  offset_drawing_v )},
            { "layout_H_16in1_S.png",  new ImageData("png/New_AfterSep2016/view/page_h/",  offset_drawing_h )},

            { "line_booklet_V_2in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "line_booklet_H_2in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "line_booklet_V_4in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "line_booklet_H_4in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "line_booklet_V_6in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "line_booklet_H_6in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "line_booklet_V_9in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "line_booklet_H_9in1.png",   new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "line_booklet_V_16in1.png",  new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "line_booklet_H_16in1.png",  new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},

            { "frame_booklet_V.png",  new ImageData("png/New_AfterSep2016/view/booklet_v/",   offset_notuse )},
            { "frame_booklet_H.png",  new ImageData("png/New_AfterSep2016/view/booklet_h/",   offset_notuse )},
            { "line_V_2in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_notuse )},
            { "line_H_2in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_notuse )},
            { "line_V_4in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_notuse )},
            { "line_H_4in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_notuse )},
            { "line_V_6in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_notuse )},
            { "line_H_6in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_notuse )},
            { "line_V_9in1.png",   new ImageData("png/New_AfterSep2016/view/page_v/",   offset_notuse )},
            { "line_H_9in1.png",   new ImageData("png/New_AfterSep2016/view/page_h/",   offset_notuse )},
            { "line_V_16in1.png",  new ImageData("png/New_AfterSep2016/view/page_v/",   offset_notuse )},
            { "line_H_16in1.png",  new ImageData("png/New_AfterSep2016/view/page_h/",   offset_notuse )},

            { "frame_V.png",  new ImageData("png/New_AfterSep2016/view/page_v/",   offset_notuse )},
            { "frame_H.png",  new ImageData("png/New_AfterSep2016/view/page_h/",   offset_notuse )},

            { "number_1.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_2.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_3.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_4.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_5.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_6.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_7.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_9.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_13.png",  new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},
            { "number_16.png", new ImageData("png/New_AfterSep2016/view/number/",   offset_notuse )},

            { "poster_V_2x2.png", new ImageData("png/New_AfterSep2016/view/paper_v/",   offset_paper_v) },
            { "poster_V_3x3.png", new ImageData("png/New_AfterSep2016/view/paper_v/",   offset_paper_v) },
            { "poster_V_4x4.png", new ImageData("png/New_AfterSep2016/view/paper_v/",   offset_paper_v) },
            { "poster_H_2x2.png", new ImageData("png/New_AfterSep2016/view/paper_h/",   offset_paper_h) },
            { "poster_H_3x3.png", new ImageData("png/New_AfterSep2016/view/paper_h/",   offset_paper_h) },
            { "poster_H_4x4.png", new ImageData("png/New_AfterSep2016/view/paper_h/",   offset_paper_h) },
            { "poster_V_2x2_line.png", new ImageData("png/New_AfterSep2016/view/paper_v/",   new System.Windows.Point(0, 0)) },
            { "poster_V_3x3_line.png", new ImageData("png/New_AfterSep2016/view/paper_v/",   new System.Windows.Point(0, 0)) },
            { "poster_V_4x4_line.png", new ImageData("png/New_AfterSep2016/view/paper_v/",   new System.Windows.Point(0, 0)) },
            { "poster_H_2x2_line.png", new ImageData("png/New_AfterSep2016/view/paper_h/",   new System.Windows.Point(0, 0)) },
            { "poster_H_3x3_line.png", new ImageData("png/New_AfterSep2016/view/paper_h/",   new System.Windows.Point(0, 0)) },
            { "poster_H_4x4_line.png", new ImageData("png/New_AfterSep2016/view/paper_h/",   new System.Windows.Point(0, 0)) },

            { "overleaf_H_bottom.png",  new ImageData("png/New_AfterSep2016/view/paper_h/", offset_overleaf_h_bottom) },
            { "overleaf_H_left.png",    new ImageData("png/New_AfterSep2016/view/paper_h/", offset_overleaf_h_left) },
            { "overleaf_H_right.png",   new ImageData("png/New_AfterSep2016/view/paper_h/", offset_overleaf_h_right) },
            { "overleaf_V_bottom.png",  new ImageData("png/New_AfterSep2016/view/paper_v/", offset_overleaf_v_bottom) },
            { "overleaf_V_left.png",    new ImageData("png/New_AfterSep2016/view/paper_v/", offset_overleaf_v_left) },
            { "overleaf_V_right.png",   new ImageData("png/New_AfterSep2016/view/paper_v/", offset_overleaf_v_right) },

            { "mask_V_bottom.png",   new ImageData("png/New_AfterSep2016/view/paper_v/alpha_mask/", new System.Windows.Point(0, 0)) },
            { "mask_V_left.png",     new ImageData("png/New_AfterSep2016/view/paper_v/alpha_mask/", new System.Windows.Point(0, 0)) },
            { "mask_V_right.png",    new ImageData("png/New_AfterSep2016/view/paper_v/alpha_mask/", new System.Windows.Point(0, 0)) },
            { "mask_H_bottom.png",   new ImageData("png/New_AfterSep2016/view/paper_h/alpha_mask/", new System.Windows.Point(0, 0)) },
            { "mask_H_left.png",     new ImageData("png/New_AfterSep2016/view/paper_h/alpha_mask/", new System.Windows.Point(0, 0)) },
            { "mask_H_right.png",    new ImageData("png/New_AfterSep2016/view/paper_h/alpha_mask/", new System.Windows.Point(0, 0)) },

            { "Bind_H_top.png",     new ImageData("png/New_AfterSep2016/view/paper_h/", offset_notuse) },
            { "Bind_H_left.png",    new ImageData("png/New_AfterSep2016/view/paper_h/", offset_notuse) },
            { "Bind_H_right.png",   new ImageData("png/New_AfterSep2016/view/paper_h/", offset_notuse) },
            { "Bind_V_top.png",     new ImageData("png/New_AfterSep2016/view/paper_v/", offset_notuse) },
            { "Bind_V_left.png",    new ImageData("png/New_AfterSep2016/view/paper_v/", offset_notuse) },
            { "Bind_V_right.png",   new ImageData("png/New_AfterSep2016/view/paper_v/", offset_notuse) },

            { "Bind_ON_H_top.png",     new ImageData("png/New_AfterSep2016/view/paper_h/", offset_notuse) },
            { "Bind_ON_H_left.png",    new ImageData("png/New_AfterSep2016/view/paper_h/", offset_notuse) },
            { "Bind_ON_H_right.png",   new ImageData("png/New_AfterSep2016/view/paper_h/", offset_notuse) },
            { "Bind_ON_V_top.png",     new ImageData("png/New_AfterSep2016/view/paper_v/", offset_notuse) },
            { "Bind_ON_V_left.png",    new ImageData("png/New_AfterSep2016/view/paper_v/", offset_notuse) },
            { "Bind_ON_V_right.png",   new ImageData("png/New_AfterSep2016/view/paper_v/", offset_notuse) },

            //Staple
            { "staple_H_oblique_left.png",      new ImageData("png/New_AfterSep2016/view/paper_h/", offset_staple_h_oblique_left)       },
            { "staple_H_oblique_right.png",     new ImageData("png/New_AfterSep2016/view/paper_h/", offset_staple_h_oblique_right)      },
            { "staple_H_left.png",              new ImageData("png/New_AfterSep2016/view/paper_h/", offset_staple_h_left)               },
            { "staple_H_right.png",             new ImageData("png/New_AfterSep2016/view/paper_h/", offset_staple_h_right)              },
            { "staple_H_top.png",               new ImageData("png/New_AfterSep2016/view/paper_h/", offset_staple_h_top)                },
            { "staple_H_left_0degrees.png",     new ImageData("png/New_AfterSep2016/view/paper_h/", offset_staple_h_left_0degrees)      },
            { "staple_H_right_0degrees.png",    new ImageData("png/New_AfterSep2016/view/paper_h/", offset_staple_h_right_0degrees)     },
            { "staple_V_oblique_left.png",      new ImageData("png/New_AfterSep2016/view/paper_v/", offset_staple_v_oblique_left)       },
            { "staple_V_oblique_right.png",     new ImageData("png/New_AfterSep2016/view/paper_v/", offset_staple_v_oblique_right)      },
            { "staple_V_left.png",              new ImageData("png/New_AfterSep2016/view/paper_v/", offset_staple_v_left)               },
            { "staple_V_right.png",             new ImageData("png/New_AfterSep2016/view/paper_v/", offset_staple_v_right)              },
            { "staple_V_top.png",               new ImageData("png/New_AfterSep2016/view/paper_v/", offset_staple_v_top)                },
            { "staple_V_left_0degrees.png",     new ImageData("png/New_AfterSep2016/view/paper_v/", offset_staple_v_left_0degrees)      },
            { "staple_V_right_0degrees.png",    new ImageData("png/New_AfterSep2016/view/paper_v/", offset_staple_v_right_0degrees)     },

            //Punch
            { "punch_V_top_2.png",      new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_top)           },
            { "punch_V_left_2.png",     new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_left)          },
            { "punch_V_right_2.png",    new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_right)         },
            { "punch_V_top_3.png",      new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_top)           },
            { "punch_V_left_3.png",     new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_left)          },
            { "punch_V_right_3.png",    new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_right)         },
            { "punch_V_top_4.png",      new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_top)           },
            { "punch_V_left_4.png",     new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_left)          },
            { "punch_V_right_4.png",    new ImageData("png/New_AfterSep2016/view/paper_v/", offset_punch_v_right)         },
            { "punch_H_top_2.png",      new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_top)           },
            { "punch_H_left_2.png",     new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_left)          },
            { "punch_H_right_2.png",    new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_right)         },
            { "punch_H_top_3.png",      new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_top)           },
            { "punch_H_left_3.png",     new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_left)          },
            { "punch_H_right_3.png",    new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_right)         },
            { "punch_H_top_4.png",      new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_top)           },
            { "punch_H_left_4.png",     new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_left)          },
            { "punch_H_right_4.png",    new ImageData("png/New_AfterSep2016/view/paper_h/", offset_punch_h_right)         },

            //ColorSetting
            { "07_Quality_text_01.png",     new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
            { "07_Quality_photo_01.png",    new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
            { "07_Quality_dtp_01.png",      new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
            { "07_Quality_web_01.png",      new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
            { "07_Quality_cad_01.png",      new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
            { "07_Quality_auto_01.png",     new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
            { "07_Quality_presen_01.png",   new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
            { "07_Quality_custom_01.png",   new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
            { "07_Quality_disable_01.png",  new ImageData("png/icon/",  new System.Windows.Point(-25,4)) },
        };

        /// <summary>
        /// Binding image positions keyed by orientation letter and side, such as V_right. The keys
        /// match the posName string that getBindingImage builds next to the file name.
        /// </summary>
        private static readonly Dictionary<string, System.Windows.Point> BindingImagePoints = new Dictionary<string, System.Windows.Point>()
        {
            { "H_left"  ,  offset_bind_h_left },
            { "H_right" ,  offset_bind_h_right },
            { "H_top"   ,  offset_bind_h_top  },
            { "V_left"  ,  offset_bind_v_left },
            { "V_right" ,  offset_bind_v_right },
            { "V_top"   ,  offset_bind_v_top  }
        };

        /// <summary>
        /// Set to true by GenerateFavoriteIcon when the JobLayout feature is empty. This class
        /// never sets it back to false. getDuplexImage reads it so that a bottom-bound booklet can
        /// show a top overleaf.
        /// </summary>
        public bool isBookletDriver { get; set; }
        /// <summary>
        /// Option-name to value map of the favorite. GetFeatureValue reads it whenever it is told
        /// not to use the current settings.
        /// </summary>
        public Dictionary<string, string> FavoriteFeatureValues { get; set; }
        /// <summary>
        /// Live printer settings. GenerateFavoriteIcon replaces this whenever it receives a
        /// non-null collection, and GetFeatureValue reads it when useCurrentSettings is true.
        /// </summary>
        public PrinterSettingDictionary CurrentSettingsList { get; set; }
        /// <summary>
        /// Minimum difference between any two RGB channels for a pixel or watermark color to count
        /// as colored in two-color mode. For example (120,100,95) has R-B = 25, R-G = 20 and B-G =
        /// 5, all under 30, so it is treated as neutral and left unchanged.
        /// </summary>
        int TwoColorThreshold = 30;

        /// <summary>
        /// Requires a non-null list. ToDictionary throws ArgumentException when two features share
        /// a Name, so each feature name may appear only once.
        /// </summary>
        public FavoriteIconHelper(List<JSONFavSettingFeature> FavSettingsFeatureList, PrinterSettingDictionary SettingsList)
        {
            FavoriteFeatureValues = FavSettingsFeatureList.ToDictionary(x => x.Name, x => x.Value);
            // Kept for the PhysicalOutputOrientation check and for GetFeatureValue calls that use
            // current settings; GenerateFavoriteIcon may replace it later.
            CurrentSettingsList = SettingsList;
        }

        /// <summary>
        /// Replaces the whole favorite map, so a feature absent from the new list falls back to its
        /// default in later GetFeatureValue calls. If two features share a name, ToDictionary
        /// throws before the assignment, so the previous map stays in place.
        /// </summary>
        public void UpdateFavoriteFeatureValues(List<JSONFavSettingFeature> FavSettingsFeatureList)
        {
            try
            {
                FavoriteFeatureValues = FavSettingsFeatureList.ToDictionary(x => x.Name, x => x.Value);
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Returns the preview as a DrawingImage whose children are painted in the order they are
        /// added, so each later layer covers earlier ones. UseCurrentPrintSettings reads every
        /// option except the paper orientation from the live settings instead of the favorite map.
        /// isDefault forces the orientation's default binding and adjusts duplex. Any exception
        /// inside the try makes the method return null instead of an icon; causes include a null
        /// CurrentSettingsList, an absent IMAGE_DATA key and an unparsable watermark number.
        /// </summary>
        public DrawingImage GenerateFavoriteIcon(PrinterSettingDictionary CurrentSettingsCollection, bool UseCurrentPrintSettings = false, bool isDefault = false)
        {
            // A null argument keeps the collection from the constructor or from a previous call.
            if (CurrentSettingsCollection != null)
            {
                CurrentSettingsList = CurrentSettingsCollection;
            }

            try
            {
                // When the settings have no PhysicalOutputOrientation entry, a fixed portrait
                // placeholder is returned and no option value is read.
                if (!CurrentSettingsList.ContainsKey("PhysicalOutputOrientation"))
                {
                    return ConvertDummyPreviewPane();
                }

                // 基本の向き
                string paper_orientation_value = GetFeatureValue("psk:PageOrientation", "psk:Portrait", true);
                // 縮小／拡大の向き
                string combination_value = GetFeatureValue("psk:JobNUpAllDocumentsContiguously", "ns0000:_1", UseCurrentPrintSettings);
                // The paper orientation is read with useCurrentSettings true whatever
                // UseCurrentPrintSettings says, while the N-up value follows the flag. The two are
                // combined into the orientation of the printed sheet, for example psk:Portrait
                // with ns0000:_2 gives Landscape.
                string orientation = ComputePhysicalOutputOrientation(paper_orientation_value, combination_value);

                // Portrait sheets default to left binding and landscape sheets to top binding.
                string default_binding = orientation == "Portrait" ? "psk:BindLeft" : "psk:BindTop";
                // With isDefault the stored binding is ignored entirely and the orientation
                // default is used.
                string binding_value = isDefault ? default_binding : GetFeatureValue("psk:DocumentBinding", default_binding, UseCurrentPrintSettings);
                // Duplex defaults to short-edge two-sided. With no stored value, the duplex step
                // further down therefore forces booklet layers off and draws the mask and
                // overleaf.
                string duplex_value = GetFeatureValue("psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedShortEdge", UseCurrentPrintSettings);

                // For a default icon, a landscape sheet with long-edge duplex and left or right
                // binding is shown as short-edge duplex instead.
                if (isDefault && orientation == "Landscape" && duplex_value == "psk:TwoSidedLongEdge"
                    && (binding_value == "psk:BindLeft" || binding_value == "psk:BindRight"))
                {
                    duplex_value = "psk:TwoSidedShortEdge";
                }
                //print color
                string defaultPrintColor;
                // The color default depends on the printer type: mono printers fall back to
                // grayscale and the others to auto color. GetFeatureValue returns this default
                // only when the option is absent from the chosen source.
                if (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Mono)
                {
                    defaultPrintColor = "psk:Grayscale";
                }
                else
                {
                    defaultPrintColor = "ns0000:AutoColor";
                }
                // This value selects the recolouring of most layers: psk:Grayscale converts to
                // gray, ns0000:On applies the two-color correction, and anything else draws the
                // original colors.
                string print_color_value = GetFeatureValue("psk:PageOutputColor", defaultPrintColor, UseCurrentPrintSettings);
                string combination_type = GetFeatureValue("ns0000:JobLayout", "", UseCurrentPrintSettings);
                // An empty JobLayout means booklet mode comes from JobBooklet instead. The flag is
                // recorded for getDuplexImage, and the combination type is re-read from that
                // feature.
                if (string.IsNullOrEmpty(combination_type))
                {
                    this.isBookletDriver = true;

                    // JobBooklet is also read with an empty default, so when neither feature is
                    // present the combination type stays empty until the duplex step below.
                    combination_type = GetFeatureValue("ns0000:JobBooklet", "", UseCurrentPrintSettings);
                }
                // Booklet mode is recognised by either ns0000:Bl4in1 or ns0000:On. In that case
                // the binding is coerced to an edge a booklet spread supports, for example a
                // portrait BindTop becomes BindLeft.
                if (!String.IsNullOrEmpty(combination_type) && combination_type == "ns0000:Bl4in1" || combination_type == "ns0000:On")
                {
                    binding_value = ComputeBookletBinding(orientation, binding_value);
                }

                //Job Booklet::PageType, PageBorderType
                string pageType = GetFeatureValue("ns0000:PageBlType", "ns0000:RightBind", UseCurrentPrintSettings);
                // The page type decides where getBookletBorderImage places its frame, and
                // getDuplexImage checks it for ns0000:BottomBind. The border option gates the
                // booklet border layer further down.
                string pageBorderType = GetFeatureValue("ns0000:PageBlBorder", "ns0000:Off", UseCurrentPrintSettings);


                // Both default to psk:None, which matches no branch in getStapleImage or
                // getPunchImage, so no staple or punch image is added.
                string staple_value = GetFeatureValue("psk:JobStapleAllDocuments", "psk:None", UseCurrentPrintSettings);
                string punch_value = GetFeatureValue("psk:JobHolePunch", "psk:None", UseCurrentPrintSettings);
                //Exposure Setting
                string exposureSetting = GetFeatureValue("ns0000:JobExposure", null, UseCurrentPrintSettings);
                //Color Matching Setting
                if (exposureSetting == null)
                {
                    string colorMatchingSetting = GetFeatureValue("ns0000:JobCOLORMATCHINGTYPE", null, UseCurrentPrintSettings);
                }
                // Poster, poster margin and overlay values. An empty stored value is replaced by
                // its default further down, because later code compares these against exact
                // strings.
                string poster = GetFeatureValue("psk:PagePoster", "ns0000:_1", UseCurrentPrintSettings);
                string postermargin = GetFeatureValue("ns0000:PagePostMargin", "ns0000:Off", UseCurrentPrintSettings);
                string overlay = GetFeatureValue("ns0000:JobOverlayPrint", "ns0000:Off", UseCurrentPrintSettings);
                // Root group. Children are painted in insertion order, so the order of the Add
                // calls below is the stacking order of the icon.
                DrawingGroup group = new DrawingGroup();

                // The default page order depends on orientation, N-up count and binding, and it
                // can be an empty string. In that case no N-up page badge matches unless an order
                // is stored in the chosen source.
                string defaultDirection = ComputeDefaultDirection(orientation, combination_value, binding_value);
                // 「面順」
                string direction_value = GetFeatureValue("psk:PresentationDirection", defaultDirection, UseCurrentPrintSettings);
                // ns0000:Line draws only the dividing lines between N-up cells, while ns0000:Frame
                // draws the lines and the outer frame as well.
                string borderValue = GetFeatureValue("ns0000:JobNupBorder", "ns0000:Off", UseCurrentPrintSettings);
                // Two-color pair, default ns0000:BlackR. It changes images only when the print
                // color is ns0000:On.
                string twoColor = GetFeatureValue("ns0000:JobTColorType", "ns0000:BlackR", UseCurrentPrintSettings);

                string zoom = GetFeatureValue("ns0000:PageScaling", "ns0000:Auto", UseCurrentPrintSettings);    // Auto(no scaling) / Manual
                // Kept as a string and parsed by getColorImage; a value that is not an integer
                // parses as 0 there.
                string zoomScale = GetFeatureValue("ns0000:PageScalingVal", "100", UseCurrentPrintSettings); // 25 - 400

                string centerStapleFold = GetFeatureValue("ns0000:JobCStapleFold", "ns0000:Off", UseCurrentPrintSettings);
                string foldingType = GetFeatureValue("ns0000:JobFolding", "ns0000:Off", UseCurrentPrintSettings);
                // Any value other than exactly ns0000:Off selects the Bind_ON_ images on a plain
                // sheet. Booklet spreads draw a margin image only for exactly ns0000:On.
                string bindingMargin = GetFeatureValue("ns0000:JobBindShift", "ns0000:Off", UseCurrentPrintSettings);

                // The manual zoom is compared with this fixed 100. A scale above 100 picks the
                // enlarged _B layout image and a scale below 100 picks the reduced _S one.
                int computed_autozoom = 100;
                // Empty values are normalised here because later checks compare exact strings. An
                // empty poster, for example, would otherwise skip both the booklet and the plain
                // paper background.
                if (String.IsNullOrEmpty(poster))
                {
                    poster = "ns0000:_1";
                }

                if (String.IsNullOrEmpty(postermargin))
                {
                    postermargin = "ns0000:Off";
                }

                // An empty binding falls back to the orientation default. If orientation is
                // neither value the binding stays empty and the binding helpers return null.
                if (String.IsNullOrEmpty(binding_value))
                {
                    if (orientation == "Portrait")
                    {
                        binding_value = "psk:BindLeft";
                    }
                    else if (orientation == "Landscape")
                    {
                        binding_value = "psk:BindTop";
                    }
                }

                // Empty center-fold and overlay values become ns0000:Off so that the != ns0000:Off
                // checks below do not add a layer for them.
                if (String.IsNullOrEmpty(centerStapleFold))
                {
                    centerStapleFold = "ns0000:Off";
                }

                if (String.IsNullOrEmpty(overlay))
                {
                    overlay = "ns0000:Off";
                }

                // background image
                if (duplex_value == "psk:OneSided"
                    || duplex_value == "psk:TwoSidedShortEdge"
                    || duplex_value == "psk:TwoSidedLongEdge")
                {
                    combination_type = "ns0000:Off";
                }

                // Background layer: the booklet spread in booklet mode, or plain paper when poster
                // is off. A poster layout gets no separate background; its own image is placed at
                // the paper origin by getColorImage.
                if (!String.IsNullOrEmpty(combination_type) && combination_type == "ns0000:Bl4in1" || combination_type == "ns0000:On")
                {
                    group.Children.Add(getBookletImage(orientation));
                }
                else if (poster == "ns0000:_1")
                {
                    group.Children.Add(getPaperImage(orientation));
                }


                // The page-content layer is added in every case. Its file name encodes
                // orientation, N-up count or poster grid, and zoom.
                group.Children.Add(getColorImage(orientation, combination_value, poster, postermargin, print_color_value, twoColor, combination_type, binding_value, zoom, zoomScale, pageType, pageBorderType, computed_autozoom));

                // Plain sheets get binding, punch and staple layers. Booklet spreads get only the
                // binding margin image.
                if (combination_type == "ns0000:Off")
                {
                    // binding
                    ImageDrawing binding = getBindingImage(orientation, binding_value, bindingMargin, punch_value, print_color_value, twoColor);
                    // Each layer helper returns null when the option selects nothing to draw, and
                    // only non-null drawings are added to the group.
                    if (binding != null)
                    {
                        group.Children.Add(binding);
                    }
                    // punch
                    ImageDrawing punch = getPunchImage(orientation, punch_value);
                    if (punch != null)
                    {
                        group.Children.Add(punch);
                    }
                    // staple
                    ImageDrawing staple = getStapleImage(orientation, staple_value, print_color_value, twoColor);
                    if (staple != null)
                    {
                        group.Children.Add(staple);
                    }
                }
                else
                {
                    // binding
                    ImageDrawing binding = getBindingImageBooklet(orientation, binding_value, bindingMargin, print_color_value, twoColor);
                    if (binding != null)
                    {
                        group.Children.Add(binding);
                    }
                }
                // center staple fold
                if (centerStapleFold != "ns0000:Off")
                {
                    ImageDrawing border = getCenterStapleFold(orientation, combination_type, centerStapleFold, print_color_value, twoColor);
                    if (border != null)
                    {
                        group.Children.Add(border);
                    }
                }

                // overlay
                if (overlay != "ns0000:Off")
                {
                    group.Children.Add(getOverlayImage(orientation));
                }

                // booklet border
                if (combination_type == "ns0000:On" && pageBorderType == "ns0000:On")
                {
                    group.Children.Add(getBookletBorderImage(orientation, pageType));
                }

                // watermark
                if (GetFeatureValue("ns0000:JobWatermark", "ns0000:Off", UseCurrentPrintSettings) != "ns0000:Off")
                {
                    string watermarkX = GetFeatureValue("ns0000:JobWmPosX", "0", UseCurrentPrintSettings);
                    string watermarkY = GetFeatureValue("ns0000:JobWmPosY", "0", UseCurrentPrintSettings);
                    string watermarkAngle = GetFeatureValue("ns0000:JobWmAngle", "0.0", UseCurrentPrintSettings);
                    string transparent = GetFeatureValue("ns0000:JobWmTrans", "ns0000:Off", UseCurrentPrintSettings);
                    string fontColor = GetFeatureValue("ns0000:JobWmColor", "ns0000:Red", UseCurrentPrintSettings);
                    // The custom RGB components default to 255 each and are used only when the
                    // font color is ns0000:Other.
                    string colorR = GetFeatureValue("ns0000:JobWmColorR", "255", UseCurrentPrintSettings);
                    string colorG = GetFeatureValue("ns0000:JobWmColorG", "255", UseCurrentPrintSettings);
                    string colorB = GetFeatureValue("ns0000:JobWmColorB", "255", UseCurrentPrintSettings);

                    // The watermark is added after the page decorations and before the N-up
                    // badges, so the badges stay readable above it.
                    group.Children.Add(getWatermark(orientation, combination_value, combination_type, binding_value, poster, print_color_value, twoColor, watermarkX, watermarkY, watermarkAngle, transparent, fontColor, colorR, colorG, colorB));
                }
                // NUp Page
                if (!combination_value.Equals("ns0000:_1"))
                {
                    // NUp Page(Border)
                    ImageDrawing borderLine = getNUpBorderLine(orientation, combination_type, combination_value, binding_value);
                    // Both border images are computed up front, and borderValue decides which are
                    // added. An unknown border value adds neither.
                    ImageDrawing borderFrame = getNUpBorderFrame(orientation, combination_type, binding_value);
                    if (borderValue.Equals("ns0000:Line") && borderLine != null)
                    {
                        group.Children.Add(borderLine);
                    }

                    // Frame mode adds the lines and then the outer frame, so the frame is painted
                    // on top of them.
                    if (borderValue.Equals("ns0000:Frame"))
                    {
                        if (borderLine != null)
                        {
                            group.Children.Add(borderLine);
                        }

                        if (borderFrame != null)
                        {
                            group.Children.Add(borderFrame);
                        }
                    }
                    // NUp Page(Page count)
                    ImageDrawing label1 = getNUpPageLabel1(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label1 != null)
                    {
                        group.Children.Add(label1);
                    }

                    // Badge 2 can appear for 2, 4 and 6-up.
                    ImageDrawing label2 = getNUpPageLabel2(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label2 != null)
                    {
                        group.Children.Add(label2);
                    }

                    // Badge 3 can appear for 4, 6 and 9-up.
                    ImageDrawing label3 = getNUpPageLabel3(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label3 != null)
                    {
                        group.Children.Add(label3);
                    }
                    // Badge 4 can appear for 4, 6 and 16-up.
                    ImageDrawing label4 = getNUpPageLabel4(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label4 != null)
                    {
                        group.Children.Add(label4);
                    }
                    // Badge 5 appears only for 6-up, and only for the orders its helper checks per
                    // orientation.
                    ImageDrawing label5 = getNUpPageLabel5(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label5 != null)
                    {
                        group.Children.Add(label5);
                    }
                    // Badge 6 appears only for 6-up.
                    ImageDrawing label6 = getNUpPageLabel6(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label6 != null)
                    {
                        group.Children.Add(label6);
                    }
                    // Badge 7 appears only for 9-up.
                    ImageDrawing label7 = getNUpPageLabel7(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label7 != null)
                    {
                        group.Children.Add(label7);
                    }
                    // Badge 9 appears only for 9-up.
                    ImageDrawing label9 = getNUpPageLabel9(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label9 != null)
                    {
                        group.Children.Add(label9);
                    }
                    // Badge 13 appears only for 16-up.
                    ImageDrawing label13 = getNUpPageLabel13(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label13 != null)
                    {
                        group.Children.Add(label13);
                    }

                    // Badge 16 appears only for 16-up.
                    ImageDrawing label16 = getNUpPageLabel16(orientation, combination_type, combination_value, direction_value, binding_value);
                    if (label16 != null)
                    {
                        group.Children.Add(label16);
                    }
                }
                else
                {
                    // NUp page off
                    ImageDrawing label1 = getNUpOffPageLabel1(orientation, combination_type, binding_value, pageType);
                    if (label1 != null)
                    {
                        group.Children.Add(label1);
                    }
                }

                // duplex
                if (duplex_value == "psk:TwoSidedShortEdge" || duplex_value == "psk:TwoSidedLongEdge")
                {
                    // The original group is kept so it can receive the opacity mask and be nested
                    // inside the new outer group.
                    DrawingGroup oldgroup = group;
                    group = getDrawingGroupWithOpacityMask(orientation, binding_value, oldgroup);
                    // pageType is passed as bookletBinding, which getDuplexImage checks for
                    // ns0000:BottomBind.
                    group.Children.Add(getDuplexImage(orientation, duplex_value, binding_value, print_color_value, twoColor, combination_type, pageType));
                }

                DrawingImage drawingImage = new DrawingImage(group);

                return drawingImage;
            }
            catch
            {
                // Any failure while building layers yields null rather than a partial icon.
                return null;
            }

        }

        /// <summary>
        /// Returns the option value from one source only: the favorite map when useCurrentSettings
        /// is false, or the live settings when it is true. It never falls back from one source to
        /// the other, so a key present only in the other source yields defaultValue.
        /// </summary>
        private string GetFeatureValue(string featureName, string defaultValue = "", bool useCurrentSettings = false)
        {

            // FavoriteFeatureValues must be non-null here, since it is checked before the flag is
            // used for anything else.
            if (!useCurrentSettings && FavoriteFeatureValues.ContainsKey(featureName))
            {
                return FavoriteFeatureValues[featureName].ToString();
            }
            else if (useCurrentSettings && CurrentSettingsList != null && CurrentSettingsList.ContainsKey(featureName))
            {

                // The current value is turned into text with ToString, so every comparison string
                // in this class must match that textual form exactly.
                return CurrentSettingsList[featureName].GetCurrentValue().ToString();
            }

            // Reached when the chosen source is null or lacks the key; defaultValue itself may be
            // null, as for the exposure setting.
            return defaultValue;
        }

        /// <summary>
        /// Maps the logical orientation and N-up count to the orientation of the printed sheet.
        /// Portrait stays Portrait for 1, 4, 9 and 16-up, and Landscape becomes Portrait for 2 and
        /// 6-up; every other pair, including unknown values, gives Landscape. For example
        /// psk:Landscape with ns0000:_4 yields Landscape, and psk:Portrait with ns0000:_6 yields
        /// Landscape.
        /// </summary>
        public string ComputePhysicalOutputOrientation(string orientation, string combination)
        {
            string result = "";

            if ((orientation == "psk:Portrait" && (combination == "ns0000:_1" || combination == "ns0000:_4" || combination == "ns0000:_9" || combination == "ns0000:_16"))
                    || (orientation == "psk:Landscape" && (combination == "ns0000:_2" || combination == "ns0000:_6")))
            {
                result = "Portrait";
            }
            else
            {
                result = "Landscape";
            }
            return result;
        }

        /// <summary>
        /// Coerces the binding for booklet spreads. On Portrait a top binding becomes left, while
        /// left and right stay. On Landscape anything except top, including an empty string,
        /// becomes top; for example Landscape with psk:BindRight returns psk:BindTop.
        /// </summary>
        public string ComputeBookletBinding(string orientation, string currentBinding)
        {
            string sBinding = currentBinding;
            if (orientation == "Portrait"
                && currentBinding == "psk:BindTop")
            {
                sBinding = "psk:BindLeft";
            }
            else if (orientation == "Landscape"
                     && currentBinding != "psk:BindTop")
            {
                sBinding = "psk:BindTop";
            }
            return sBinding;
        }

        /// <summary>
        /// Chooses the default page order for the N-up badges. Landscape with 2 or 6-up, and
        /// Portrait with other counts bound at the top, follow the system flow direction. Landscape
        /// with other counts, and Portrait with 2 or 6-up, use TopToBottom when bound left or
        /// right. Every remaining case returns an empty string, for example Portrait 4-up bound
        /// left.
        /// </summary>
        public string ComputeDefaultDirection(string orientationValue, string combinationValue, string bindingEdgeValue)
        {
            string direction = "";

            if (orientationValue == "Landscape")
            {
                if (combinationValue == "ns0000:_2" || combinationValue == "ns0000:_6")
                {
                    // PrintHelper's FlowDirection decides between left-to-right and right-to-left
                    // order, so a right-to-left UI reverses the default for these layouts.
                    direction = PrintHelper.GetInstance().FlowDirection == FlowDirection.LeftToRight ? "ns0000:LeftToRight" : "ns0000:RightToLeft";
                }
                else
                {
                    if (bindingEdgeValue == "psk:BindLeft" || bindingEdgeValue == "psk:BindRight")
                    {
                        direction = "ns0000:TopToBottom";
                    }
                }
            }
            else
            {
                if (combinationValue == "ns0000:_2" || combinationValue == "ns0000:_6")
                {
                    if (bindingEdgeValue == "psk:BindLeft" || bindingEdgeValue == "psk:BindRight")
                    {
                        direction = "ns0000:TopToBottom";
                    }
                }
                else
                {
                    // Only a top binding gives a default order here; a left or right binding on
                    // these portrait layouts leaves the direction empty.
                    if (bindingEdgeValue == "psk:BindTop")
                    {
                        direction = PrintHelper.GetInstance().FlowDirection == FlowDirection.LeftToRight  ? "ns0000:LeftToRight" : "ns0000:RightToLeft";
                    }
                }
            }
            return direction;
        }

        /// <summary>
        /// Fixed placeholder made of portrait paper, the 1-up layout in auto color, a plain left
        /// binding edge and the document quality badge. No option value is consulted.
        /// </summary>
        private DrawingImage ConvertDummyPreviewPane()
        {
            DrawingGroup group = new DrawingGroup();
            
            group.Children.Add(getPaperImage("Portrait"));
            // With booklet ns0000:Off and poster ns0000:_1, this resolves to layout_V_1in1.png at
            // its stored position (14,12) in original colors.
            group.Children.Add(getColorImage("Portrait", "ns0000:_1", "ns0000:_1", "ns0000:Off", "ns0000:AutoColor", "ns0000:Off", "ns0000:Off", "psk:BindLeft", "ns0000:Auto", "100", ""));
            // Binding margin ns0000:Off selects Bind_V_left.png at the V_left position (6,6).
            group.Children.Add(getBindingImage("Portrait", "psk:BindLeft", "ns0000:Off", "psk:None", "ns0000:AutoColor", "ns0000:Off"));
            // The quality badge sits at (-25,4), left of the paper, so this placeholder's bounds
            // extend to negative X, unlike the icons built by GenerateFavoriteIcon.
            group.Children.Add(getColorSettingsImage("ns0000:Document", "ns0000:AutoColor"));

            DrawingImage drawingImage = new DrawingImage(group);

            return drawingImage;
        }

        /// <summary>
        /// Renders the watermark text with GDI+ into a transparent bitmap the size of the paper or
        /// booklet page, once per N-up cell, then wraps the bitmap as a WPF ImageDrawing placed at
        /// the page-area offset. Each N-up count picks its own font size and its own divisors that
        /// scale the X and Y option values into pixel shifts inside a cell. An unknown N-up value
        /// keeps one full-size cell and the default shift.
        /// </summary>
        private ImageDrawing getWatermark(string orientation, string combination, string booklet, string binding, string poster, string color, string twoColor, string watermarkX, string watermarkY, string watermarkAngle, string transparent, string fontColor, string colorR = "", string colorG = "", string colorB = "")
        {
            DrawingGroup group = new DrawingGroup();

            Image watermarkBase = null;
            Graphics g = null;

            int width;
            int height;
            // Bitmap size is the paper size, or one booklet page of 49 by 69 (portrait) or 69 by
            // 49 (landscape) in booklet mode.
            if (orientation == "Portrait")
            {
                width = (int)size_paper_v.X;
                height = (int)size_paper_v.Y;
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    // Booklet paper
                    width = 49;
                    height = 69;
                }
            }
            else
            {
                width = (int)size_paper_h.X;
                height = (int)size_paper_h.Y;
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    // Booklet paper
                    width = 69;
                    height = 49;
                }
            }
            // A GDI+ Bitmap created from width and height alone is 32bpp ARGB, so clearing it to
            // transparent leaves only the text visible over the layers below.
            watermarkBase = new Bitmap(width, height);
            g = Graphics.FromImage(watermarkBase);
            g.Clear(Color.Transparent);
            //Font size
            float widthWatermark = 0;
            float heightWatermark = 0;

            // The drawn text is always three asterisks. Only its color, transparency, position and
            // angle come from the watermark options.
            string watermarkText = "***";
            FontStyle fs = System.Drawing.FontStyle.Regular;
            fs = FontStyle.Bold;
            // Starting font. Each known N-up branch below replaces it with a size from 20 px for
            // 1-up down to 10 px for 16-up.
            Font callFont = new Font("Arial", 12, fs, GraphicsUnit.Pixel);

            // The brush color already folds in the grayscale or two-color conversion and the
            // transparency option; see getWatermarkColor.
            Brush brush = new SolidBrush(getWatermarkColor(color, twoColor, transparent, fontColor, colorR, colorG, colorB));

            Matrix mtx = new Matrix();
            float angle = 0;
            float new_x = 0;
            float new_y = 0;
            // An unparsable angle leaves 0. float.Parse on X and Y throws for non-numeric text and
            // uses the current culture's number format; the caller catches the exception.
            float.TryParse(watermarkAngle, out angle);
            // Default shift, kept only for unknown N-up values. X is scaled by width/200 and Y by
            // -height/200, so a positive Y moves the text up; for example X = 50 on a 69 px wide
            // sheet moves it 17.25 px right.
            new_x = (width / 200f) * float.Parse(watermarkX);
            new_y = (height / -200f) * float.Parse(watermarkY);


            // Measuring gives the text box size used to centre each copy; every branch below
            // re-measures after changing the font.
            System.Drawing.SizeF size = g.MeasureString(watermarkText.ToString(), callFont);
            widthWatermark = size.Width;
            heightWatermark = size.Height;

            RectangleF rt = RectangleF.FromLTRB(-widthWatermark / 2, -heightWatermark / 2,
                       widthWatermark / 2, heightWatermark / 2);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            float left = 0f;
            float top = 0f;
            float spaceWidth = width;
            float spaceHeight = height;
            // By default one cell covers the whole bitmap. The N-up branches split it into
            // howmanyX by howmanyY cells, and the loop centres one copy in each.
            int howmanyX = 1;
            int howmanyY = 1;
            float centerX = spaceWidth / 2;
            float centerY = spaceHeight / 2;

            // The rotation pivot lies a quarter of the text height below the drawing origin, the
            // same quarter-height that the loop subtracts when computing top.
            int split_point_height = 4;

            // 1-up: 20 px text. X is scaled by width/200 and Y by (height minus text height)/-200;
            // for example, on a 97 px tall page with text measured at 23 px high, Y = 100 moves
            // the text up by 37 px.
            if (combination == "ns0000:_1")
            {
                callFont = new Font("Arial", 20, fs, GraphicsUnit.Pixel);
                size = g.MeasureString(watermarkText.ToString(), callFont);
                widthWatermark = size.Width;
                heightWatermark = size.Height;
                new_x = (width / 200f) * float.Parse(watermarkX);
                new_y = ((height - heightWatermark) / -200f) * float.Parse(watermarkY);

                spaceWidth = width;
                spaceHeight = height;
                centerX = spaceWidth / 2;
                centerY = spaceHeight / 2;
                howmanyX = 1;
                howmanyY = 1;
            }
            else if (combination == "ns0000:_2")
            {
                // 2-up, 18 px text. A landscape sheet gets two side-by-side cells and a portrait
                // sheet two stacked cells, each with its own divisors.
                callFont = new Font("Arial", 18, fs, GraphicsUnit.Pixel);
                size = g.MeasureString(watermarkText.ToString(), callFont);
                widthWatermark = size.Width;
                heightWatermark = size.Height;

                if (orientation == "Landscape")
                {
                    // Landscape 2-up example: on the 97 px wide sheet each cell is 48.5 px wide,
                    // and X = 100 gives 97/400*100 = 24.25 px right of the cell centre.
                    new_x = (width / 400f) * float.Parse(watermarkX);
                    new_y = ((height - heightWatermark) / -220f) * float.Parse(watermarkY);

                    spaceWidth = width / 2f;
                    spaceHeight = height / 1f;
                    howmanyX = 2;
                    howmanyY = 1;
                }
                else
                {
                    // The portrait 2-up branch scales X by the sheet height and Y by the width
                    // minus text height, with their own divisors of 300 and -350.
                    new_x = (height / 300f) * float.Parse(watermarkX);
                    new_y = ((width - heightWatermark) / -350f) * float.Parse(watermarkY);

                    spaceWidth = width / 1f;
                    spaceHeight = height / 2f;
                    howmanyX = 1;
                    howmanyY = 2;
                }
                centerX = spaceWidth / 2;
                centerY = spaceHeight / 2;
            }
            else if (combination == "ns0000:_4")
            {
                // 4-up, 16 px text, always a 2 by 2 grid; only the X and Y divisors differ between
                // orientations.
                callFont = new Font("Arial", 16, fs, GraphicsUnit.Pixel);
                size = g.MeasureString(watermarkText.ToString(), callFont);
                widthWatermark = size.Width;
                heightWatermark = size.Height;

                // Landscape divisors 450 and -550 make each unit of X or Y a smaller shift than in
                // 2-up, matching the smaller cells.
                if (orientation == "Landscape")
                {
                    new_x = (width / 450f) * float.Parse(watermarkX);
                    new_y = ((height - heightWatermark) / -550f) * float.Parse(watermarkY);
                }
                else
                {
                    // Portrait 4-up again scales X by height and Y by width minus text height.
                    new_x = (height / 650f) * float.Parse(watermarkX);
                    new_y = ((width - heightWatermark) / -300f) * float.Parse(watermarkY);
                }
                spaceWidth = width / 2f;
                spaceHeight = height / 2f;
                centerX = spaceWidth / 2;
                centerY = spaceHeight / 2;
                howmanyX = 2;
                howmanyY = 2;
            }
            else if (combination == "ns0000:_6")
            {
                // 6-up, 14 px text. Landscape uses 3 columns by 2 rows and portrait 2 columns by 3
                // rows.
                callFont = new Font("Arial", 14, fs, GraphicsUnit.Pixel);
                size = g.MeasureString(watermarkText.ToString(), callFont);
                widthWatermark = size.Width;
                heightWatermark = size.Height;

                if (orientation == "Landscape")
                {
                    // Landscape divisors 700 and -550 scale the shift to the one-third-width
                    // cells.
                    new_x = (width / 700f) * float.Parse(watermarkX);
                    new_y = ((height - heightWatermark) / -550f) * float.Parse(watermarkY);

                    spaceWidth = width / 3f;
                    spaceHeight = height / 2f;
                    howmanyX = 3;
                    howmanyY = 2;
                }
                else
                {
                    // Portrait 6-up divisors are 600 for X and -700 for Y.
                    new_x = (height / 600f) * float.Parse(watermarkX);
                    new_y = ((width - heightWatermark) / -700f) * float.Parse(watermarkY);

                    spaceWidth = width / 2f;
                    spaceHeight = height / 3f;
                    howmanyX = 2;
                    howmanyY = 3;
                }
                centerX = spaceWidth / 2;
                centerY = spaceHeight / 2;
            }
            else if (combination == "ns0000:_9")
            {
                // 9-up, 12 px text, a 3 by 3 grid in both orientations.
                callFont = new Font("Arial", 12, fs, GraphicsUnit.Pixel);
                size = g.MeasureString(watermarkText.ToString(), callFont);
                widthWatermark = size.Width;
                heightWatermark = size.Height;

                if (orientation == "Landscape")
                {
                    // Landscape divisors are 600 for X and -1200 for Y; portrait uses 800 and -700
                    // below.
                    new_x = (width / 600f) * float.Parse(watermarkX);
                    new_y = ((height - heightWatermark) / -1200f) * float.Parse(watermarkY);
                }
                else
                {
                    new_x = (height / 800f) * float.Parse(watermarkX);
                    new_y = ((width - heightWatermark) / -700f) * float.Parse(watermarkY);
                }

                spaceWidth = width / 3f;
                spaceHeight = height / 3f;
                centerX = spaceWidth / 2;
                centerY = spaceHeight / 2;
                howmanyX = 3;
                howmanyY = 3;
            }
            else if (combination == "ns0000:_16")
            {
                // 16-up, 10 px text, a 4 by 4 grid; these are the largest divisors, so one unit of
                // X or Y moves the text least.
                callFont = new Font("Arial", 10, fs, GraphicsUnit.Pixel);
                size = g.MeasureString(watermarkText.ToString(), callFont);
                widthWatermark = size.Width;
                heightWatermark = size.Height;

                if (orientation == "Landscape")
                {
                    // Landscape divisors are 1100 for X and -1500 for Y; portrait uses 1200 for
                    // both below.
                    new_x = (width / 1100f) * float.Parse(watermarkX);
                    new_y = ((height - heightWatermark) / -1500f) * float.Parse(watermarkY);
                }
                else
                {
                    new_x = (height / 1200f) * float.Parse(watermarkX);
                    new_y = ((width - heightWatermark) / -1200f) * float.Parse(watermarkY);
                }

                spaceWidth = width / 4f;
                spaceHeight = height / 4f;
                centerX = spaceWidth / 2;
                centerY = spaceHeight / 2;
                howmanyX = 4;
                howmanyY = 4;
            }

            // Draws one copy per cell. For 4-up on a 69 by 97 portrait sheet the cells are 34.5 by
            // 48.5, so the second column starts at X 34.5 and its centre is at 51.75 before the
            // shared shift and half the text width are applied.
            for (int h = 0; h < howmanyY; h++)
            {
                for (int w = 0; w < howmanyX; w++)
                {
                    // Left edge of the text is the cell origin plus half the cell plus the shift,
                    // minus half the text width, so with no shift the text is centred
                    // horizontally.
                    left = w * spaceWidth + centerX + new_x - widthWatermark / 2;
                    // Top uses a quarter of the text height rather than half, so with no shift the
                    // text sits slightly below the exact cell centre.
                    top = h * spaceHeight + centerY + new_y - heightWatermark / 4;
                    // Clip rectangle equal to the current cell.
                    RectangleF clipRect = new RectangleF(w * spaceWidth, h * spaceHeight, spaceWidth, spaceHeight);

                    // With the default prepend order, Translate, RotateAt and Translate rotate
                    // each point by -angle about (left + textWidth/2, top + textHeight/4). A
                    // positive angle therefore turns the text counterclockwise on screen around
                    // its own anchor instead of around the bitmap origin.
                    mtx = new Matrix();
                    mtx.Translate(left, top);
                    mtx.RotateAt(-angle, new PointF(widthWatermark / 2, heightWatermark / split_point_height));
                    mtx.Translate(-left, -top);
                    g.Transform = mtx;
                    // Clipping to the cell keeps a rotated or shifted copy from spilling into
                    // neighbouring N-up cells.
                    g.SetClip(clipRect);
                    // Drawn at (left, top) under the current transform, so the rotation applies
                    // around the pivot computed above.
                    g.DrawString(watermarkText.ToString(), callFont, brush, new PointF(left, top));
                }
            }

            // The GDI+ bitmap is encoded as PNG into memory so WPF can decode it as a BitmapImage.
            using (MemoryStream ms = new MemoryStream())
            {

                watermarkBase.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = ms;
                // OnLoad caching decodes the whole image during EndInit, which lets the stream be
                // disposed at the end of the using block.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();

                // The bitmap is drawn at its own pixel size from the origin of the inner group;
                // the outer ImageDrawing below applies the page offset.
                group.Children.Add(new ImageDrawing(bitmapImage, new Rect(new System.Windows.Point(0, 0), new System.Windows.Size(width, height))));

            }

            // Wrapping in a DrawingImage gives Width and Height equal to the rectangle above,
            // which the final ImageDrawing reuses.
            DrawingImage drawingImage = new DrawingImage(group);


            int offset_x;
            int offset_y;
            // Plain sheets use the page-area offset for the orientation.
            if (orientation == "Portrait")
            {
                offset_x = (int)offset_drawing_v.X;
                offset_y = (int)offset_drawing_v.Y;
            }
            else
            {
                offset_x = (int)offset_drawing_h.X;
                offset_y = (int)offset_drawing_h.Y;
            }

            // Any booklet value other than ns0000:Off moves the watermark to (12,12), then to X 70
            // for a left binding or to Y 70 for a top binding, so it lands on the page half that
            // the layout image occupies.
            if (booklet != "ns0000:Off")
            {
                offset_x = 12;
                offset_y = 12;
                if (binding == "psk:BindLeft")
                {
                    offset_x = 70;
                }
                else if (binding == "psk:BindTop")
                {
                    offset_y = 70;
                }
            }


            // The returned drawing keeps the watermark bitmap's size, so only its position depends
            // on booklet mode and binding.
            return new ImageDrawing(drawingImage, new Rect(new System.Windows.Point(offset_x, offset_y), new System.Windows.Size(drawingImage.Width, drawingImage.Height)));
        }



        /// <summary>
        /// Computes the watermark brush color. The alpha is 128 for transparent text and 255
        /// otherwise; the color is then gray for mono printers or grayscale printing, a corrected
        /// tone for two-color printing, or the chosen color unchanged.
        /// </summary>
        private System.Drawing.Color getWatermarkColor(string color, string twoColor, string transparent, string fontColor, string colorR = "", string colorG = "", string colorB = "")
        {
            int transparentColor = transparent == "ns0000:On" ? 128 : 255;
            // The named or custom color comes back opaque, and its alpha is replaced in every
            // return path below.
            Color getArgb = GetFontColor(fontColor, colorR, colorG, colorB);
            // The gray path applies both to mono printers and to grayscale printing on a color
            // printer.
            if (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Mono ||
                (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color && color.Equals("psk:Grayscale", StringComparison.OrdinalIgnoreCase)))  //mono printer
            {
                // Weighted luminance with 299/587/114 per-mille weights and integer division. For
                // example pure red gives 255*299/1000 = 76, so the text becomes (76,76,76) with
                // the chosen alpha.
                int lumiOriginal = (getArgb.R * 299 + getArgb.G * 587 + getArgb.B * 114) / 1000;
                return Color.FromArgb(transparentColor, lumiOriginal, lumiOriginal, lumiOriginal);
            }
            else if (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color &&
                     color.Equals("ns0000:On", StringComparison.OrdinalIgnoreCase))  //color printer， two color printing
            {
                // For an unknown two-color pair, the original color is kept with only the alpha
                // applied.
                Color? correctionValue = getTwoColorCorrectionValue(twoColor);

                if (correctionValue == null)
                {
                    return Color.FromArgb(transparentColor, getArgb);
                }

                // The same weighted luminance as the gray path, added to the pair's base color
                // below.
                int lumiOriginalValue = (getArgb.R * 299 + getArgb.G * 587 + getArgb.B * 114) / 1000;

                int rValue = getArgb.R;
                int gValue = getArgb.G;
                int bValue = getArgb.B;

                // Pairwise channel differences decide whether the color counts as colored or
                // neutral.
                int diffRB = Math.Abs(getArgb.R - getArgb.B);
                int diffRG = Math.Abs(getArgb.R - getArgb.G);
                int diffBG = Math.Abs(getArgb.B - getArgb.G);

                // Colored values become the pair's base color plus their luminance, clamped to
                // 0..255. For example red with ns0000:BlackR (128,0,0) and luminance 76 gives
                // (204,76,76), while black stays black because its channels never differ.
                if (diffRB >= TwoColorThreshold || diffRG >= TwoColorThreshold || diffBG >= TwoColorThreshold)
                {
                    rValue = Math.Max(0, Math.Min(255, correctionValue.Value.R + lumiOriginalValue));
                    gValue = Math.Max(0, Math.Min(255, correctionValue.Value.G + lumiOriginalValue));
                    bValue = Math.Max(0, Math.Min(255, correctionValue.Value.B + lumiOriginalValue));

                }
                // Neutral colors fall through with their original channels.
                return Color.FromArgb(transparentColor, rValue, gValue, bValue);
            }
            else
            {
                // Color printing other than grayscale or two-color uses the chosen color unchanged
                // apart from the alpha.
                return Color.FromArgb(transparentColor, getArgb);
            }
        }

        /// <summary>
        /// Maps the named color option to an opaque RGB color, and an unknown name falls back to
        /// red. ns0000:Other reads the three custom components, where any unparsable part becomes
        /// 0.
        /// </summary>
        private Color GetFontColor(string textColor, string colorR = "", string colorG = "", string colorB = "")
        {
            if (textColor == "ns0000:Red")
            {
                return Color.FromArgb(255, 0, 0);
            }
            else if (textColor == "ns0000:Yellow")
            {
                return Color.FromArgb(255, 255, 0);
            }
            else if (textColor == "ns0000:Blue")
            {
                return Color.FromArgb(0, 0, 255);
            }
            else if (textColor == "ns0000:Green")
            {
                return Color.FromArgb(0, 255, 0);
            }
            else if (textColor == "ns0000:Magenta")
            {
                return Color.FromArgb(255, 0, 255);
            }
            else if (textColor == "ns0000:Cyan")
            {
                return Color.FromArgb(0, 255, 255);
            }
            else if (textColor == "ns0000:Black")
            {
                return Color.FromArgb(0, 0, 0);
            }
            else if (textColor == "ns0000:Other")
            {
                int colorRint = 0;
                int colorGint = 0;
                int colorBint = 0;
                // TryParse leaves 0 on failure, so "abc" for green yields a color with no green.
                Int32.TryParse(colorR, out colorRint);
                Int32.TryParse(colorG, out colorGint);
                Int32.TryParse(colorB, out colorBint);
                // Color.FromArgb throws ArgumentException for a component outside 0..255, for
                // example 300, and that ends in a null icon.
                return Color.FromArgb(colorRint, colorGint, colorBint);
            }

            return Color.Red;
        }

        // NOTE: rule for stable center 
        private ImageDrawing getCenterStapleFold(string orientation, string booklet, string centerStapleFold, string color, string twoColor)
        {
            // Center staple fold reuses the staple bitmaps. A portrait booklet spread shows
            // staple_H_left at (61,6) and a plain portrait sheet shows staple_V_top at (6,61);
            // landscape swaps the two. Passing psk:Color keeps the staple in its own colors in
            // every color mode, and booklet values other than On, Bl4in1 and Off return null.
            string imageName = "";
            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    imageName = "staple_H_left.png"; // H        
                    return getImage(imageName, offset_stable_center_h, "psk:Color", "ns0000:Off", true);
                }
                else if (booklet == "ns0000:Off")
                {
                    imageName = "staple_V_top.png";//V     
                    return getImage(imageName, offset_stable_center_v, "psk:Color", "ns0000:Off", true);
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    imageName = "staple_V_top.png"; // V                
                    return getImage(imageName, offset_stable_center_v, "psk:Color", "ns0000:Off", true);
                }
                else if (booklet == "ns0000:Off")
                {
                    imageName = "staple_H_left.png";           //H         
                    return getImage(imageName, offset_stable_center_h, "psk:Color", "ns0000:Off", true);

                }
            }
            return null;
        }

        /// <summary>
        /// Places the number 1 badge when N-up is off. On plain paper it is fixed at (17,19). On a
        /// booklet spread it goes to (80,60) for left binding or (20,60) for right binding in
        /// portrait, or to (35,100) for top binding in landscape; other combinations return null.
        /// </summary>
        private ImageDrawing getNUpOffPageLabel1(string orientation, string booklet, string binding, string bookletBinding = "")
        {
            string imageName = "number_1.png";
            // Exact ns0000:Off only; an empty booklet value matches neither branch and draws no
            // badge.
            if (booklet == "ns0000:Off")
            {
                return getImage(imageName, offset_label1_nupoff_bookletoff);
            }
            else if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                if (orientation == "Portrait")  // Portrait
                {
                    if (binding == "psk:BindLeft")
                    {
                        return getImage(imageName, offset_label1_nupoff_bookleton_left);
                    }
                    else if (binding == "psk:BindRight")
                    {
                        return getImage(imageName, offset_label1_nupoff_bookleton_right);
                    }
                }
                else if (orientation == "Landscape") // Landscape
                {
                    if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, offset_label1_nupoff_bookleton_top);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Places the 16 badge only for 16-up. RightBottom and BottomRight share one position and
        /// LeftBottom and BottomLeft share another, because both orders of a pair end in the same
        /// corner cell.
        /// </summary>
        private ImageDrawing getNUpPageLabel16(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {

            string imageName = "number_16.png";
            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")  // Booklet ON
                {
                    // On a portrait booklet spread the layout lies at the left offset (68,6) for
                    // BindLeft, so the badge X falls in 70 to 100. For BindRight the layout lies
                    // at (6,6), so X falls in 12 to 40.
                    if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 60)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 60)); // H                                
                        }
                    }
                    else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        // Left-first orders end in the left column of the half, X 70 for BindLeft
                        // and X 12 for BindRight.
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 60)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 60)); // H                                
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // On a plain portrait sheet (60,90) is the bottom-right cell and (15,90) the
                    // bottom-left cell.
                    if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(60, 90)); // V     
                    }
                    else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 90)); // V                             
                    }
                }
            }
            else if (orientation == "Landscape")  // Landscape
            {
                // Landscape booklet spreads place badges only for top binding; any other binding
                // returns null here.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 100)); // H             
                        }
                    }
                    else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 100)); // H             
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // On a plain landscape sheet the bottom row is at Y 60, with X 90 on the right
                    // and X 15 on the left.
                    if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(90, 60)); // V             
                    }
                    else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 60)); // V             
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Places the 13 badge for 16-up. Page 13 lands in a different corner for each of the four
        /// orders; on a plain portrait sheet these are bottom-left for RightBottom, top-right for
        /// BottomRight, bottom-right for LeftBottom and top-left for BottomLeft.
        /// </summary>
        private ImageDrawing getNUpPageLabel13(string orientation, string booklet,  string nup, string nupLayoutOrder, string binding)
        {
            string imageName = "number_13.png";
            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // Row-first from the left: 13 starts the last row, on the left side of the
                    // half.
                    if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 60));  // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 60));  // H
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight")
                    {
                        // Column-first from the left: 13 starts the last column, at the top (Y 12)
                        // on the right side of the half.
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 12));  // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 12));  // H
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 60));  // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 60));  // H
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 12));  // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 12));  // H
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // The plain-sheet positions use the four corners (15,15), (60,15), (15,90) and
                    // (60,90).
                    if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                    {
                        return getImage(imageName, new System.Windows.Point(15, 90)); // V
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new System.Windows.Point(60, 15)); // V
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new System.Windows.Point(60, 90)); // V
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15)); // V
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                // For top-bound landscape spreads the page half lies at the top offset (6,68), so
                // badge Y values are 70 or 100.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 100)); // H
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 70)); // H
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 100)); // H
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 70)); // H
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape corners are (15,15), (90,15), (15,60) and (90,60).
                    if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                    {
                        return getImage(imageName, new System.Windows.Point(15, 60));  // V
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new System.Windows.Point(90, 15));  // V
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new System.Windows.Point(90, 60));  // V
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15));  // V
                    }
                }
            }
            // Reached for any other N-up count or order, so no 13 badge is drawn.
            return null;
        }

        /// <summary>
        /// Places the 9 badge for 9-up, with the same corner positions as the 16 badge: the last
        /// cell for right-first and for left-first orders.
        /// </summary>
        private ImageDrawing getNUpPageLabel9(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            string imageName = "number_9.png";
            if (orientation == "Portrait")
            {
                // The booklet branches follow the same half-of-spread rule as the other badges:
                // BindLeft uses X 70 to 100 and BindRight uses X 12 to 40.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 60)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 60)); // H                                
                        }
                    }
                    else if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 60)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 60)); // H                                
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain portrait sheet: bottom-right (60,90) for right-first orders and
                    // bottom-left (15,90) for left-first orders.
                    if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(60, 90)); // V     
                    }
                    else if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 90)); // V                             
                    }
                }
            }
            else if (orientation == "Landscape")  // Landscape
            {
                // Only top binding places a badge on a landscape booklet spread.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 100)); // H             
                        }
                    }
                    else if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 100)); // H             
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape sheet: bottom row at Y 60.
                    if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(90, 60)); // V             
                    }
                    else if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 60)); // V             
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Places the 7 badge for 9-up, with the same positions the 13 badge uses for 16-up,
        /// because 7 starts the last row or last column of a 3 by 3 grid.
        /// </summary>
        private ImageDrawing getNUpPageLabel7(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            string imageName = "number_7.png";
            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // Row-first from the left: 7 is the first cell of the bottom row.
                    if (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 60)); // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 60)); // H
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 12)); // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 12)); // H
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 60)); // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 60)); // H
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 12)); // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 12)); // H
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain portrait sheet: each order has its own corner.
                    if (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom")
                    {
                        return getImage(imageName, new System.Windows.Point(15, 90)); // V
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new System.Windows.Point(60, 15)); // V
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new System.Windows.Point(60, 90)); // V
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15)); // V
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                // Landscape booklet spreads need top binding.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    if (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 100)); // H
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 70)); // H
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 100)); // H
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 70)); // H
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape corners as for the other badges.
                    if (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom")
                    {
                        return getImage(imageName, new System.Windows.Point(15, 60));  // V
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new System.Windows.Point(90, 15));  // V
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new System.Windows.Point(90, 60));  // V
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15));  // V
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Places the 6 badge for 6-up, the last cell of the grid, shared by both right-first
        /// orders and by both left-first orders.
        /// </summary>
        private ImageDrawing getNUpPageLabel6(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            string imageName = "number_6.png";
            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // A portrait booklet spread uses the right or left half by binding.
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 60)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 60)); // H                                
                        }
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 60)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 60)); // H                                
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain portrait sheet: bottom-right or bottom-left.
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(60, 90)); // V     
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 90)); // V                             
                    }
                }
            }
            else if (orientation == "Landscape")  // Landscape
            {
                // Landscape booklet spreads need top binding.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 100)); // H             
                        }
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 100)); // H             
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape sheet: bottom row at Y 60.
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(90, 60)); // V             
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 60)); // V             
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Places the 5 badge for 6-up only. Portrait checks only RightBottom and LeftBottom and
        /// landscape only BottomRight and BottomLeft, so the other two orders return null for each
        /// orientation.
        /// </summary>
        private ImageDrawing getNUpPageLabel5(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            string imageName = "number_5.png";
            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // Portrait booklet RightBottom: left column of the half at Y 60.
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 60)); // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 60)); // H
                        }
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 60)); // H
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 60)); // H
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain portrait sheet: the 5 badge sits on the bottom row, left for
                    // RightBottom and right for LeftBottom.
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 90)); // V
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom"))
                    {
                        return getImage(imageName, new System.Windows.Point(60, 90)); // V
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                // Landscape booklet spreads need top binding, and the badge sits on the upper row
                // of the half at Y 70.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 70)); // H
                        }
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 70)); // H
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape sheet: top row, right for BottomRight and left for
                    // BottomLeft.
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(90, 15)); // V
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15)); // V
                    }
                }
            }
            return null;
        }

        /// <summary>
        ///  Determine whether the combination4to16 and the presentationDirection is right Bottom.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination4to16AndPresentationDirection is right Bottom.</returns>
        private Boolean getNUpPageLabel4PortrainCombination4To16PresentationDirectionRightBottom(ref string nup, ref string nupLayoutOrder)
        {
            // Matches 4-up with RightBottom or BottomRight and 16-up with BottomLeft; in portrait
            // these pairs put badge 4 in the same corner. The ref parameters are only read, never
            // assigned.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determine whether the combination4to16 and the presentationDirection is left Bottom.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination4to16AndPresentationDirection is left Bottom.</returns>
        private Boolean getNUpPageLabel4PortrainCombination4To16PresentationDirectionLeftBottom(ref string nup, ref string nupLayoutOrder)
        {
            // Matches 4-up with LeftBottom or BottomLeft and 16-up with BottomRight, the mirror
            // set of the helper above.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Portrait booklet positions of badge 4, tested in order so the first match wins; the
        /// helper pairs and the explicit pairs below never overlap. BindLeft places it in the right
        /// half (X 70 to 100) and BindRight in the left half (X 12 to 40).
        /// </summary>
        private ImageDrawing getNUpPageLabel4PortraitBookletOn(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            //Portrait
            //Booklet ON        
            if (getNUpPageLabel4PortrainCombination4To16PresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
            {
                // First set: bottom row (Y 60) of the half, at its right side.
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(100, 60)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(40, 60)); // H
                }
            }
            else if (getNUpPageLabel4PortrainCombination4To16PresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(70, 60)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(12, 60)); // H
                }
            }
            else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
            {
                // 16-up RightBottom and 6-up BottomRight put badge 4 on the top row (Y 12), at the
                // right side of the half.
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(100, 12)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(40, 12)); // H
                }
            }
            else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(70, 12)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(12, 12)); // H
                }
            }

            // No matching pair or binding, so no badge 4.
            return null;
        }

        /// <summary>
        /// Portrait dispatch for badge 4. Booklet spreads go to the helper, plain sheets use the
        /// four corners, and any other booklet value returns null.
        /// </summary>
        private ImageDrawing getNUpPageLabel4Portrait(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
            {
                return getNUpPageLabel4PortraitBookletOn(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (booklet == "ns0000:Off")
            {
                // For example 4-up RightBottom on a plain portrait sheet gives (60,90), the
                // bottom-right cell.
                if (getNUpPageLabel4PortrainCombination4To16PresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(60, 90)); // V
                }
                else if (getNUpPageLabel4PortrainCombination4To16PresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(15, 90)); // V
                }
                else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                         (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                {
                    // Top-right corner for 16-up RightBottom and 6-up BottomRight.
                    return getImage(imageName, new System.Windows.Point(60, 15)); // V
                }
                else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                         (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                {
                    return getImage(imageName, new System.Windows.Point(15, 15)); // V
                }
            }
            return null;
        }

        /// <summary>
        /// Determine whether the combination is a combination4to16 and presentation direction is right Bottom.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination is a combination4to16 and the presentation direction is right Bottom.</returns>
        private Boolean isCombination4to16AndPresentationDirectionRightBottom(ref string nup, ref string nupLayoutOrder)
        {
            // Landscape counterpart of the portrait matcher. It adds 6-up with LeftBottom, which
            // in landscape puts badge 4 in the same place as 4-up right-first orders.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determine whether the combination is a combination4to16 and presentation direction is left Bottom.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination is a combination4to16 and the presentation direction is left Bottom.</returns>
        private Boolean isCombination4to16AndPresentationDirectionLeftBottom(ref string nup, ref string nupLayoutOrder)
        {
            // Mirror set: adds 6-up with RightBottom.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Landscape booklet positions of badge 4. Every branch requires top binding, and the page
        /// half at (6,68) gives Y values of 70 or 100.
        /// </summary>
        private ImageDrawing getNUpPageLabel4LandscapeBookletOn(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            //Landscape
            //Booklet ON
            if (isCombination4to16AndPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
            {
                // Bottom row of the half at X 60.
                if (binding == "psk:BindTop")
                {
                    //above
                    return getImage(imageName, new System.Windows.Point(60, 100)); // H
                }
            }
            else if (isCombination4to16AndPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindTop")
                {
                    //above
                    return getImage(imageName, new System.Windows.Point(12, 100)); // H
                }
            }
            else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
            {
                // Upper row at X 60 for 16-up RightBottom.
                if (binding == "psk:BindTop")
                {
                    //above
                    return getImage(imageName, new System.Windows.Point(60, 70)); // H
                }
            }
            else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
            {
                // Upper row at X 12 for 16-up LeftBottom and 6-up RightBottom.
                if (binding == "psk:BindTop")
                {
                    //above
                    return getImage(imageName, new System.Windows.Point(12, 70)); // H
                }
            }

            // Top binding is absent or no pair matched.
            return null;
        }

        /// <summary>
        /// Get NUpPageLabel 4 in Landscape scence.
        /// </summary>
        /// <param name="imageName">Image name.</param>
        /// <param name="booklet">Booklet status: on or off.</param>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <param name="binding">Booklet binding direction.</param>
        /// <returns>Image drawing.</returns>
        private ImageDrawing getNUpPageLabel4Landscape(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            // Landscape dispatch for badge 4: booklet spreads go to the helper and plain sheets
            // use the landscape corners.
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
            {
                return getNUpPageLabel4LandscapeBookletOn(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (booklet == "ns0000:Off")
            {
                // For example 4-up RightBottom on a plain landscape sheet gives (90,60), the
                // bottom-right cell.
                if (isCombination4to16AndPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(90, 60)); // V
                }
                else if (isCombination4to16AndPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(15, 60)); // V
                }
                else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                {
                    // Top-right corner for 16-up RightBottom.
                    return getImage(imageName, new System.Windows.Point(90, 15)); // V
                }
                else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                         (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom" ))
                {
                    return getImage(imageName, new System.Windows.Point(15, 15)); // V
                }
            }
            return null;
        }

        /// <summary>
        /// Badge 4 entry point. Any orientation other than Portrait or Landscape gives null.
        /// </summary>
        private ImageDrawing getNUpPageLabel4(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        { 
            string imageName = "number_4.png";
            if (orientation == "Portrait")
            {
                return getNUpPageLabel4Portrait(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (orientation == "Landscape")
            {
                return getNUpPageLabel4Landscape(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            return null;
        }

        /// <summary>
        /// Determine whether the combination4to9 and the presentationDirection is right Bottom on Portrait scence.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination4to9AndPresentationDirection is right Bottom.</returns>
        private Boolean getNUpPageLabel3PortraitCombination4To9PresentationRightBottom(ref string nup, ref string nupLayoutOrder)
        {
            // Matches 4-up RightBottom plus 6-up and 9-up BottomRight, the portrait pairs whose
            // badge 3 sits in one shared spot.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determine whether the combination4to9 and the presentationDirection is left Bottom on Portrait scence.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination4to9AndPresentationDirection is left Bottom.</returns>
        private Boolean getNUpPageLabel3PortraitCombination4To9PresentationLeftBottom(ref string nup, ref string nupLayoutOrder)
        {
            // Mirror set: 4-up LeftBottom plus 6-up and 9-up BottomLeft.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Portrait booklet positions of badge 3. The four branches cover the right-first and
        /// left-first orders, each split between row-first and column-first.
        /// </summary>
        private ImageDrawing getNUpPageLabel3PortraitBookletOn(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            //Portrait
            //Booklet ON           
            if (getNUpPageLabel3PortraitCombination4To9PresentationRightBottom(ref nup, ref nupLayoutOrder))
            {
                // Lower row (Y 60), left side of the half.
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(70, 60)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(12, 60)); // H
                }
            }
            else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom"))
            {
                // Top row (Y 12), right side of the half, for 4-up BottomRight and 9-up
                // RightBottom.
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(100, 12)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(40, 12)); // H
                }
            }
            else if (getNUpPageLabel3PortraitCombination4To9PresentationLeftBottom(ref nup, ref nupLayoutOrder))
            {
                // Lower row, right side of the half.
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(100, 60)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(40, 60)); // H
                }
            }
            else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom"))
            {
                // Top row, left side of the half, for 4-up BottomLeft and 9-up LeftBottom.
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(70, 12)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(12, 12)); // H
                }
            }
            // No match, so no badge 3.
            return null;
        }

        /// <summary>
        /// Portrait dispatch for badge 3; plain sheets use the four corners.
        /// </summary>
        private ImageDrawing getNUpPageLabel3Portrait(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
            {
                return getNUpPageLabel3PortraitBookletOn(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (booklet == "ns0000:Off")
            {
                // For example 4-up RightBottom on a plain portrait sheet gives (15,90), the
                // bottom-left cell.
                if (getNUpPageLabel3PortraitCombination4To9PresentationRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(15, 90)); // V
                }
                else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                         (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom"))
                {
                    // Top-right corner for 4-up BottomRight and 9-up RightBottom.
                    return getImage(imageName, new System.Windows.Point(60, 15)); // V
                }
                else if (getNUpPageLabel3PortraitCombination4To9PresentationLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(60, 90)); // V
                }
                else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                         (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom"))
                {
                    return getImage(imageName, new System.Windows.Point(15, 15)); // V
                }
            }
            return null;
        }

        /// <summary>
        /// Determine whether the combination is a combination4to9 and presentation direction is Bottom Right.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination is a combination4to9 and the presentation direction is Bottom Right.</returns>
        private Boolean isCombination4to9AndPresentationDirectionBottomRight(ref string nup, ref string nupLayoutOrder)
        {
            // Landscape matcher: 4-up BottomRight, 6-up RightBottom and 9-up RightBottom.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determine whether the combination is a combination4to9 and presentation direction is Bottom Left.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination is a combination4to9 and the presentation direction is Bottom Left.</returns>
        private Boolean isCombination4to9AndPresentationDirectionBottomLeft(ref string nup, ref string nupLayoutOrder)
        {
            // Mirror landscape matcher: 4-up BottomLeft, 6-up LeftBottom and 9-up LeftBottom.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Landscape booklet positions of badge 3; every branch requires top binding.
        /// </summary>
        private ImageDrawing getNUpPageLabel3LandscapeBookletOn(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            //Landscape
            //Booklet ON
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
            {
                // Bottom row at X 12 for 4-up RightBottom and 9-up BottomRight.
                if (binding == "psk:BindTop")
                {
                    //above
                    return getImage(imageName, new System.Windows.Point(12, 100)); // H
                }
            }
            else if (isCombination4to9AndPresentationDirectionBottomRight(ref nup, ref nupLayoutOrder))
            {
                // Upper row at X 60 for the matcher's pairs.
                if (binding == "psk:BindTop")
                {
                    //above
                    return getImage(imageName, new System.Windows.Point(60, 70)); // H
                }
            }
            else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
            {
                if (binding == "psk:BindTop")
                {
                    //above
                    return getImage(imageName, new System.Windows.Point(60, 100)); // H
                }
            }
            else if (isCombination4to9AndPresentationDirectionBottomLeft(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindTop")
                {
                    //above
                    return getImage(imageName, new System.Windows.Point(12, 70)); // H
                }
            }

            return null;
        }

        /// <summary>
        /// Landscape dispatch for badge 3; plain sheets use the landscape corners.
        /// </summary>
        private ImageDrawing getNUpPageLabel3Landscape(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
            {
                return getNUpPageLabel3LandscapeBookletOn(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (booklet == "ns0000:Off")
            {
                // For example 4-up RightBottom on a plain landscape sheet gives (15,60), the
                // bottom-left cell.
                if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                     (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                {
                    return getImage(imageName, new System.Windows.Point(15, 60)); // V
                }
                else if (isCombination4to9AndPresentationDirectionBottomRight(ref nup, ref nupLayoutOrder))
                {
                    // Top-right corner for the matcher's pairs.
                    return getImage(imageName, new System.Windows.Point(90, 15)); // V
                }
                else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                         (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                {
                    return getImage(imageName, new System.Windows.Point(90, 60)); // V
                }
                else if (isCombination4to9AndPresentationDirectionBottomLeft(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(15, 15)); // V
                }
            }
            return null;
        }

        /// <summary>
        /// Badge 3 entry point; any orientation other than Portrait or Landscape gives null.
        /// </summary>
        private ImageDrawing getNUpPageLabel3(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            string imageName = "number_3.png";
            if (orientation == "Portrait")
            {
                return getNUpPageLabel3Portrait(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (orientation == "Landscape")
            {
                return getNUpPageLabel3Landscape(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            return null;
        }

        /// <summary>
        /// Places the 2 badge for 2, 4 and 6-up. 2-up uses the direction names TopToBottom and
        /// BottomToTop on a portrait sheet and LeftToRight and RightToLeft on a landscape sheet.
        /// Larger counts use the psk corner orders.
        /// </summary>
        private ImageDrawing getNUpPageLabel2(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            string imageName = "number_2.png";
            if (orientation == "Portrait")
            {
                // Portrait booklet spreads: BindLeft uses X 70 or 100 and BindRight X 12 or 40, as
                // for the other badges.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // On a portrait 2-up sheet the two pages are stacked, so TopToBottom puts page
                    // 2 on the lower half at Y 50.
                    if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:TopToBottom"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 50)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 50)); // H                                
                        }
                    }
                    else if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:BottomToTop"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 12)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 12)); // H                                
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") 
                        || (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
                    {
                        // Row-first from the left: page 2 is the top-right cell, shared by 4-up
                        // and 6-up.
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 12)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 12)); // H                                
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        // Column-first from the left: page 2 is below page 1, on the lower row.
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 60)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 60)); // H                                
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") 
                        || (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(70, 12)); // H                               
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(12, 12)); // H                                
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new System.Windows.Point(100, 60)); // H                                
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new System.Windows.Point(40, 60)); // H                                
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain portrait 2-up: lower half (15,65) for TopToBottom and upper half
                    // (15,15) for BottomToTop.
                    if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:TopToBottom"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 65)); // V
                    }
                    else if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:BottomToTop"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15)); // V
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") 
                        || (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
                    {
                        // Plain portrait 4-up or 6-up RightBottom: top-right cell (60,15).
                        return getImage(imageName, new System.Windows.Point(60, 15)); // V
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 90)); // V
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") 
                        || (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15)); // V
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(60, 90)); // V
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                // Landscape booklet spreads need top binding in every branch.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // Landscape 2-up pages sit side by side, so LeftToRight puts page 2 on the
                    // right at X 60.
                    if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:LeftToRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 70)); // H
                        }
                    }
                    else if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:RightToLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 70)); // H
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom"))
                    {
                        // Landscape booklet 4-up RightBottom: upper row at X 60.
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 70)); // H
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") 
                        || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 100)); // H
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(12, 70)); // H
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") 
                        || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            //above
                            return getImage(imageName, new System.Windows.Point(60, 100)); // H
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape 2-up: right half (65,15) for LeftToRight and left half
                    // (15,15) for RightToLeft.
                    if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:LeftToRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(65, 15)); // V
                    }
                    else if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:RightToLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15)); // V
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom"))
                    {
                        // Plain landscape 4-up RightBottom: top-right cell (90,15).
                        return getImage(imageName, new System.Windows.Point(90, 15)); // V
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") 
                        || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 60)); // V
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom"))
                    {
                        return getImage(imageName, new System.Windows.Point(15, 15)); // V
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft")
                        || (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new System.Windows.Point(90, 60)); // V
                    }
                }
            }
            // Other counts or orders: no badge 2.
            return null;
        }

        /// <summary>
        /// Portrait booklet positions of badge 1. Every order from 4-up upward starts in a top
        /// corner, so only the half and the left or right side differ.
        /// </summary>
        private ImageDrawing getNUpPageLabel1PortraitBookletOn(ref string nup, ref string nupLayoutOrder, ref string binding, ref string imageName)
        {
            // 2-up TopToBottom: page 1 on the upper half at Y 12.
            if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:TopToBottom")
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(70, 12)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(12, 12)); // H
                }
            }
            else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:BottomToTop")
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(70, 50)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(12, 50)); // H
                }
            }
            else if (isPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
            {
                // Right-first orders start top-left of the half.
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(70, 12)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(12, 12)); // H
                }
            }
            else if (isPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new System.Windows.Point(100, 12)); // H
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new System.Windows.Point(40, 12)); // H
                }
            }
            return null;
        }

        /// <summary>
        /// Portrait dispatch for badge 1; plain sheets have four cases.
        /// </summary>
        private ImageDrawing getNUpPageLabel1Portrait(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
            {
                return getNUpPageLabel1PortraitBookletOn(ref nup, ref nupLayoutOrder, ref binding, ref imageName);
            }
            else if (booklet == "ns0000:Off")
            {
                // Plain portrait 2-up: upper half (15,15) for TopToBottom and lower half (15,65)
                // for BottomToTop.
                if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:TopToBottom")
                {
                    return getImage(imageName, new System.Windows.Point(15, 15)); // V
                }
                else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:BottomToTop")
                {
                    return getImage(imageName, new System.Windows.Point(15, 65)); // V
                }
                else if (isPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    // Right-first orders start at the top-left corner (15,15), left-first at the
                    // top-right (60,15).
                    return getImage(imageName, new System.Windows.Point(15, 15)); // V
                }
                else if (isPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(60, 15)); // V
                }
            }
            return null;
        }

        /// <summary>
        /// True if the presentation direction is right Bottom.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination is a any combination and the presentation direction is presentation direction right Bottom.</returns>
        private Boolean isPresentationDirectionRightBottom(ref string nup, ref string nupLayoutOrder)
        {
            // Matches every N-up count from 4 to 16 with RightBottom or BottomRight. Both orders
            // start in the top-left cell, which is why badge 1 uses one position for all of them.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True if the presentation directionleft Bottom.
        /// </summary>
        /// <param name="nup">Nup combination.</param>
        /// <param name="nupLayoutOrder">Nup presentation direction.</param>
        /// <returns>True if the combination is a any combination and the presentation direction is left Bottom.</returns>
        private Boolean isPresentationDirectionLeftBottom(ref string nup, ref string nupLayoutOrder)
        {
            // Matches every count from 4 to 16 with LeftBottom or BottomLeft, orders that start in
            // the top-right cell.
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Landscape positions of badge 1. Booklet spreads need top binding and use the upper row
        /// (Y 70) of the half; plain sheets use the top row (Y 15).
        /// </summary>
        private ImageDrawing getNUpPageLabel1Landscape(ref string imageName, ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            // Booklet spreads are recognised by ns0000:Bl4in1 or ns0000:On, as in every other
            // helper.
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
            {
                //Landscape
                //Booklet ON
                if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:LeftToRight"))
                {
                    // 2-up LeftToRight starts on the left (X 12) and RightToLeft on the right (X
                    // 60).
                    if (binding == "psk:BindTop")
                    {
                        //above
                        return getImage(imageName, new System.Windows.Point(12, 70)); // H
                    }
                }
                else if ((nup == "ns0000:_2" && nupLayoutOrder == "ns0000:RightToLeft"))
                {
                    if (binding == "psk:BindTop")
                    {
                        //above
                        return getImage(imageName, new System.Windows.Point(60, 70)); // H
                    }
                }
                else if (isPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    if (binding == "psk:BindTop")
                    {
                        //above
                        return getImage(imageName, new System.Windows.Point(12, 70)); // H
                    }
                }
                else if (isPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    if (binding == "psk:BindTop")
                    {
                        //above
                        return getImage(imageName, new System.Windows.Point(60, 70)); // H
                    }
                }
            }
            else if (booklet == "ns0000:Off")
            {
                // Plain landscape 2-up: left half (15,15) for LeftToRight and right half (65,15)
                // for RightToLeft.
                if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:LeftToRight")
                {
                    return getImage(imageName, new System.Windows.Point(15, 15)); // V
                }
                else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:RightToLeft")
                {
                    return getImage(imageName, new System.Windows.Point(65, 15)); // V
                }
                else if (isPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(15, 15)); // V
                }
                else if (isPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new System.Windows.Point(90, 15)); // V
                }
            }
            return null;
        }

        /// <summary>
        /// Badge 1 entry point; any orientation other than Portrait or Landscape gives null.
        /// </summary>
        private ImageDrawing getNUpPageLabel1(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            string imageName = "number_1.png";
            if (orientation == "Portrait")
            {
                return getNUpPageLabel1Portrait(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (orientation == "Landscape")
            {
                return getNUpPageLabel1Landscape(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            return null;
        }
        /// <summary>
        /// Picks the dividing-line image for the N-up count, for example ns0000:_4 gives
        /// line_V_4in1.png at (14,12) on a plain portrait sheet. Booklet spreads use the rotated
        /// booklet image placed by binding, and a landscape spread gets lines only for top binding.
        /// The count must have an IMAGE_DATA entry, which exists for 2, 4, 6, 9 and 16.
        /// </summary>
        private ImageDrawing getNUpBorderLine(string orientation, string booklet, string nup, string binding)
        {
            string imageName = "";
            // Split throws IndexOutOfRangeException for a value without an underscore, and the
            // caller's catch then yields a null icon.
            string combinationNum = nup.Split(new char[] { '_' })[1];

            if (orientation == "Landscape")
            {
                //Landscape(H)
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // A landscape page sits on a vertical spread, so the V booklet line image is
                    // used, placed at the top offset (6,68).
                    imageName = "line_booklet_V_" + combinationNum + "in1.png";
                    
                    if (binding == "psk:BindTop")
                    {
                        //above
                        return getImage(imageName, offset_booklet_top); // V                        
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape sheets use the page-area offset (12,14).
                    imageName = "line_H_" + combinationNum + "in1.png";
                    return getImage(imageName, offset_drawing_h);                    
                }
            }
            else if (orientation == "Portrait")
            {
                // A portrait page sits on a horizontal spread; the line image follows the page
                // half chosen by left or right binding.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    imageName = "line_booklet_H_" + combinationNum + "in1.png";
                    if (binding == "psk:BindRight")
                    {
                        // right
                        return getImage(imageName, offset_booklet_right);                        
                    }
                    else if (binding == "psk:BindLeft")
                    {
                        // left
                        return getImage(imageName, offset_booklet_left);                        
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain portrait sheets use the page-area offset (14,12).
                    imageName = "line_V_" + combinationNum + "in1.png";
                    return getImage(imageName, offset_drawing_v);                    
                }
            }
            // Any other booklet value or binding draws no lines.
            return null;
        }

        /// <summary>
        /// Picks the outer frame drawn in Frame border mode. Booklet spreads accept left, right and
        /// top binding in both orientations, while plain sheets use frame_H or frame_V at the
        /// page-area offset.
        /// </summary>
        private ImageDrawing getNUpBorderFrame(string orientation, string booklet,  string binding)
        {
            string imageName = "";
            if (orientation == "Landscape")
            {
                //Landscape(H)
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // Landscape pages use the vertical-spread frame.
                    imageName = "frame_booklet_V.png";
                    if (binding == "psk:BindRight")
                    {
                        // right
                        return getImage(imageName, offset_booklet_right);                        
                    }
                    else if (binding == "psk:BindLeft")
                    {
                        // left
                        return getImage(imageName, offset_booklet_left);                        
                    }
                    else if (binding == "psk:BindTop")
                    {
                        //above
                        return getImage(imageName, offset_booklet_top);                        
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape frame at (12,14).
                    imageName = "frame_H.png";
                    return getImage(imageName, offset_drawing_h);                    
                }
            }
            else if (orientation == "Portrait")
            {
                //Portrait(V)
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
                {
                    // Portrait pages use the horizontal-spread frame.
                    imageName = "frame_booklet_H.png";

                    if (binding == "psk:BindRight")
                    {
                        // right
                        return getImage(imageName, offset_booklet_right);                        
                    }
                    else if (binding == "psk:BindLeft")
                    {
                        // left
                        return getImage(imageName, offset_booklet_left);                        
                    }
                    else if (binding == "psk:BindTop")
                    {
                        //above
                        return getImage(imageName, offset_booklet_top);                        
                    }


                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain portrait frame at (14,12).
                    imageName = "frame_V.png";
                    return getImage(imageName, offset_drawing_v);                    
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the staple option to a staple bitmap at its IMAGE_DATA position. Single-corner
        /// options use the oblique images, the ns0000 Zero variants the 0degrees images, and the
        /// Dual options the two-staple images. Unknown values and psk:None return null. Passing
        /// psk:Color keeps the staple in its own colors whatever the print color is.
        /// </summary>
        private ImageDrawing getStapleImage(string orientation, string stapling, string color, string twoColor)
        {
            if (orientation == "Landscape")
            {
                // Landscape sheets use the H staple images, for example psk:StapleTopLeft gives
                // staple_H_oblique_left.png at (6,6).
                if (stapling == "psk:StapleTopLeft")
                {
                    return getImage("staple_H_oblique_left.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "ns0000:StapleTopLeftZero")
                {
                    return getImage("staple_H_left_0degrees.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "psk:StapleTopRight")
                {
                    return getImage("staple_H_oblique_right.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "ns0000:StapleTopRightZero")
                {
                    return getImage("staple_H_right_0degrees.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "psk:StapleDualLeft")
                {
                    return getImage("staple_H_left.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "psk:StapleDualTop")
                {
                    return getImage("staple_H_top.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "psk:StapleDualRight")
                {
                    return getImage("staple_H_right.png", "psk:Color", "ns0000:Off", true);
                }
            }
            else if (orientation == "Portrait")
            {
                //Portrait(V)
                if (stapling == "psk:StapleTopLeft")
                {
                    // Portrait sheets use the V images, for example psk:StapleTopRight gives
                    // staple_V_oblique_right.png at (77,6).
                    return getImage("staple_V_oblique_left.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "ns0000:StapleTopLeftZero")
                {
                    return getImage("staple_V_left_0degrees.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "psk:StapleTopRight")
                {
                    return getImage("staple_V_oblique_right.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "ns0000:StapleTopRightZero")
                {
                    return getImage("staple_V_right_0degrees.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "psk:StapleDualLeft")
                {
                    return getImage("staple_V_left.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "psk:StapleDualTop")
                {
                    return getImage("staple_V_top.png", "psk:Color", "ns0000:Off", true);
                }
                if (stapling == "psk:StapleDualRight")
                {
                    return getImage("staple_V_right.png", "psk:Color", "ns0000:Off", true);
                }
            }
            // No recognised staple option or orientation.
            return null;
        }

        /// <summary>
        /// Maps orientation and punch option to a hole image named punch_{H or
        /// V}_{edge}_{count}.png, placed at its IMAGE_DATA position in original colors. Any other
        /// pair, including psk:None, returns null.
        /// </summary>
        private ImageDrawing getPunchImage(string orientation, string punch)
        {
            // Landscape hole images; the right-edge variants sit at X 116 and the others at (6,6).
            if (orientation == "Landscape" && punch == "ns0000:TwoHolesLeft")
            {
                //Landscape
                return getImage("punch_H_left_2.png");
            }
            if (orientation == "Landscape" && punch == "ns0000:TwoHolesRight")
            {
                //Landscape
                return getImage("punch_H_right_2.png");
            }
            if (orientation == "Landscape" && punch == "ns0000:TwoHolesTop")
            {
                //Landscape
                return getImage("punch_H_top_2.png");
            }
            if (orientation == "Landscape" && punch == "ns0000:ThreeHolesLeft")
            {
                //Landscape
                return getImage("punch_H_left_3.png");
            }
            if (orientation == "Landscape" && punch == "ns0000:ThreeHolesRight")
            {
                //Landscape

                return getImage("punch_H_right_3.png");
            }
            if (orientation == "Landscape" && punch == "ns0000:ThreeHolesTop")
            {
                //Landscape

                return getImage("punch_H_top_3.png");
            }
            if (orientation == "Landscape" && punch == "ns0000:FourHolesLeft")
            {
                //Landscape

                return getImage("punch_H_left_4.png");
            }
            if (orientation == "Landscape" && punch == "ns0000:FourHolesRight")
            {
                //Landscape

                return getImage("punch_H_right_4.png");
            }
            if (orientation == "Landscape" && punch == "ns0000:FourHolesTop")
            {
                //Landscape
                return getImage("punch_H_top_4.png");
            }
            // Portrait hole images; the right-edge variants sit at X 86.
            if (orientation == "Portrait" && punch == "ns0000:TwoHolesLeft")
            {
                //Portrait(V)
                return getImage("punch_V_left_2.png");
            }
            if (orientation == "Portrait" && punch == "ns0000:TwoHolesRight")
            {
                //Portrait(V)
                return getImage("punch_V_right_2.png");
            }
            if (orientation == "Portrait" && punch == "ns0000:TwoHolesTop")
            {
                //Portrait(V)
                return getImage("punch_V_top_2.png");
            }
            if (orientation == "Portrait" && punch == "ns0000:ThreeHolesLeft")
            {
                //Portrait(V)
                return getImage("punch_V_left_3.png");
            }
            if (orientation == "Portrait" && punch == "ns0000:ThreeHolesRight")
            {
                //Portrait(V)
                return getImage("punch_V_right_3.png");
            }
            if (orientation == "Portrait" && punch == "ns0000:ThreeHolesTop")
            {
                //Portrait(V)
                return getImage("punch_V_top_3.png");
            }
            if (orientation == "Portrait" && punch == "ns0000:FourHolesLeft")
            {
                //Portrait(V)
                return getImage("punch_V_left_4.png");
            }
            if (orientation == "Portrait" && punch == "ns0000:FourHolesRight")
            {
                //Portrait(V)
                return getImage("punch_V_right_4.png");
            }
            if (orientation == "Portrait" && punch == "ns0000:FourHolesTop")
            {
                //Portrait(V)
                return getImage("punch_V_top_4.png");
            }
            // No matching punch option for this orientation.
            return null;
        }

        /// <summary>
        /// Draws the binding-margin image on a booklet spread only when the margin option is
        /// exactly ns0000:On. The image depends only on orientation: the left margin on a portrait
        /// page's spread or the top margin on a landscape page's spread.
        /// </summary>
        private ImageDrawing getBindingImageBooklet(string orientation, string binding, string bindingMargin, string color, string twoColor)
        {

            // Any value other than ns0000:On, including an empty string, draws no margin.
            if (bindingMargin != "ns0000:On")
            {
                return null;
            }

            string imageName = "";
            System.Windows.Point offset = new System.Windows.Point(0, 0);

            // Landscape page: Bind_ON_V_top.png at (5,61).
            if (orientation == "Landscape")
            {
                imageName = "Bind_ON_V_top.png";
                offset = offset_bind_booklet_v;

            }
            else if (orientation == "Portrait")
            {
                // Portrait page: Bind_ON_H_left.png at (61,5).
                imageName = "Bind_ON_H_left.png";
                offset = offset_bind_booklet_h;                
            }

            // psk:Color keeps the margin image in its own colors.
            return getImage(imageName, offset, "psk:Color", "ns0000:Off", true);
        }

        /// <summary>
        /// Builds the file name and the position key from the same parts. For example Landscape,
        /// psk:BindRight and margin ns0000:On give Bind_ON_H_right.png at H_right (116,6). Any
        /// margin value other than ns0000:Off selects the ON image; an unknown orientation or
        /// binding returns null.
        /// </summary>
        private ImageDrawing getBindingImage(string orientation, string binding, string bindingMargin, string punch,  string color, string twoColor)
        {
            string imageName = "Bind_";
            string posName = "";
            // Only the file name carries the ON_ part; the position key does not, so ON and plain
            // images share positions.
            if (bindingMargin != "ns0000:Off")
            {
                // ON
                imageName += "ON_";
            }

            // Landscape sheets use H names and portrait sheets V names.
            if (orientation == "Landscape")
            {
                //Landscape                
                imageName += "H_";
                posName += "H_";
            }
            else if (orientation == "Portrait")
            {
                imageName += "V_";
                posName += "V_";
            }
            else
            {
                return null;
            }

            // The binding edge becomes the suffix of both strings.
            if (binding == "psk:BindLeft")
            {
                imageName += "left";
                posName += "left";
            }
            else if (binding == "psk:BindRight")
            {
                imageName += "right";
                posName += "right";
            }
            else if (binding == "psk:BindTop")
            {
                imageName += "top";
                posName += "top";
            }
            else
            {
                return null;
            }            
            
            // The file name gets its extension only after the position key is complete, so posName
            // keeps the form H_right.
            imageName +=  ".png";

            System.Windows.Point offset;
            // The six keys built above all exist in BindingImagePoints.
            if (BindingImagePoints.ContainsKey(posName))
            {
                offset = BindingImagePoints[posName];
            }
            else
            {
                return null;
            }
            // psk:Color keeps the binding image in its own colors in every color mode.
            return getImage(imageName, offset, "psk:Color", "ns0000:Off", true);
        }

        /// <summary>
        /// Names the overleaf strip on the side opposite the binding: BindLeft gives right, BindTop
        /// bottom and BindRight left. In booklet mode the orientation letter is swapped (Portrait
        /// uses H, Landscape V) and the booklet image set is used. Color and twoColor are passed
        /// on, so the strip follows the grayscale and two-color modes and keeps its transparency.
        /// </summary>
        private ImageDrawing getDuplexImage(string orientation, string duplex, string binding, string color, string twoColor, string booklet, string bookletBinding="")
        {
            string imageName = "overleaf_";
            // Booklet mode is recognised by ns0000:Bl4in1 or ns0000:On.
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
            {
                //Booklet ON
                imageName += "booklet_";

                // Booklet spreads swap the letter, as in getBookletImage.
                if (orientation == "Landscape")
                {
                    imageName += "V_";
                }
                else if (orientation == "Portrait")
                {
                    imageName += "H_";
                }

                // The binding tests run in order, so a left or top binding wins before the
                // bottom-bind page type is considered.
                if (binding == "psk:BindLeft")
                {
                    imageName += "right";
                }
                else if (binding == "psk:BindTop")
                {
                    imageName += "bottom";
                }
                else if (isBookletDriver && bookletBinding == "ns0000:BottomBind")
                {
                    // A booklet driver with a bottom-bound page type gets a top strip whenever the
                    // binding is neither left nor top.
                    imageName += "top";
                }
                else if (binding == "psk:BindRight")
                {
                    imageName += "left";
                }
            }
            else
            {
                //Booklet OFF
                if (orientation == "Landscape")
                {
                    //Landscape
                    imageName += "H_";
                }
                else if (orientation == "Portrait")
                {
                    //Portrait
                    imageName += "V_";
                }

                // Plain sheets use the same opposite-side rule with the sheet's own letter, for
                // example Portrait BindTop gives overleaf_V_bottom.png at (0,76).
                if (binding == "psk:BindLeft")
                {
                    imageName += "right";
                }
                else if (binding == "psk:BindTop")
                {
                    imageName += "bottom";
                }
                else if (binding == "psk:BindRight")
                {
                    imageName += "left";
                }
            }

            imageName += ".png";
            // Drawn at the strip's IMAGE_DATA position.
            return getImage(imageName, color, twoColor, true);
        }

        /// <summary>
        /// Chooses the quality badge by color setting and draws it in the current color mode at
        /// (-25,4).
        /// </summary>
        private ImageDrawing getColorSettingsImage(string colorSettings, string color)
        {
            string imageName = "07_Quality_";

            // Each known setting appends one badge file name to the 07_Quality_ prefix.
            if (colorSettings == "ns0000:Document")
            {
                imageName += "text_01.png";
            }
            else if (colorSettings == "ns0000:Photo")
            {
                imageName += "photo_01.png";
            }
            else if (colorSettings == "ns0000:DTP")
            {
                imageName += "dtp_01.png";
            }
            else if (colorSettings == "ns0000:Web")
            {
                imageName += "web_01.png";
            }
            else if (colorSettings == "ns0000:CAD")
            {
                imageName += "cad_01.png";
            }
            else if (colorSettings == "ns0000:Auto")
            {
                imageName += "auto_01.png";
            }
            else if (colorSettings == "ns0000:Presentation")
            {
                imageName += "presen_01.png";
            }
            else if (colorSettings == "ns0000:Custom")
            {
                imageName += "custom_01.png";
            }
            else if (colorSettings == "ns0000:Disable")
            {
                imageName += "disable_01.png";
            }

            // twoColor is fixed to ns0000:Off, which getTwoColorCorrectionValue does not
            // recognise, so under two-color printing the badge keeps its original colors.
            return getImage(imageName, color, "ns0000:Off", true);
        }

        /// <summary>
        /// Plain paper background: any orientation other than Portrait draws the landscape paper.
        /// </summary>
        private ImageDrawing getPaperImage(string orientation)
        {
            string imageName = orientation == "Portrait" ? "paper_V.png" : "paper_H.png";

            // The paper is always drawn in its original colors.
            return getImage(imageName, "psk:Color", "ns0000:Off");
        }

        /// <summary>
        /// Booklet spreads use the opposite letter: a portrait page sits on a horizontal spread
        /// (paper_booklet_H) and a landscape page on a vertical one.
        /// </summary>
        private ImageDrawing getBookletImage(string orientation)
        {
            string imageName = orientation == "Portrait" ? "paper_booklet_H.png" : "paper_booklet_V.png";

            return getImage(imageName, "psk:Color", "ns0000:Off");
        }

        /// <summary>
        /// Draws the booklet border frame, placed by page type rather than binding: right, left,
        /// top or bottom. Any other page type leaves the frame at (0,0). The frame letter follows
        /// the spread orientation, as in getBookletImage.
        /// </summary>
        private ImageDrawing getBookletBorderImage(string orientation, string bookletBinding)
        {
            string imageName = orientation == "Portrait" ? "frame_booklet_H.png" : "frame_booklet_V.png";

            System.Windows.Point offset = new System.Windows.Point();
            // For example ns0000:LeftBind puts the frame at (68,6), over the right half of the
            // spread.
            if (bookletBinding == "ns0000:RightBind")
            {
                offset = offset_booklet_right;
            }
            else if (bookletBinding == "ns0000:LeftBind")
            {
                offset = offset_booklet_left;
            }
            else if (bookletBinding == "ns0000:TopBind")
            {
                offset = offset_booklet_top;
            }
            else if (bookletBinding == "ns0000:BottomBind")
            {
                offset = offset_booklet_bottom;
            }

            // Drawn in original colors at the chosen offset.
            return getImage(imageName, offset);
        }

        /// <summary>
        /// Draws the overlay frame for the orientation.
        /// </summary>
        private ImageDrawing getOverlayImage(string orientation)
        {
            string imageName = orientation == "Portrait" ? "overlay_frame_V.png" : "overlay_frame_H.png";
            // This explicit (14,14) overrides the (12,12) stored in IMAGE_DATA for the overlay
            // frames.
            System.Windows.Point offset = new System.Windows.Point(14, 14);

            return getImage(imageName, offset);
        }

        /// <summary>
        /// Selects the page-content image. Booklet mode builds layout_booklet_{H or V}_{N}in1 with
        /// a _B or _S suffix when manual zoom is above or below autoZoom, placed by binding. A
        /// poster builds poster_{V or H}_{2x2, 3x3 or 4x4}, with _line when the poster margin is
        /// on. Otherwise layout_{V or H}_{N}in1 gets the same zoom suffixes, and the image is
        /// recoloured for grayscale or two-color with its transparency kept.
        /// </summary>
        private ImageDrawing getColorImage(string orientation, string nup, string poster, string postermargin, string color, string twoColor, string booklet, string binding, string zoom, string zoomScale, string bookletBinding="", string bookletBorder = "", int autoZoom = 100)
        {
            string imageName = "";
            // N is the text after the underscore of the N-up value, for example ns0000:_9 gives 9;
            // a value without an underscore throws here.
            string combinationNum = nup.Split(new char[] { '_' })[1];
            int pZoomScale = 0;
            // A non-numeric scale parses as 0, so manual zoom then picks the reduced _S image.
            Int32.TryParse(zoomScale, out pZoomScale);

            // Booklet mode is recognised by ns0000:Bl4in1 or ns0000:On.
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On") // Booklet ON
            {
                imageName = "layout_booklet";
                // Booklet spreads swap letters again: portrait pages use the H spread images and
                // landscape pages the V ones.
                if (orientation == "Portrait")
                {
                    if (zoom.Equals("ns0000:Manual"))
                    {
                        // For example manual zoom 50 on a portrait booklet 2-up gives
                        // layout_booklet_H_2in1_S.png, and exactly 100 gives the unsuffixed image.
                        if (pZoomScale > autoZoom)
                        {
                            imageName = imageName + "_H_" + combinationNum + "in1_B.png";
                        }
                        else if (pZoomScale < autoZoom)
                        {
                            imageName = imageName + "_H_" + combinationNum + "in1_S.png";
                        }
                        else
                        {
                            imageName = imageName + "_H_" + combinationNum + "in1.png";
                        }
                    }
                    else
                    {
                        imageName = imageName + "_H_" + combinationNum + "in1.png";
                    }
                }
                else if (orientation == "Landscape")
                {
                    if (zoom.Equals("ns0000:Manual"))
                    {
                        if (pZoomScale > autoZoom)
                        {
                            imageName = imageName + "_V_" + combinationNum + "in1_B.png";
                        }
                        else if (pZoomScale < autoZoom)
                        {
                            imageName = imageName + "_V_" + combinationNum + "in1_S.png";
                        }
                        else
                        {
                            imageName = imageName + "_V_" + combinationNum + "in1.png";
                        }
                    }
                    else
                    {
                        imageName = imageName + "_V_" + combinationNum + "in1.png";
                    }
                }

                // For a binding other than right, left or top, the image is placed at (0,0).
                System.Windows.Point offset = new System.Windows.Point();
                if (binding == "psk:BindRight")
                {
                    offset = offset_booklet_right;
                }
                else if (binding == "psk:BindLeft")
                {
                    offset = offset_booklet_left;
                }
                else if (binding == "psk:BindTop")
                {
                    offset = offset_booklet_top;
                }

                // Booklet images return here, with an explicit position, because their IMAGE_DATA
                // entries hold offset_notuse.
                return getImage(imageName, offset, color, twoColor, true);
            }
            else if (poster != "ns0000:_1")
            {
                //N-Up and PostNup
                string nthNup = "";
                // The poster count maps to the tile grid: ns0000:_4 to 2x2, _9 to 3x3 and _16 to
                // 4x4.
                if (poster == "ns0000:_4")
                {
                    nthNup = "2x2";
                }
                else if (poster == "ns0000:_9")
                {
                    nthNup = "3x3";
                }
                else if (poster == "ns0000:_16")
                {
                    nthNup = "4x4";
                }

                // Poster images use V and H by the sheet's own orientation and are drawn at the
                // paper origin from IMAGE_DATA.
                if (orientation == "Portrait")
                {
                    imageName = "poster_V_" + nthNup;
                }
                else if (orientation == "Landscape")
                {
                    imageName = "poster_H_" + nthNup;
                }

                //intervalLine
                if (postermargin == "ns0000:On")
                {
                    // A poster margin of ns0000:On selects the variant with lines between tiles.
                    imageName += "_line.png";
                }
                else
                {
                    imageName += ".png";
                }
            }
            else if (orientation == "Portrait")
            {
                //N-Up print : Under user control.
                if (zoom.Equals("ns0000:Manual"))
                {
                    // For example manual zoom 150 on portrait 2-up gives layout_V_2in1_B.png at
                    // (14,12).
                    if (pZoomScale > autoZoom)
                    {
                        imageName = "layout_V_" + combinationNum + "in1_B.png";
                    }
                    else if (pZoomScale < autoZoom)
                    {
                        imageName = "layout_V_" + combinationNum + "in1_S.png";
                    }
                    else
                    {
                        imageName = "layout_V_" + combinationNum + "in1.png";
                    }
                }
                else
                {
                    imageName = "layout_V_" + combinationNum + "in1.png";
                }

            }
            else if (orientation == "Landscape")
            {

                //N-Up print : Under user control.
                if (zoom.Equals("ns0000:Manual"))
                {
                    if (pZoomScale > autoZoom)
                    {
                        imageName = "layout_H_" + combinationNum + "in1_B.png";
                    }
                    else if (pZoomScale < autoZoom)
                    {
                        imageName = "layout_H_" + combinationNum + "in1_S.png";
                    }
                    else
                    {
                        imageName = "layout_H_" + combinationNum + "in1.png";
                    }
                }
                else
                {
                    imageName = "layout_H_" + combinationNum + "in1.png";
                }
            }
            
            // Non-booklet images use their IMAGE_DATA positions: the page-area offset for layouts
            // and the paper origin for posters.
            return getImage(imageName, color, twoColor, true);
        }

        /// <summary>
        /// Computes a fit scale in percent from an output-size and an input-size feature. It
        /// returns 100 when the output option is UsePaperSize or NearestPaperSize; otherwise it
        /// takes the smaller of a width ratio and a height ratio, times 100, rounded with
        /// Math.Round's default to-even rule. Any exception, such as an absent PS_OutToInSize key
        /// or a zero divisor, also yields 100.
        /// </summary>
        private int computeAutoZoom(Feature outputSizeFeature, Feature inputSizeFeature)
        {
            try
            {
                // These two output choices mean no size change, so no ratio is computed.
                if (outputSizeFeature.CurrentlySelectedOption.OptionName == "ns0000:UsePaperSize"
                                  || outputSizeFeature.CurrentlySelectedOption.OptionName == "ns0000:NearestPaperSize")
                {
                    return 100;
                }

                // The output option is first mapped through PS_OutToInSize to a paper name that
                // getPaperSizeWidth and getPaperSizeHeight accept.
                Decimal outWidth = (Decimal)ZoomSettingViewModel.getPaperSizeWidth(PrintSettingsCollection.PS_OutToInSize[outputSizeFeature.CurrentlySelectedOption.OptionName]);
                Decimal outHeight = (Decimal)ZoomSettingViewModel.getPaperSizeHeight(PrintSettingsCollection.PS_OutToInSize[outputSizeFeature.CurrentlySelectedOption.OptionName]);
                Decimal inWidth = (Decimal)ZoomSettingViewModel.getPaperSizeWidth(inputSizeFeature.CurrentlySelectedOption.OptionName);
                Decimal inHeight = (Decimal)ZoomSettingViewModel.getPaperSizeHeight(inputSizeFeature.CurrentlySelectedOption.OptionName);
                // Each size goes from microns to inches to pixels, so both ratios compare values
                // in the same unit.
                Decimal inWidthPx = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(outWidth));
                Decimal outWidthPx = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(inWidth));
                Decimal outHeightPx = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(outHeight));
                Decimal inHeightPx = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(inHeight));
            
                // ratioX divides the pixel width derived from the mapped output size by the one
                // derived from the input size, and ratioY the output height by the input height.
                Decimal ratioX = inWidthPx / outWidthPx;
                Decimal ratioY = outHeightPx / inHeightPx;
                // The smaller ratio is taken, so the page fits both ways; for example ratios 0.5
                // and 0.6 give 0.5 and a result of 50.
                Decimal ratio = ratioX > ratioY ? ratioY : ratioX;

                return (int)Math.Round(ratio * 100M, 0);
            }
            catch
            {
                return 100;
            }
        }

        /// <summary>
        /// Draws the image at its IMAGE_DATA position in its original colors.
        /// </summary>
        private ImageDrawing getImage(string imageName)
        {
            // Entries holding offset_notuse must not come through here, or the image lands at
            // double.MinValue.
            return getImage(imageName, IMAGE_DATA[imageName].Position);
        }

        /// <summary>
        /// Draws the image at an explicit position in its original colors.
        /// </summary>
        private ImageDrawing getImage(string imageName, System.Windows.Point position)
        {
            // The full URI is the base, the folder from IMAGE_DATA and the file name, so an absent
            // key throws before any loading.
            BitmapImage img = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);
            // The rectangle takes the bitmap's pixel size, so each layer is drawn one unit per
            // pixel, which the offsets in this class assume.
            return new ImageDrawing(img, new System.Windows.Rect(position, new System.Windows.Size(img.PixelWidth, img.PixelHeight)));
        }

        /// <summary>
        /// Dispatches on color mode with case-insensitive comparison. psk:Grayscale converts to
        /// gray and ns0000:On applies the two-color correction; everything else, including
        /// psk:Color and auto color, draws the original bitmap. alpha asks the converters to
        /// restore the source transparency.
        /// </summary>
        private ImageDrawing getImage(string imageName, System.Windows.Point position, string color, string twoColor, bool alpha = false)
        {
            if (color.Equals("psk:Grayscale", StringComparison.OrdinalIgnoreCase))
            {
                return getGrayScaleImage(imageName, position, color, alpha);
            }
            else if (color.Equals("ns0000:On", StringComparison.OrdinalIgnoreCase))
            {
                return getTwoColorImage(imageName, position, twoColor, alpha);
            }

            // psk:Color, auto color and any other value reach this plain path.
            return getImage(imageName, position);
        }

        /// <summary>
        /// Same dispatch using the IMAGE_DATA position; entries holding offset_notuse need the
        /// explicit-position overload instead.
        /// </summary>
        private ImageDrawing getImage(string imageName, string color, string twoColor, bool alpha = false)
        {
            return getImage(imageName, IMAGE_DATA[imageName].Position, color, twoColor, alpha);
        }


        /// <summary>
        /// Returns the base color mixed into colored areas for each two-color pair, compared
        /// case-insensitively. It returns null for an unknown pair, and every caller treats null as
        /// no correction.
        /// </summary>
        private Color? getTwoColorCorrectionValue(string twoColor)
        {
            Color? twoColorValue;
            if (twoColor.Equals("ns0000:BlackR", StringComparison.OrdinalIgnoreCase))
            {
                twoColorValue = Color.FromArgb(128, 0, 0);
            }
            else if (twoColor.Equals("ns0000:BlackG", StringComparison.OrdinalIgnoreCase))
            {
                twoColorValue = Color.FromArgb(0, 64, 0);
            }
            else if (twoColor.Equals("ns0000:BlackB", StringComparison.OrdinalIgnoreCase))
            {
                twoColorValue = Color.FromArgb(0, 0, 128);
            }
            else if (twoColor.Equals("ns0000:BlackC", StringComparison.OrdinalIgnoreCase))
            {
                twoColorValue = Color.FromArgb(0, 96, 96);
            }
            else if (twoColor.Equals("ns0000:BlackM", StringComparison.OrdinalIgnoreCase))
            {
                twoColorValue = Color.FromArgb(128, 0, 128);
            }
            else if (twoColor.Equals("ns0000:BlackY", StringComparison.OrdinalIgnoreCase))
            {
                twoColorValue = Color.FromArgb(96, 96, 0);
            }
            else if (twoColor.Equals("ns0000:BlackCR", StringComparison.OrdinalIgnoreCase))
            {
                twoColorValue = Color.FromArgb(126, 45, 26);
            }
            else
            {
                twoColorValue = null;
            }
            return twoColorValue;
        }

        /// <summary>
        /// Converts a WPF bitmap to GDI+ by PNG-encoding it into memory and decoding it with
        /// System.Drawing. GDI+ needs the stream for the whole life of a bitmap created from a
        /// stream, so the pixels are copied into a second Bitmap that does not depend on it, and
        /// the temporary one is disposed at the end of the using block.
        /// </summary>
        public Bitmap BitmapImageToBitmap(BitmapImage src)
        {
            Bitmap bitmap = null;

            // PNG keeps the alpha channel through the round trip.
            var enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(src));
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                enc.Save(ms);

                using (Bitmap temp = new Bitmap(ms))
                {
                    // Clearing the reference means the finally block disposes the stream only when
                    // an exception happened before this point.
                    ms = null;
                    // The copy has no tie to the stream.
                    bitmap = new Bitmap(temp);
                }
            }
            finally
            {
                if (ms != null)
                    ms.Dispose();
            }
            return bitmap;
        }

        /// <summary>
        /// Converts a GDI+ image to a frozen-in-memory WPF BitmapImage via a PNG stream.
        /// </summary>
        public BitmapImage ImageToBitmapImage(System.Drawing.Image src)
        {
            var bitmapImage = new BitmapImage();

            using (MemoryStream ms = new MemoryStream())
            {
                src.Save(ms, ImageFormat.Png);

                // The stream is rewound so the decoder reads from the first byte.
                ms.Position = 0;

                bitmapImage.BeginInit();
                bitmapImage.StreamSource = ms;
                // OnLoad decodes everything in EndInit, so the BitmapImage stays usable after the
                // using block disposes the stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
            }

            return bitmapImage;
        }

        /// <summary>
        /// Copies a WPF bitmap into a 32bpp ARGB GDI+ bitmap. The source is converted to Bgra32
        /// first when needed, whose per-pixel byte order B, G, R, A matches GDI+ Format32bppArgb in
        /// memory. The source stride width*4 equals the GDI+ stride for that format, so one block
        /// copy fills every row. On a copy failure the new bitmap is disposed and the exception
        /// rethrown.
        /// </summary>
        public Bitmap FormatConvertedBitmapToBitmap(FormatConvertedBitmap src)
        {
            BitmapSource currentBitmapSource = src;
            if (currentBitmapSource.Format != PixelFormats.Bgra32)
            {
                currentBitmapSource = new FormatConvertedBitmap(currentBitmapSource, PixelFormats.Bgra32, null, 0.0);
                // The converted source is frozen so it cannot change while its pixels are copied.
                currentBitmapSource.Freeze();
            }

            int width = currentBitmapSource.PixelWidth;
            int height = currentBitmapSource.PixelHeight;
            // With Bgra32 this is width*4, for example 276 bytes per row for a 69 px wide image.
            int stride = width * currentBitmapSource.Format.BitsPerPixel / 8;

            // Four bytes per pixel for the whole image, matching the stride times the height.
            byte[] data = new byte[width * height * 4];
            currentBitmapSource.CopyPixels(data, stride, 0);

            Bitmap retBitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            BitmapData retBitmapData = null;
            try
            {
                // Locked write-only in the same 32bpp ARGB format, so the bytes go in without
                // conversion.
                retBitmapData = retBitmap.LockBits(
                                    new Rectangle(0, 0, width, height),
                                    System.Drawing.Imaging.ImageLockMode.WriteOnly,
                                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Runtime.InteropServices.Marshal.Copy(data, 0, retBitmapData.Scan0, data.Length);
            }
            catch
            {
                // The bitmap is disposed and nulled so the finally block skips UnlockBits and the
                // caller gets no half-filled image.
                retBitmap.Dispose();
                retBitmap = null;
                throw;
            }
            finally
            {
                // Unlocking happens only for a live bitmap that was actually locked.
                if (retBitmap != null && retBitmapData != null)
                    retBitmap.UnlockBits(retBitmapData);
            }
            return retBitmap;
        }

        /// <summary>
        /// Recolours an image for two-color printing. Pixels whose RGB channels differ by at least
        /// TwoColorThreshold become the pair's base color plus the pixel's gray value, clamped to
        /// 0..255, and near-neutral pixels keep their original RGB. An unknown pair, an unsupported
        /// pixel depth or a bottom-up stride falls back to the original image. The result is
        /// written into the Bgra32 copy of the grayscale conversion, whose alpha bytes are left
        /// unchanged.
        /// </summary>
        private ImageDrawing getTwoColorImage(string imageName, System.Windows.Point position, string twoColor, bool alpha = false)
        {
            // The same bitmap serves as the color source, as the input of the gray conversion and
            // as the opacity mask.
            BitmapImage imgBi = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);

            int bR = 0;
            int bG = 0;
            int bB = 0;

            // The pair is resolved first, so an unknown pair returns before any pixel work.
            Color? twoColorValue = getTwoColorCorrectionValue(twoColor);
            if (twoColorValue != null)
            {
                bR = twoColorValue.Value.R;
                bG = twoColorValue.Value.G;
                bB = twoColorValue.Value.B;
            }
            else
            {
                // Invalid Twocolor Corrective Value
                return getImage(imageName, position);
            }

            // The original pixels are copied into a byte array and unlocked before the gray pass,
            // so the loop reads colors only from that array.
            Bitmap original = BitmapImageToBitmap(imgBi);
            // Depth is bytes per pixel; only 3-byte and 4-byte layouts are accepted.
            int depthOriginal = System.Drawing.Image.GetPixelFormatSize(original.PixelFormat) / 8;
            if (depthOriginal < 3 || depthOriginal > 4)
            {
                // Not 24bit or 32bit Color Image
                return getImage(imageName, position);
            }
            // FloatState Created
            BitmapData dataOriginal = original.LockBits(
                                        new Rectangle(0, 0, original.Width, original.Height),
                                        ImageLockMode.ReadWrite,
                                        original.PixelFormat);
            // A negative stride means rows are stored bottom-up. The row-major offsets below
            // assume top-down rows, so such images are returned unchanged.
            if (dataOriginal.Stride < 0)
            {
                // Bottom Up Image (ex: .bmp)
                original.UnlockBits(dataOriginal);
                return getImage(imageName, position);
            }
            // Stride times height covers every row including any padding bytes.
            byte[] byteOriginal = new byte[dataOriginal.Stride * dataOriginal.Height];
            System.Runtime.InteropServices.Marshal.Copy(dataOriginal.Scan0, byteOriginal, 0, byteOriginal.Length);
            original.UnlockBits(dataOriginal);

            // Gray32Float gives each pixel a single gray value. FormatConvertedBitmapToBitmap
            // turns that into a Bgra32 bitmap with the gray in B, G and R, and that bitmap becomes
            // the output buffer.
            FormatConvertedBitmap converted = new FormatConvertedBitmap();
            converted.BeginInit();
            converted.Source = imgBi;
            converted.DestinationFormat = PixelFormats.Gray32Float;
            converted.EndInit();
            Bitmap grayscale = FormatConvertedBitmapToBitmap(converted);

            // The same depth check as for the original; the Bgra32 result is 4 bytes per pixel.
            int depthGrayscale = System.Drawing.Image.GetPixelFormatSize(grayscale.PixelFormat) / 8;
            if(depthGrayscale < 3 || depthGrayscale > 4)
            {
                // Not 24bit or 32bit Color Image
                return getImage(imageName, position);
            }
            // FloatState Created
            BitmapData dataGrayscale = grayscale.LockBits(
                                        new Rectangle(0, 0, grayscale.Width, grayscale.Height),
                                        ImageLockMode.ReadWrite,
                                        grayscale.PixelFormat);
            // Bottom-up grayscale data is also returned unchanged after unlocking.
            if (dataGrayscale.Stride < 0)
            {
                // Bottom Up Image (ex: .bmp)
                grayscale.UnlockBits(dataGrayscale);
                return getImage(imageName, position);
            }
            // The grayscale buffer stays locked while it is read and rewritten, and is copied back
            // before unlocking.
            byte[] byteDataGrayscale = new byte[dataGrayscale.Stride * grayscale.Height];
            System.Runtime.InteropServices.Marshal.Copy(dataGrayscale.Scan0, byteDataGrayscale, 0, byteDataGrayscale.Length);

            // Visits every pixel row by row.
            for (int row = 0; row < dataGrayscale.Height; row++)
            {
                for (int col = 0; col < dataGrayscale.Width; col++)
                {
                    // Offset of the pixel's first byte; in memory order the bytes are B at +0, G
                    // at +1 and R at +2.
                    int position_i = row * dataGrayscale.Stride + col * depthGrayscale;

                    // Color comes from the original pixel at the same offset.
                    int R = byteOriginal[position_i + 2];
                    int G = byteOriginal[position_i + 1];
                    int B = byteOriginal[position_i + 0];

                    int diffRB = Math.Abs(R - B);
                    int diffRG = Math.Abs(R - G);
                    int diffBG = Math.Abs(B - G);
                    // Example with ns0000:BlackR (128,0,0): a red pixel (200,40,40) over a gray
                    // value of 90 becomes (218,90,90), while a pixel (120,118,121) differs by at
                    // most 3 and keeps its RGB.
                    if (diffRB >= TwoColorThreshold || diffRG >= TwoColorThreshold || diffBG >= TwoColorThreshold)
                    {
                        // Math.Min caps each channel at 255, for example 128 + 200 gives 255 for
                        // red.
                        R = Math.Max(0, Math.Min(255, bR + byteDataGrayscale[position_i + 2]));
                        G = Math.Max(0, Math.Min(255, bG + byteDataGrayscale[position_i + 1]));
                        B = Math.Max(0, Math.Min(255, bB + byteDataGrayscale[position_i + 0]));
                    }
                    // Both paths write back into the grayscale buffer, so neutral pixels get their
                    // original color rather than the gray value.
                    byteDataGrayscale[position_i + 2] = (byte)R;
                    byteDataGrayscale[position_i + 1] = (byte)G;
                    byteDataGrayscale[position_i + 0] = (byte)B;
                }
            }
            // TwoColorValue Corrected

            System.Runtime.InteropServices.Marshal.Copy(byteDataGrayscale, 0, dataGrayscale.Scan0, byteDataGrayscale.Length);
            // After the copy back and unlock, the buffer's bitmap holds the recoloured image.
            grayscale.UnlockBits(dataGrayscale);
            // Turned back into a WPF image through a PNG stream.
            BitmapImage retBi = ImageToBitmapImage(grayscale);
            // Positioned at the requested point with its own pixel size.
            ImageDrawing imgTemp = new ImageDrawing(retBi, new Rect(position, new System.Windows.Size(retBi.PixelWidth, retBi.PixelHeight)));
            // With alpha, the original bitmap becomes the opacity mask, so transparent areas of
            // the source stay transparent in the recoloured layer.
            if (alpha)
            {
                // The mask brush stretches the source over the recoloured drawing, which has the
                // same size.
                ImageBrush brush = new ImageBrush();
                brush.ImageSource = imgBi;

                DrawingGroup group = new DrawingGroup();
                group.Children.Add(imgTemp);
                group.OpacityMask = brush;

                DrawingImage drawImg = new DrawingImage(group);

                // The masked group is wrapped as one ImageDrawing at the same position so callers
                // handle it like any other layer.
                return new ImageDrawing(drawImg, new Rect(position, new System.Windows.Size(drawImg.Width, drawImg.Height)));
            }
            return imgTemp;
        }

        /// <summary>
        /// Converts the bitmap to Gray32Float, a format without an alpha channel. With alpha true
        /// the original image becomes an opacity mask that restores its transparent areas; without
        /// it those areas lose their transparency.
        /// </summary>
        private ImageDrawing getGrayScaleImage(string imageName, System.Windows.Point position, string color, bool alpha = false)
        {
            // Loaded by the same base, folder and name rule as every other image.
            BitmapImage img = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);
            FormatConvertedBitmap converted = new FormatConvertedBitmap();
            converted.BeginInit();
            converted.Source = img;
            converted.DestinationFormat = PixelFormats.Gray32Float;
            converted.EndInit();
            // The gray image keeps the source's pixel size and the given position.
            ImageDrawing imgTemp = new ImageDrawing(converted, new Rect(position, new System.Windows.Size(converted.PixelWidth, converted.PixelHeight)));

            // overray 
            if (alpha)
            {
                // The source image serves as the mask only for its alpha.
                ImageBrush brush = new ImageBrush();
                brush.ImageSource = img;

                DrawingGroup group = new DrawingGroup();
                group.Children.Add(imgTemp);
                group.OpacityMask = brush;

                DrawingImage drawImg = new DrawingImage(group);

                // The masked result is returned as one ImageDrawing at the same position.
                return new ImageDrawing(drawImg, new Rect(position, new System.Windows.Size(drawImg.Width, drawImg.Height)));
            }
            return imgTemp;
        }

        /// <summary>
        /// Picks an alpha mask for the side opposite the binding (BindLeft masks right, BindTop
        /// bottom, BindRight left) and sets it as the opacity mask of the group passed in. It
        /// returns a new group containing that group, so anything the caller adds to the returned
        /// group later is drawn unmasked. The passed group is changed in place.
        /// </summary>
        private DrawingGroup getDrawingGroupWithOpacityMask(string orientation, string binding, DrawingGroup currentDrawingGroup)
        {
            // The mask name follows the same letter and side rules as the overleaf strip on plain
            // sheets.
            string imageName = "mask_";
            if (orientation == "Landscape")
            {
                //Landscape
                imageName += "H_";
            }
            else if (orientation == "Portrait")
            {
                //Portrait
                imageName += "V_";
            }

            if (binding == "psk:BindLeft")
            {
                imageName += "right";
            }
            else if (binding == "psk:BindTop")
            {
                imageName += "bottom";
            }
            else if (binding == "psk:BindRight")
            {
                imageName += "left";
            }
            imageName += ".png";

            // Masks are looked up through IMAGE_DATA like any other image and sit in the
            // alpha_mask folders.
            BitmapImage img = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);
            ImageBrush alpha = new ImageBrush();
            alpha.ImageSource = img;
            // Only the alpha of the mask image matters; it fades part of everything already drawn
            // under it.
            currentDrawingGroup.OpacityMask = alpha;
            // Nesting puts the masked group inside an unmasked parent that will also hold the
            // overleaf.
            return new DrawingGroup() { Children = { currentDrawingGroup } };
        }
    }
}
