/*
 * Builds the print-settings preview that a WPF multi-binding displays. Convert reads the current
 * ticket values from a PrintSettingsCollection and can replace them with values from a string
 * dictionary and two Option inputs. It then stacks ImageDrawing layers in order (sheet, page
 * layout, binding margin, punch holes, staples, overlay frame, watermark, N-up borders and page
 * numbers, duplex back sheet) into one DrawingGroup and returns it as a DrawingImage. Each layer
 * comes from a get* helper that turns settings into a resource file name and a position and calls
 * a getImage overload; that overload looks the name up in IMAGE_DATA for its folder and default
 * offset and applies grayscale or two-color processing when the color mode asks for it. The
 * watermark is rendered with System.Drawing into a bitmap instead. Any exception inside Convert
 * yields DependencyProperty.UnsetValue, and ConvertBack always throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;
using Matrix = System.Drawing.Drawing2D.Matrix;
using FontStyle = System.Drawing.FontStyle;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// One-way multi-value converter. The per-instance IMAGE_DATA table and the isBookletDriver
    /// flag are its only state; the flag is written in Convert and read later by getDuplexImage on
    /// the same instance.
    /// </summary>
    public class OptionToPreviewBitmapConverter : IMultiValueConverter
    {
        //画像表示時のズレ補正用座標定義
        //設定項目間の画像のズレは、以下の定義をOriginalのファイルから変更することでズレ幅の調整が可能

        //用紙(ベース)
        //paper_*のファイルに指定
        static readonly Point size_paper_v = new Point(69, 97);
        /// <summary>
        /// Pixel width and height of the preview sheet. The landscape pair is the portrait pair
        /// swapped. getWatermark sizes its canvas from these values, so the watermark bitmap covers
        /// exactly the sheet that the other layers are placed on.
        /// </summary>
        static readonly Point size_paper_h = new Point(97, 69);
        /// <summary>
        /// Marker position of double.MinValue on both axes, stored in IMAGE_DATA for names whose
        /// position is always chosen by the caller (line_, frame_, layout_booklet_, Bind_,
        /// number_). Every shown use of those names goes through an overload that takes an explicit
        /// point, so the marker is never used as a real coordinate.
        /// </summary>
        static readonly Point offset_notuse = new Point(double.MinValue, double.MinValue);     //使わないときは、-値を指定しておく
        /// <summary>
        /// Sheets are drawn at the origin, so every other offset in this class is measured from the
        /// sheet's top-left corner.
        /// </summary>
        static readonly Point offset_paper_v = new Point(0, 0);
        /// <summary>
        /// Landscape sheets also start at the origin; only their size differs.
        /// </summary>
        static readonly Point offset_paper_h = new Point(0, 0);
        /// <summary>
        /// Top-left of the page area inside a plain sheet. It is used for layout_V images, N-up
        /// lines and frames, and as the watermark origin on non-booklet sheets.
        /// </summary>
        static readonly Point offset_drawing_v = new Point(15, 16);     //1in1用
        /// <summary>
        /// The landscape page area uses the portrait pair swapped: (16,15).
        /// </summary>
        static readonly Point offset_drawing_h = new Point(16, 15);     //1in1用
        //枠線2in1とか
        //layout_*, line_*, frame_*,のファイルに指定
        static readonly Point offset_frame_v = new Point(0, 0);
        static readonly Point offset_frame_h = new Point(0, 0);
        //オーバーリーフ(Duplex)
        //Overleaf_*のファイルに指定
        static readonly Point offset_overleaf_h_bottom = new Point(0, 46);
        /// <summary>
        /// Positions of the duplex back-sheet image for each edge. For portrait, _right sits at
        /// (46,0) and _bottom at (0,76); the landscape table uses the same numbers with the axes
        /// exchanged.
        /// </summary>
        static readonly Point offset_overleaf_h_left = new Point(0, 0);
        static readonly Point offset_overleaf_h_right = new Point(76, 0);
        static readonly Point offset_overleaf_v_bottom = new Point(0, 76);
        static readonly Point offset_overleaf_v_left = new Point(0, 0);
        static readonly Point offset_overleaf_v_right = new Point(46, 0);
        //紙綴じ
        //Bind_*のファイルに指定
        static readonly Point offset_bind_h_left = new Point(6, 6);
        /// <summary>
        /// Binding-margin positions that BindingImagePoints looks up by orientation and edge. Left
        /// and top margins share (6,6). The right-edge x is 116 on landscape sheets and 86 on
        /// portrait ones.
        /// </summary>
        static readonly Point offset_bind_h_right = new Point(116, 6);
        static readonly Point offset_bind_h_top = new Point(6, 6);
        static readonly Point offset_bind_v_left = new Point(6, 6);
        static readonly Point offset_bind_v_right = new Point(86, 6);
        static readonly Point offset_bind_v_top = new Point(6, 6);
        /// <summary>
        /// Positions of the booklet margin image drawn by getBindingImageBooklet: (61,5) for the
        /// portrait H image and (5,61) for the landscape V image.
        /// </summary>
        static readonly Point offset_bind_booklet_h = new Point(61, 5);
        static readonly Point offset_bind_booklet_v = new Point(5, 61);
        //ステープル
        //staple_*のファイルに指定
        static readonly Point offset_staple_h_oblique_left = new Point(6, 6);
        /// <summary>
        /// Staple image positions, referenced from IMAGE_DATA. Left and top variants sit at (6,6);
        /// right variants move to x 107 or 116 on landscape sheets and to x 77 or 86 on portrait
        /// ones.
        /// </summary>
        static readonly Point offset_staple_h_oblique_right = new Point(107, 6);
        static readonly Point offset_staple_h_left = new Point(6, 6);
        static readonly Point offset_staple_h_right = new Point(116, 6);
        static readonly Point offset_staple_h_top = new Point(6, 6);
        static readonly Point offset_staple_h_left_0degrees = new Point(6, 6);
        static readonly Point offset_staple_h_right_0degrees = new Point(116, 6);
        /// <summary>
        /// Center-fold staple positions used by getCenterStapleFold: (61,6) with the H image and
        /// (6,61) with the V image.
        /// </summary>
        static readonly Point offset_stable_center_h = new Point(61, 6);
        static readonly Point offset_staple_v_oblique_left = new Point(6, 6);
        static readonly Point offset_staple_v_oblique_right = new Point(77, 6);
        static readonly Point offset_staple_v_left = new Point(6, 6);
        static readonly Point offset_staple_v_right = new Point(86, 6);
        static readonly Point offset_staple_v_top = new Point(6, 6);
        static readonly Point offset_staple_v_left_0degrees = new Point(6, 6);
        static readonly Point offset_staple_v_right_0degrees = new Point(86, 6);
        static readonly Point offset_stable_center_v = new Point(6, 61);
        //穿刺位置
        //punch_*のファイルに指定
        static readonly Point offset_punch_v_top = new Point(6, 6);
        /// <summary>
        /// Punch-hole positions, referenced from IMAGE_DATA for each hole count. The hole count
        /// does not change the position; only the edge does.
        /// </summary>
        static readonly Point offset_punch_v_left = new Point(6, 6);
        static readonly Point offset_punch_v_right = new Point(86, 6);
        static readonly Point offset_punch_h_top = new Point(6, 6);
        static readonly Point offset_punch_h_left = new Point(6, 6);
        static readonly Point offset_punch_h_right = new Point(116, 6);
        //小冊子
        //*_booklet_*のファイルに指定
        static readonly Point offset_booklet_right = new Point(6, 6);
        /// <summary>
        /// Booklet layer positions chosen by binding edge: right (6,6), left (68,6), top (6,68).
        /// offset_booklet_bottom (12,12) is read only by getBookletBorderImage for the BottomBind
        /// value.
        /// </summary>
        static readonly Point offset_booklet_left = new Point(68, 6);
        static readonly Point offset_booklet_top = new Point(6, 68);
        static readonly Point offset_booklet_bottom = new Point(12, 12);
        //ページ番号
        //number_*のファイルに指定
        static readonly Point offset_label1_nupoff_bookletoff = new Point(17, 19);
        /// <summary>
        /// Positions of the single page-number image for one-up output: (17,19) on plain sheets,
        /// and for booklets (80,60) with left binding, (20,60) with right binding, and (35,100)
        /// with top binding.
        /// </summary>
        static readonly Point offset_label1_nupoff_bookleton_left = new Point(80, 60);
        static readonly Point offset_label1_nupoff_bookleton_right = new Point(20, 60);
        static readonly Point offset_label1_nupoff_bookleton_top = new Point(35, 100);

        /// <summary>
        /// 外部から指定できる画像のパス
        /// </summary>
        public const string IMAGE_RESOURCES_PATH = "pack://application:,,,/VALLANOR.V4PrinterExtension;component/Resources/";

        /// <summary>
        /// 画像のパスと初期値
        /// </summary>
        Dictionary<string, ImageData> IMAGE_DATA = new Dictionary<string, ImageData>() 
        {  
		   //内部ファイル
            {"paper_V.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_paper_v)},
            {"paper_H.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_paper_h)},
            {"paper_booklet_V.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_paper_v)},
            {"paper_booklet_H.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_paper_h)},

            {"overleaf_booklet_H_left.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",new Point(0,63))},
            {"overleaf_booklet_H_right.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",new Point(94,63))},
            {"overleaf_booklet_V_bottom.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",new Point(63,94))},
            {"overleaf_booklet_V_top.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",new Point(63,0))},

            {"layout_booklet_V_1in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_1in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_2in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_2in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_4in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_4in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_6in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_6in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_9in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_9in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_16in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_16in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"overlay_frame_V.png",new ImageData(@"png/page_v/", new Point(12, 12))},
            {"overlay_frame_H.png",new ImageData(@"png/page_h/", new Point(12, 12))},
            {"layout_booklet_V_1in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_1in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_2in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_2in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_4in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_4in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_6in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_6in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_9in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_9in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_16in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_16in1_B.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_1in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_1in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_2in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_2in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_4in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_4in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_6in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_6in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_9in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_9in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"layout_booklet_V_16in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"layout_booklet_H_16in1_S.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},

            {"layout_V_1in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_1in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_2in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_2in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_4in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_4in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_6in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_6in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_9in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_9in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_16in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_16in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},

            {"layout_V_1in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_1in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_2in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_2in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_4in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_4in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_6in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_6in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_9in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_9in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_16in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_16in1_B.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},

            {"layout_V_1in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_1in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_2in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_2in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_4in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_4in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_6in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_6in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_9in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_9in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},
            {"layout_V_16in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_drawing_v)},
            {"layout_H_16in1_S.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_drawing_h)},

            {"line_booklet_V_2in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"line_booklet_H_2in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"line_booklet_V_4in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"line_booklet_H_4in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"line_booklet_V_6in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"line_booklet_H_6in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"line_booklet_V_9in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"line_booklet_H_9in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"line_booklet_V_16in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"line_booklet_H_16in1.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"frame_booklet_V.png",new ImageData(@"png/New_AfterSep2016/view/booklet_v/",offset_notuse)},
            {"frame_booklet_H.png",new ImageData(@"png/New_AfterSep2016/view/booklet_h/",offset_notuse)},
            {"line_V_2in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_notuse)},
            {"line_H_2in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_notuse)},
            {"line_V_4in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_notuse)},
            {"line_H_4in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_notuse)},
            {"line_V_6in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_notuse)},
            {"line_H_6in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_notuse)},
            {"line_V_9in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_notuse)},
            {"line_H_9in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_notuse)},
            {"line_V_16in1.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_notuse)},
            {"line_H_16in1.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_notuse)},
            {"frame_V.png",new ImageData(@"png/New_AfterSep2016/view/page_v/",offset_notuse)},
            {"frame_H.png",new ImageData(@"png/New_AfterSep2016/view/page_h/",offset_notuse)},

            {"number_1.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_2.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_3.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_4.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_5.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_6.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_7.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_9.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_13.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},
            {"number_16.png",new ImageData(@"png/New_AfterSep2016/view/number/",offset_notuse)},


            {"poster_V_2x2.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_paper_v)},
            {"poster_V_3x3.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_paper_v)},
            {"poster_V_4x4.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_paper_v)},
            {"poster_H_2x2.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_paper_h)},
            {"poster_H_3x3.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_paper_h)},
            {"poster_H_4x4.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_paper_h)},

            {"poster_V_2x2_line.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",new Point(0, 0))},
            {"poster_V_3x3_line.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",new Point(0, 0))},
            {"poster_V_4x4_line.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",new Point(0, 0))},
            {"poster_H_2x2_line.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",new Point(0, 0))},
            {"poster_H_3x3_line.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",new Point(0, 0))},
            {"poster_H_4x4_line.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",new Point(0, 0))},

            {"overleaf_H_bottom.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_overleaf_h_bottom)},
            {"overleaf_H_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_overleaf_h_left)},
            {"overleaf_H_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_overleaf_h_right)},
            {"overleaf_V_bottom.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_overleaf_v_bottom)},
            {"overleaf_V_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_overleaf_v_left)},
            {"overleaf_V_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_overleaf_v_right)},
            
            {"mask_V_bottom.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/alpha_mask/", new Point(0, 0))},
            {"mask_V_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/alpha_mask/",new Point(0, 0))},
            {"mask_V_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/alpha_mask/",new Point(0, 0))},
            {"mask_H_bottom.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/alpha_mask/",new Point(0, 0))},
            {"mask_H_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/alpha_mask/",new Point(0, 0))},
            {"mask_H_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/alpha_mask/",new Point(0, 0))},

            {"Bind_H_top.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_notuse)},
            {"Bind_H_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_notuse)},
            {"Bind_H_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_notuse)},
            {"Bind_V_top.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_notuse)},
            {"Bind_V_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_notuse)},
            {"Bind_V_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_notuse)},

            {"Bind_ON_H_top.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_notuse)},
            {"Bind_ON_H_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_notuse)},
            {"Bind_ON_H_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_notuse)},
            {"Bind_ON_V_top.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_notuse)},
            {"Bind_ON_V_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_notuse)},
            {"Bind_ON_V_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_notuse)},

            {"staple_H_oblique_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_staple_h_oblique_left)},
            {"staple_H_oblique_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_staple_h_oblique_right)},
            {"staple_H_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_staple_h_left)},
            {"staple_H_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_staple_h_right)},
            {"staple_H_top.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_staple_h_top)},
            {"staple_H_left_0degrees.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_staple_h_left_0degrees)},
            {"staple_H_right_0degrees.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_staple_h_right_0degrees)},
            {"staple_V_oblique_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_staple_v_oblique_left)},
            {"staple_V_oblique_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_staple_v_oblique_right)},
            {"staple_V_left.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_staple_v_left)},
            {"staple_V_right.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_staple_v_right)},
            {"staple_V_top.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_staple_v_top)},
            {"staple_V_left_0degrees.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_staple_v_left_0degrees)},
            {"staple_V_right_0degrees.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_staple_v_right_0degrees)},

            {"punch_V_top_2.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_top)},
            {"punch_V_left_2.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_left)},
            {"punch_V_right_2.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_right)},
            {"punch_V_top_3.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_top)},
            {"punch_V_left_3.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_left)},
            {"punch_V_right_3.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_right)},
            {"punch_V_top_4.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_top)},
            {"punch_V_left_4.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_left)},
            {"punch_V_right_4.png",new ImageData(@"png/New_AfterSep2016/view/paper_v/",offset_punch_v_right)},

            {"punch_H_top_2.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_top)},
            {"punch_H_left_2.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_left)},
            {"punch_H_right_2.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_right)},
            {"punch_H_top_3.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_top)},
            {"punch_H_left_3.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_left)},
            {"punch_H_right_3.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_right)},
            {"punch_H_top_4.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_top)},
            {"punch_H_left_4.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_left)},
            {"punch_H_right_4.png",new ImageData(@"png/New_AfterSep2016/view/paper_h/",offset_punch_h_right)},
            
            {"07_Quality_text_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
            {"07_Quality_photo_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
            {"07_Quality_dtp_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
            {"07_Quality_web_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
            {"07_Quality_cad_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
            {"07_Quality_auto_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
            {"07_Quality_presen_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
            {"07_Quality_custom_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
            {"07_Quality_disable_01.png", new ImageData(@"png/icon/",new Point(-25, 4))},
        };

        /// <summary>
        /// Maps the pointKey built by getBindingImage, an orientation letter plus an edge such as
        /// "V_left", to the Bind_ image position. All six keys that getBindingImage can build are
        /// present.
        /// </summary>
        static readonly Dictionary<string, Point> BindingImagePoints = new Dictionary<string, Point>() 
        {
            {"H_left", offset_bind_h_left},
            {"H_right", offset_bind_h_right},
            {"H_top", offset_bind_h_top},
            {"V_left", offset_bind_v_left},
            {"V_right", offset_bind_v_right},
            {"V_top", offset_bind_v_top},
        };

        /// <summary>
        /// Smallest difference between two of a pixel's R, G and B values for it to count as
        /// colored in two-color mode. For example (120,100,100) has differences 20, 20 and 0, so it
        /// is left alone, while (120,80,100) has a difference of 40 and is recolored.
        /// </summary>
        int TwoColorThreshold = 30;

        /// <summary>
        /// オプション名を取得
        /// NULLの場合は空文字で返却する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private String GetOptionName(object value)
        {
            // Multi-bindings pass DependencyProperty.UnsetValue for sources they cannot resolve.
            // Both that and null count as no option, which the caller tests with IsNullOrEmpty.
            if (value == null || value == DependencyProperty.UnsetValue)
            { return string.Empty; }
            // A value that is not an Option makes the as cast yield null and the property access
            // throw; in Convert that ends in the catch that returns UnsetValue.
            return (value as Option).OptionName;
        }

        /// <summary>
        /// Set to true by Convert when the ns0000:JobLayout value is empty and the booklet setting
        /// is read from ns0000:JobBooklet instead. No code in this class sets it back to false.
        /// getDuplexImage reads it to allow the BottomBind booklet back sheet.
        /// </summary>
        public bool isBookletDriver
        {
            get;
            set;
        }

        /// <summary>
        /// 与えられた情報からイメージを作成する
        /// 0：入力用紙情報
        /// 1：バイブルに対する設定値リスト
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] is expected to be the PrintSettingsCollection and values[1] an optional
            // dictionary of ticket values that replace those read from it. When more than eleven
            // values arrive, values[11] and values[12] carry duplex and staple Options.
            if (values == null)
                return DependencyProperty.UnsetValue;

            // The as cast gives null for any other type instead of throwing; the null case is
            // handled by the checks below.
            PrintSettingsCollection psc = values[0] as PrintSettingsCollection;

            Dictionary<string, string> biblePrintSettings = null;
            try
            {
                // A second value that is not a Dictionary<string,string> leaves biblePrintSettings
                // null, and all settings then come from psc alone.
                if (values.Count() > 1)
                {
                    biblePrintSettings = values[1] as Dictionary<string, string>;
                }
            }
            catch { }

            // 入力用紙設定も来なければもう描けない
            if (psc == null && biblePrintSettings == null)
            {
                // With neither a settings collection nor a dictionary there is nothing to draw
                // from, so the binding gets UnsetValue.
                return (DependencyProperty.UnsetValue);
            }

            try
            {
                // A collection without PhysicalOutputOrientation gets the fixed portrait, one-up,
                // left-bound preview from ConvertDummyPreviewPane, and the remaining features are
                // not read. If psc itself is null, this dereference throws and the outer catch
                // returns UnsetValue.
                if (psc.SettingsList.ContainsKey("PhysicalOutputOrientation") == false)
                {
                    // マナースイッチの設定中に労せず描画するために必要
                    return (ConvertDummyPreviewPane());
                }

                // These three calls on the collection run before any value is read below, so the
                // reads see whatever the calls store, including the PhysicalOutputOrientation
                // value read next.
                psc.ComputePhysicalOutputOrientation();
                psc.ComputePhysicalOutputPaperSize();
                psc.ComputeBindingLength();

                //各種設定を取得。
                //ドライバ側で変更可能なものは理論値を設定しておくこと
                string output = (psc.SettingsList["PhysicalOutputOrientation"].GetCurrentValue()) as string;
                // Each feature's current value is cast with as string. A key missing from
                // SettingsList throws and ends in the outer catch, while a non-string value
                // becomes null.
                string color = (psc.SettingsList["psk:PageOutputColor"].GetCurrentValue()) as string;
                string nup = (psc.SettingsList["psk:JobNUpAllDocumentsContiguously"].GetCurrentValue()) as string;
                string duplex = (psc.SettingsList["psk:JobDuplexAllDocumentsContiguously"].GetCurrentValue()) as string;
                string booklet = (psc.SettingsList["ns0000:JobLayout"].GetCurrentValue()) as string;
                // When JobLayout yields null or empty, the booklet value is taken from
                // ns0000:JobBooklet and isBookletDriver is raised for getDuplexImage.
                if (String.IsNullOrEmpty(booklet) == true) 
                {
                    isBookletDriver = true;
                    booklet = (psc.SettingsList["ns0000:JobBooklet"].GetCurrentValue()) as string;
                }
                // The booklet binding edge (for example ns0000:BottomBind) and the booklet
                // margin-frame switch are only read by the booklet branches further down.
                string bookletBinding = (psc.SettingsList["ns0000:PageBlType"].GetCurrentValue()) as string;
                string bookletBorder = (psc.SettingsList["ns0000:PageBlBorder"].GetCurrentValue()) as string;
                string stapling = (psc.SettingsList["psk:JobStapleAllDocuments"].GetCurrentValue()) as string;
                string punch = (psc.SettingsList["psk:JobHolePunch"].GetCurrentValue()) as string;
                // The exposure setting falls back to JobCOLORMATCHINGTYPE when its value is not a
                // string.
                string colorSettings = (psc.SettingsList["ns0000:JobExposure"].GetCurrentValue()) as string;
                if (colorSettings == null)
                {
                    colorSettings = (psc.SettingsList["ns0000:JobCOLORMATCHINGTYPE"].GetCurrentValue()) as string;
                }
                // The poster split, poster margin, document binding and overlay settings may be
                // null here; the defaults below fill four of them.
                string poster = (psc.SettingsList["psk:PagePoster"].GetCurrentValue()) as string;
                string postermargin = (psc.SettingsList["ns0000:PagePostMargin"].GetCurrentValue()) as string;
                string _binding = (psc.SettingsList["psk:DocumentBinding"].GetCurrentValue()) as string;
                string overlayPrint = (psc.SettingsList["ns0000:JobOverlayPrint"].GetCurrentValue()) as string;

                // Every preview layer is appended to this group in order, and later children are
                // painted over earlier ones. The order below therefore sets the stacking: sheet,
                // layout, finishing marks, frames, watermark, numbers, then the duplex back sheet.
                DrawingGroup dg = new DrawingGroup();

                // The page order, for example psk:RightBottom or ns0000:TopToBottom, decides where
                // each page-number image is placed.
                string NupOrder = (psc.SettingsList["psk:PresentationDirection"].GetCurrentValue()) as string;
                string nupBorder = (psc.SettingsList["ns0000:JobNupBorder"].GetCurrentValue()) as string;
                string twoColor = (psc.SettingsList["ns0000:JobTColorType"].GetCurrentValue()) as string;
                string zoom = (psc.SettingsList["ns0000:PageScaling"].GetCurrentValue()) as string;
                // Defaults to "100" when there is no scaling value. With an automatic ratio of
                // 100, getColorImage then picks the plain layout image instead of the bigger or
                // smaller one.
                string zoomScale = "100";
                if ((psc.SettingsList["ns0000:PageScalingVal"].GetCurrentValue()) != null)
                {
                    try
                    {
                        // ToString is tried first; if it throws, the CustomValueSetting minimum is
                        // used, so the scale string still holds a number.
                        zoomScale = (psc.SettingsList["ns0000:PageScalingVal"].GetCurrentValue()).ToString();
                    }
                    catch
                    {
                        zoomScale = ((psc.SettingsList["ns0000:PageScalingVal"] as CustomValueSetting).MinValue).ToString();
                    }
                }
                String centerStapleFold = psc.SettingsList["ns0000:JobCStapleFold"].GetCurrentValue() as string;
                String folding = psc.SettingsList["ns0000:JobFolding"].GetCurrentValue() as string;
                String bindingMargin = psc.SettingsList["ns0000:JobBindShift"].GetCurrentValue() as string;

                // PageOutPSize is the output size choice and PageMediaSize the input size;
                // computeAutoZoom turns the pair into a fit percentage.
                V4DriverCommonLib.Model.Schema.Feature PaperSizeFeature = psc.SettingsList["ns0000:PageOutPSize"] as V4DriverCommonLib.Model.Schema.Feature;
                V4DriverCommonLib.Model.Schema.Feature InputPaperSizeFeature = psc.SettingsList["psk:PageMediaSize"] as V4DriverCommonLib.Model.Schema.Feature;

                // autoZoom is the fit-to-page percentage. It is 100 when the output is the paper
                // size itself or when anything fails. getColorImage compares the manual scale
                // against it to choose between the bigger, smaller or plain layout image.
                int autoZoom = computeAutoZoom(PaperSizeFeature, InputPaperSizeFeature);

                //既存のバインドセットが設定されていたら、設定値を上書きする
                if (biblePrintSettings != null)
                {
                    // TryGetValue sets its out variable to null when the key is absent. Once a
                    // dictionary is supplied, every setting below is therefore replaced, and a
                    // missing key leaves null. The defaults further down only cover poster,
                    // postermargin, centerStapleFold and overlayPrint; _binding is never taken
                    // from the dictionary.
                    string outputTemp = "";
                    biblePrintSettings.TryGetValue("psk:PageOrientation", out outputTemp);
                    biblePrintSettings.TryGetValue("psk:PageOutputColor", out color);
                    biblePrintSettings.TryGetValue("psk:JobNUpAllDocumentsContiguously", out nup);
                    biblePrintSettings.TryGetValue("psk:JobDuplexAllDocumentsContiguously", out duplex);
                    // JobLayout is tried first, and JobBooklet only when JobLayout is absent,
                    // matching the fallback used with psc above.
                    if (!biblePrintSettings.TryGetValue("ns0000:JobLayout", out booklet))
                    {
                        biblePrintSettings.TryGetValue("ns0000:JobBooklet", out booklet);
                    }
                    biblePrintSettings.TryGetValue("ns0000:PageBlType", out bookletBinding);
                    biblePrintSettings.TryGetValue("ns0000:PageBlBorder", out bookletBorder);
                    biblePrintSettings.TryGetValue("psk:JobStapleAllDocuments", out stapling);
                    biblePrintSettings.TryGetValue("psk:JobHolePunch", out punch);
                    // Exposure first, then JobCOLORMATCHINGTYPE, as with psc.
                    if (!biblePrintSettings.TryGetValue("ns0000:JobExposure", out colorSettings))
                    {
                        biblePrintSettings.TryGetValue("ns0000:JobCOLORMATCHINGTYPE", out colorSettings);
                    }
                    biblePrintSettings.TryGetValue("psk:PagePoster", out poster);
                    biblePrintSettings.TryGetValue("ns0000:PagePostMargin", out postermargin);
                    biblePrintSettings.TryGetValue("ns0000:JobOverlayPrint", out overlayPrint);
                    biblePrintSettings.TryGetValue("psk:PresentationDirection", out NupOrder);
                    biblePrintSettings.TryGetValue("ns0000:JobNupBorder", out nupBorder);
                    biblePrintSettings.TryGetValue("ns0000:JobTColorType", out twoColor);
                    biblePrintSettings.TryGetValue("ns0000:PageScaling", out zoom);
                    // zoomScale is also replaced, so a missing key makes it null. int.TryParse in
                    // getColorImage turns null into 0, which counts as smaller than autoZoom.
                    biblePrintSettings.TryGetValue("ns0000:PageScalingVal", out zoomScale);
                    biblePrintSettings.TryGetValue("ns0000:JobCStapleFold", out centerStapleFold);
                    biblePrintSettings.TryGetValue("ns0000:JobFolding", out folding);
                    biblePrintSettings.TryGetValue("ns0000:JobBindShift", out bindingMargin);
                    // The sheet orientation is rebuilt from page orientation and pages per sheet.
                    // Portrait with 1, 4, 9 or 16 pages, or landscape with 2 or 6, gives Portrait.
                    // Every other pair, including a missing orientation, gives Landscape. For
                    // example psk:Landscape with ns0000:_2 yields Portrait, and psk:Portrait with
                    // ns0000:_2 yields Landscape.
                    if (outputTemp == "psk:Portrait" && (nup == "ns0000:_1" || nup == "ns0000:_4" || nup == "ns0000:_9" || nup == "ns0000:_16")
                        || outputTemp == "psk:Landscape" && (nup == "ns0000:_2" || nup == "ns0000:_6"))
                    {
                        output = "Portrait";
                    }
                    else
                    {
                        output = "Landscape";
                    }
                }

                // 用紙サイズ/給紙口設定支援アプリ ローカルプレビュー補助
                if (values.Length > 11)
                {
                    // Both inputs are Option objects; GetOptionName turns null or UnsetValue into
                    // an empty string, which the checks below skip.
                    var duplex_layout = GetOptionName(values[11]);
                    var _staple = GetOptionName(values[12]);

                    //ジョブ片面・両面
                    if (!string.IsNullOrEmpty(duplex_layout) && duplex_layout.Contains("PrintInsert") == false)
                    {
                        duplex = duplex_layout.Replace("ns0000", "psk");
                    }

                    // ステープルをそろえる
                    if (!string.IsNullOrEmpty(_staple))
                    {
                        // SameAsBody restores the stapling value from psc, replacing anything the
                        // dictionary supplied.
                        if (_staple.Equals("ns0000:SameAsBody"))
                        {
                            // もともとの表紙処理の設定を参照する
                            stapling = (psc.SettingsList["psk:JobStapleAllDocuments"].GetCurrentValue()) as string;
                        }
                        else
                        {
                            // Other staple names get the same prefix swap before getStapleImage
                            // compares them.
                            stapling = _staple.Replace("ns0000", "psk");
                        }
                    }
                }

                // A null or empty poster value becomes _1, which the drawing code treats as no
                // poster split.
                if (String.IsNullOrEmpty(poster))
                {
                    poster = "ns0000:_1";
                }
                if (String.IsNullOrEmpty(postermargin))
                {
                    postermargin = "ns0000:Off";
                }
                // Without a binding value, portrait sheets default to left binding and landscape
                // sheets to top binding; any other output string leaves _binding empty.
                if (String.IsNullOrEmpty(_binding))
                {
                    if (output == "Portrait")
                    {
                        _binding = "psk:BindLeft";
                    }
                    else if (output == "Landscape")
                    {
                        _binding = "psk:BindTop";
                    }
                }
                // Null or empty center-fold and overlay values become Off so their layers are
                // skipped.
                if (String.IsNullOrEmpty(centerStapleFold))
                {
                    centerStapleFold = "ns0000:Off";
                }
                if (String.IsNullOrEmpty(overlayPrint))
                {
                    overlayPrint = "ns0000:Off";
                }

                // One-sided and the two ordinary two-sided modes force booklet off, so booklet
                // drawing only happens when duplex holds some other value.
                if (duplex == "psk:OneSided" || duplex == "psk:TwoSidedShortEdge" || duplex == "psk:TwoSidedLongEdge")
                {
                    booklet = "ns0000:Off";
                }

                // Booklet mode (Bl4in1 or On) draws the spread booklet sheet. Otherwise the single
                // paper sheet is drawn only when there is no poster split; poster images are
                // placed at the sheet offset themselves.
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    dg.Children.Add(getBookletImage(output));
                }
                else
                {
                    if (poster == "ns0000:_1")
                    {
                        dg.Children.Add(getPaperImage(output));
                    }
                }

                //通常・両面・小冊子・ポスターレイアウトを描画
                dg.Children.Add(getColorImage(output, nup, poster, postermargin, color, twoColor, booklet, _binding, zoom, zoomScale, bookletBinding, bookletBorder, autoZoom));

                //紙綴じ・ステープル・穿孔の描画
                if (booklet == "ns0000:Off")
                {
                    // Non-booklet finishing layers go binding margin, then punch holes, then
                    // staples, so staples are drawn over holes. Each layer is skipped when its
                    // helper returns null for an unmatched setting.
                    ImageDrawing bindingImage = getBindingImage(output, _binding, bindingMargin, punch, color, twoColor);
                    if (bindingImage != null)
                    {
                        dg.Children.Add(bindingImage);
                    }

                    // getPunchImage returns null for null or unknown punch values, so no hole
                    // image is drawn.
                    ImageDrawing punchImage = getPunchImage(output, punch);
                    if (punchImage != null)
                    {
                        dg.Children.Add(punchImage);
                    }

                    // Staples are always drawn in full color; the color arguments do not change
                    // them.
                    ImageDrawing stapleImage = getStapleImage(output, stapling, color, twoColor);
                    if (stapleImage != null)
                    {
                        dg.Children.Add(stapleImage);
                    }
                }
                else
                {
                    // Booklet output shows only the booklet margin image, and only when
                    // bindingMargin is exactly On.
                    ImageDrawing bindingImage = getBindingImageBooklet(output, _binding, bindingMargin, color, twoColor);
                    if (bindingImage != null)
                    {
                        dg.Children.Add(bindingImage);
                    }
                }

                //中折りステープル
                if (centerStapleFold != "ns0000:Off")
                {
                    // Center-fold staples are drawn for any value other than Off, on top of the
                    // ordinary finishing marks.
                    ImageDrawing centerStapleFoldImage = getCenterStapleFold(output, booklet, centerStapleFold, color, twoColor);
                    if (centerStapleFoldImage != null)
                    {
                        dg.Children.Add(centerStapleFoldImage);
                    }
                }

                //重ね刷り枠の描画
                if (overlayPrint != "ns0000:Off")
                {
                    // Any overlay value other than Off draws the overlay frame.
                    dg.Children.Add(getOverlayImage(output));
                }

                //小冊子余白枠の描画
                if (booklet == "ns0000:On" && bookletBorder == "ns0000:On")
                {
                    // Only booklet value On draws the margin frame; Bl4in1 does not.
                    dg.Children.Add(getBookletBorderImage(output, bookletBinding));
                }

                //すかしの描画
                string watermark = (psc.SettingsList["ns0000:JobWatermark"].GetCurrentValue()) as string;
                // Any watermark value other than Off draws the watermark, a null value included.
                if (watermark != "ns0000:Off")
                {
                    // Position, angle and RGB values are passed on as strings. getWatermark parses
                    // the position and angle with float.Parse, and GetFontColor parses the RGB
                    // values with int.TryParse.
                    string watermarkX = (psc.SettingsList["ns0000:JobWmPosX"].GetCurrentValue()).ToString();
                    string watermarkY = (psc.SettingsList["ns0000:JobWmPosY"].GetCurrentValue()).ToString();
                    string watermarkAngle = (psc.SettingsList["ns0000:JobWmAngle"].GetCurrentValue()).ToString();
                    string transparent = (psc.SettingsList["ns0000:JobWmTrans"].GetCurrentValue()) as string;
                    string fontColor = (psc.SettingsList["ns0000:JobWmColor"].GetCurrentValue()) as string;
                    string colorR = (psc.SettingsList["ns0000:JobWmColorR"].GetCurrentValue()).ToString();
                    string colorG = (psc.SettingsList["ns0000:JobWmColorG"].GetCurrentValue()).ToString();
                    string colorB = (psc.SettingsList["ns0000:JobWmColorB"].GetCurrentValue()).ToString();

                    // The watermark goes above the layout and finishing marks but below the N-up
                    // borders and page numbers added next.
                    dg.Children.Add(getWatermark(output, nup, booklet, _binding, poster, color, twoColor, watermarkX, watermarkY, watermarkAngle, transparent, fontColor, colorR, colorG, colorB));
                }

                //2in1以上なら枠線描画
                if (!nup.Equals("ns0000:_1"))
                {
                    // Both border images are built up front but added only for the matching
                    // nupBorder value. Line adds the dividing lines, Frame adds the lines plus the
                    // outer frame, and any other value adds neither.
                    ImageDrawing borderLine = getNUpBorderLine(output, booklet, nup, _binding);
                    ImageDrawing borderFrame = getNUpBorderFrame(output, booklet, _binding);

                    if (nupBorder.Equals("ns0000:Line"))
                    {
                        if (borderLine != null)
                        {
                            dg.Children.Add(borderLine);
                        }
                    }

                    if (nupBorder.Equals("ns0000:Frame"))
                    {
                        if (borderLine != null)
                        {
                            dg.Children.Add(borderLine);
                        }
                        if (borderFrame != null)
                        {
                            dg.Children.Add(borderFrame);
                        }
                    }

                    //印刷の並び順描画
                    ImageDrawing pageLabel1 = getNUpPageLabel1(output, booklet, nup, NupOrder, _binding);
                    // Every label method is called whatever the page count. Each one returns null
                    // unless its number is shown for this count, orientation, order and binding.
                    // For 4-up the labels 1 to 4 appear, for 9-up 1, 3, 7 and 9, and for 16-up 1,
                    // 4, 13 and 16.
                    if (pageLabel1 != null)
                    {
                        dg.Children.Add(pageLabel1);
                    }
                    ImageDrawing pageLabel2 = getNUpPageLabel2(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel2 != null)
                    {
                        dg.Children.Add(pageLabel2);
                    }
                    ImageDrawing pageLabel3 = getNUpPageLabel3(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel3 != null)
                    {
                        dg.Children.Add(pageLabel3);
                    }
                    ImageDrawing pageLabel4 = getNUpPageLabel4(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel4 != null)
                    {
                        dg.Children.Add(pageLabel4);
                    }
                    ImageDrawing pageLabel5 = getNUpPageLabel5(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel5 != null)
                    {
                        dg.Children.Add(pageLabel5);
                    }
                    ImageDrawing pageLabel6 = getNUpPageLabel6(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel6 != null)
                    {
                        dg.Children.Add(pageLabel6);
                    }
                    ImageDrawing pageLabel7 = getNUpPageLabel7(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel7 != null)
                    {
                        dg.Children.Add(pageLabel7);
                    }
                    ImageDrawing pageLabel9 = getNUpPageLabel9(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel9 != null)
                    {
                        dg.Children.Add(pageLabel9);
                    }
                    ImageDrawing pageLabel13 = getNUpPageLabel13(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel13 != null)
                    {
                        dg.Children.Add(pageLabel13);
                    }
                    ImageDrawing pageLabel16 = getNUpPageLabel16(output, booklet, nup, NupOrder, _binding);
                    if (pageLabel16 != null)
                    {
                        dg.Children.Add(pageLabel16);
                    }
                }
                else
                {
                    // With one page per sheet a single number 1 is shown, placed by
                    // getNUpOffPageLabel1.
                    ImageDrawing pageLabel_Off = getNUpOffPageLabel1(output, booklet, _binding, bookletBinding);
                    if (pageLabel_Off != null)
                    {
                        dg.Children.Add(pageLabel_Off);
                    }

                }

                //両面描画
                if (duplex == "psk:TwoSidedShortEdge" || duplex == "psk:TwoSidedLongEdge")
                {
                    // For two-sided output, everything drawn so far is wrapped in a new group
                    // whose inner child carries an alpha mask for the binding edge. The back-sheet
                    // image is then added outside that mask, so the mask affects the front sheet
                    // only and the back sheet stays fully visible.
                    DrawingGroup tempdg = dg;
                    dg = getDrawingGroupWithOpacityMask(output, _binding, tempdg);
                    dg.Children.Add(getDuplexImage(output, duplex, _binding, color, twoColor, booklet, bookletBinding));
                }

                // The DrawingImage takes its size from the union of all children's bounds.
                DrawingImage di = new DrawingImage(dg);

                return (di);
            }
            catch
            {
                // Any failure while reading settings or loading images returns UnsetValue, for
                // example a missing feature key or an image name absent from IMAGE_DATA. The
                // binding then uses its FallbackValue if it has one.
                return (DependencyProperty.UnsetValue);
            }
        } //値の変換

        /// <summary>
        /// ドライバから値を受け取れない場面用にダミーの描画をして返す
        /// </summary>
        private object ConvertDummyPreviewPane()
        {
            // Draws a fixed preview: portrait paper, the one-up layout at normal size, Bind_V_left
            // without margin at (6,6), and the text-quality icon at (-25,4). All use AutoColor, so
            // neither the grayscale nor the two-color path runs.
            DrawingGroup dg = new DrawingGroup();
            dg.Children.Add(getPaperImage("Portrait"));
            dg.Children.Add(getColorImage("Portrait", "ns0000:_1", "ns0000:_1", "ns0000:Off", "ns0000:AutoColor", "ns0000:Off", "ns0000:Off", "psk:BindLeft", "ns0000:Auto", "100"));
            dg.Children.Add(getBindingImage("Portrait", "psk:BindLeft", "ns0000:Off", "psk:None", "ns0000:AutoColor", "ns0000:Off"));
            dg.Children.Add(getColorSettingsImage("ns0000:Document", "ns0000:AutoColor"));

            DrawingImage di = new DrawingImage(dg);
            return (di);
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Previews cannot be turned back into settings.
            throw new NotSupportedException();
        }
        /// <summary>
        /// オプションの変更に応じて画像とその座標を変更する
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="combination"></param>
        /// <param name="booklet"></param>
        /// <param name="binding"></param>
        /// <param name="poster"></param>
        /// <param name="color"></param>
        /// <param name="twoColor"></param>
        /// <returns></returns>
        private ImageDrawing getWatermark(string orientation, string combination, string booklet, string binding, string poster, string color, string twoColor, string watermarkX, string watermarkY, string watermarkAngle, string transparent, string fontColor, string colorR = "", string colorG = "", string colorB = "")
        {
            // Renders the text "***" once per N-up cell into a transparent System.Drawing bitmap
            // the size of the sheet. The result is encoded as PNG, loaded as a WPF image and
            // placed at the page origin. A combination value matching no branch keeps the one-cell
            // grid and the 12-pixel font set before the branches.
            DrawingGroup dg = new DrawingGroup();

            Image BX = null;
            Graphics gfx = null;

            int _width, _height;
            // Canvas size: 69x97 for portrait and 97x69 for landscape, or 49x69 and 69x49 for
            // booklet spreads.
            if (orientation == "Portrait")
            {
                _width = (int)size_paper_v.X;
                _height = (int)size_paper_v.Y;
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    _width = 49;
                    _height = 69;
                }
            }
            else
            {
                _width = (int)size_paper_h.X;
                _height = (int)size_paper_h.Y;
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    _width = 69;
                    _height = 49;
                }
            }


            BX = new Bitmap(_width, _height);
            gfx = Graphics.FromImage(BX);

            // A transparent background lets only the text cover the layers below.
            gfx.Clear(Color.Transparent);

            string drawString = "***";


            System.Drawing.FontStyle fontstyle = System.Drawing.FontStyle.Regular;
            fontstyle = FontStyle.Bold;

            System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 12, fontstyle, System.Drawing.GraphicsUnit.Pixel);

            // The returned color already carries the transparency alpha and any grayscale or
            // two-color adjustment.
            Color fontColorData = getWatermarkColor(color, twoColor, transparent, fontColor, colorR, colorG, colorB);

            Matrix myMatrix = new Matrix();

            float Rotate;
            float fXValue;
            float fYValue;
            Rotate = 0;
            // The angle is in degrees. float.Parse uses the current culture and throws on a
            // non-numeric string, which ends Convert in its catch.
            Rotate = float.Parse(watermarkAngle);

            // X and Y settings are scaled to pixels here and scaled again in the branches below.
            // The Y factor is negative, so a positive setting moves the text up on the y-down
            // canvas. Example: width 69 and X "100" give 69 / 200 * 100 = 34.5 pixels to the
            // right.
            fXValue = _width / 200f * float.Parse(watermarkX);
            fYValue = _height / -200f * float.Parse(watermarkY);

            //Measure Text
            SizeF fsize = gfx.MeasureString(drawString.ToString(), drawFont);
            float textWidth = fsize.Width;
            float textHeight = fsize.Height;
            var _r = RectangleF.FromLTRB(
                -textWidth / 2,
                -textHeight / 2,
                textWidth / 2,
                textHeight / 2);

            //程よく補完された表示にする
            gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            //drawFontWidthが1ページあたりのwidth,drawFontHeightが1ページあたりのheight
            //a,bがループ回数
            float imagePositionx = 0;
            // drawFontWidth and drawFontHeight are the size of one N-up cell, recX and recY its
            // centre, and a and b the number of rows and columns. waku sets the vertical anchor to
            // a quarter of the text height.
            float imagePositiony = 0;
            float drawFontWidth = _width;
            float drawFontHeight = _height;
            int a = 1;
            int b = 1;
            float recX = drawFontWidth / 2;
            float recY = drawFontHeight / 2;
            int waku = 4;

            // Each page count picks a font size (20 pixels for one page, down to 10 for sixteen),
            // a scale for the X and Y settings, and the grid. Example for 1-up portrait with text
            // 23 pixels high: the Y scale is (97 - 23) / -200 = -0.37, so a Y setting of 50 moves
            // the text 18.5 pixels up.
            if (combination == "ns0000:_1")
            {
                drawFont = new System.Drawing.Font("Arial", 20, fontstyle, System.Drawing.GraphicsUnit.Pixel);
                fsize = gfx.MeasureString(drawString.ToString(), drawFont);
                textWidth = fsize.Width;
                textHeight = fsize.Height;
                fXValue = _width / 200f * float.Parse(watermarkX);
                fYValue = (_height - textHeight) / -200 * float.Parse(watermarkY);
                drawFontWidth = _width;
                drawFontHeight = _height;
                recX = drawFontWidth / 2;
                recY = drawFontHeight / 2;
                a = 1;
                b = 1;
            }
            else if (combination == "ns0000:_2")
            {
                drawFont = new System.Drawing.Font("Arial", 18, fontstyle, System.Drawing.GraphicsUnit.Pixel);
                fsize = gfx.MeasureString(drawString.ToString(), drawFont);
                textWidth = fsize.Width;
                textHeight = fsize.Height;
                // For 2-up the grid follows the sheet: a landscape sheet gets one row of two
                // cells, and a portrait sheet gets two rows of one cell. The portrait branch
                // scales X by the sheet height and Y by its width.
                if (orientation == "Landscape")
                {
                    fXValue = _width / 400f * float.Parse(watermarkX);
                    fYValue = (_height - textHeight) / -220 * float.Parse(watermarkY);
                    drawFontWidth = _width / 2f;
                    drawFontHeight = _height / 1f;
                    a = 1; b = 2;
                }
                else
                {
                    fXValue = _height / 300f * float.Parse(watermarkX);
                    fYValue = (_width - textHeight) / -350 * float.Parse(watermarkY);
                    drawFontWidth = _width / 1f;
                    drawFontHeight = _height / 2f;
                    a = 2; b = 1;

                }
                recX = drawFontWidth / 2;
                recY = drawFontHeight / 2;

            }
            else if (combination == "ns0000:_4")
            {
                // 4-up always uses a 2x2 grid. On a portrait sheet each cell is 34.5 by 48.5
                // pixels with its centre at (17.25, 24.25).
                drawFont = new System.Drawing.Font("Arial", 16, fontstyle, System.Drawing.GraphicsUnit.Pixel);
                fsize = gfx.MeasureString(drawString.ToString(), drawFont);
                textWidth = fsize.Width;
                textHeight = fsize.Height;
                if (orientation == "Landscape")
                {
                    fXValue = _width / 450f * float.Parse(watermarkX);
                    fYValue = (_height - textHeight) / -550 * float.Parse(watermarkY);
                }
                else
                {
                    fXValue = _height / 650f * float.Parse(watermarkX);
                    fYValue = (_width - textHeight) / -300 * float.Parse(watermarkY);
                }
                drawFontWidth = _width / 2f;
                drawFontHeight = _height / 2f;
                recX = drawFontWidth / 2;
                recY = drawFontHeight / 2;
                a = 2; b = 2;
            }
            else if (combination == "ns0000:_6")
            {
                // 6-up uses 2 rows of 3 cells on landscape sheets and 3 rows of 2 cells on
                // portrait sheets, with a 14-pixel font.
                drawFont = new System.Drawing.Font("Arial", 14, fontstyle, System.Drawing.GraphicsUnit.Pixel);
                fsize = gfx.MeasureString(drawString.ToString(), drawFont);
                textWidth = fsize.Width;
                textHeight = fsize.Height;
                if (orientation == "Landscape")
                {
                    fXValue = _width / 700f * float.Parse(watermarkX);
                    fYValue = (_height - textHeight) / -550 * float.Parse(watermarkY);
                    drawFontWidth = _width / 3f;
                    drawFontHeight = _height / 2f;
                    a = 2; b = 3;
                }
                else
                {
                    fXValue = _height / 600f * float.Parse(watermarkX);
                    fYValue = (_width - textHeight) / -700 * float.Parse(watermarkY);

                    drawFontWidth = _width / 2f;
                    drawFontHeight = _height / 3f;
                    a = 3; b = 2;

                }
                recX = drawFontWidth / 2;
                recY = drawFontHeight / 2;


            }
            else if (combination == "ns0000:_9")
            {
                // 9-up uses a 3x3 grid with a 12-pixel font; on a portrait sheet each cell is 23
                // by about 32.3 pixels.
                drawFont = new System.Drawing.Font("Arial", 12, fontstyle, System.Drawing.GraphicsUnit.Pixel);
                fsize = gfx.MeasureString(drawString.ToString(), drawFont);
                textWidth = fsize.Width;
                textHeight = fsize.Height;
                if (orientation == "Landscape")
                {
                    fXValue = _width / 600f * float.Parse(watermarkX);
                    fYValue = (_height - textHeight) / -1200 * float.Parse(watermarkY);

                }
                else
                {
                    fXValue = _height / 800f * float.Parse(watermarkX);
                    fYValue = (_width - textHeight) / -700 * float.Parse(watermarkY);
                }
                drawFontWidth = _width / 3f;
                drawFontHeight = _height / 3f;
                recX = drawFontWidth / 2;
                recY = drawFontHeight / 2;
                a = 3; b = 3;
            }
            else if (combination == "ns0000:_16")
            {
                // 16-up uses a 4x4 grid with a 10-pixel font.
                drawFont = new System.Drawing.Font("Arial", 10, fontstyle, System.Drawing.GraphicsUnit.Pixel);
                fsize = gfx.MeasureString(drawString.ToString(), drawFont);
                textWidth = fsize.Width;
                textHeight = fsize.Height;
                if (orientation == "Landscape")
                {
                    fXValue = _width / 1100f * float.Parse(watermarkX);
                    fYValue = (_height - textHeight) / -1500 * float.Parse(watermarkY);
                }
                else
                {
                    fXValue = _height / 1200f * float.Parse(watermarkX);
                    fYValue = (_width - textHeight) / -1200 * float.Parse(watermarkY);
                }
                drawFontWidth = _width / 4f;
                drawFontHeight = _height / 4f;
                recX = drawFontWidth / 2;
                recY = drawFontHeight / 2;
                a = 4; b = 4;
            }

            // One brush serves every cell and is disposed after the loop.
            Brush drawBrush4 = new System.Drawing.SolidBrush(fontColorData);

            // The outer loop walks rows (a) and the inner loop columns (b). Each copy uses the
            // same offset and rotation inside its own cell.
            for (int yImageCountX = 0; yImageCountX < a; yImageCountX++)
            {
                for (int xImageCountY = 0; xImageCountY < b; xImageCountY++)
                {
                    // Top-left of the text: cell origin plus cell centre plus the scaled offset,
                    // minus half the text width so the text is centred horizontally, and minus a
                    // quarter of its height. Example for 4-up portrait, column 1, row 0, no
                    // offset, text 30 wide: x = 34.5 + 17.25 - 15 = 36.75.
                    imagePositionx = xImageCountY * drawFontWidth + recX + fXValue - textWidth / 2;
                    imagePositiony = yImageCountX * drawFontHeight + recY + fYValue - textHeight / waku;

                    RectangleF rect = new RectangleF(xImageCountY * drawFontWidth, yImageCountX * drawFontHeight, drawFontWidth, drawFontHeight);

                    // The matrix moves points to the drawing position, rotates them about a point
                    // half a text width right of it and a quarter text height below it, then moves
                    // them back. GDI+ turns positive angles clockwise on the y-down canvas, so
                    // negating the setting turns a positive angle counter-clockwise.
                    myMatrix = new Matrix();
                    myMatrix.Translate(imagePositionx, imagePositiony);
                    myMatrix.RotateAt(-Rotate, new PointF(textWidth / 2, textHeight / waku));
                    myMatrix.Translate(-imagePositionx, -imagePositiony);
                    gfx.Transform = myMatrix;
                    // The clip is the cell rectangle, limiting each copy to its own page.
                    gfx.SetClip(rect);
                    gfx.DrawString(drawString.ToString(), drawFont, drawBrush4, new PointF(imagePositionx, imagePositiony));
                    myMatrix.Dispose();
                }
            }

            // Font and brush are released once all cells are drawn. The Graphics object and the
            // bitmap stay referenced until the method ends.
            drawFont.Dispose();
            drawBrush4.Dispose();

            // The bitmap goes through a PNG stream into a BitmapImage with OnLoad caching. OnLoad
            // reads the whole stream during EndInit, so the stream can be disposed when the using
            // block ends.
            using (var mem = new MemoryStream())
            {
                BX.Save(mem, ImageFormat.Png); //Saving the original to the stream
                mem.Position = 0;
                var newImage = new BitmapImage(); //Generate a new image
                newImage.BeginInit();
                newImage.StreamSource = mem; //Load only the specified stream
                newImage.CacheOption = BitmapCacheOption.OnLoad; //Image to be loaded when the constructor
                newImage.EndInit();
                // The image is drawn at 0,0 inside its own group, and the group is then wrapped so
                // the outer ImageDrawing can move it to the page origin.
                dg.Children.Add(new ImageDrawing(newImage, new Rect(new Point(0, 0), new System.Windows.Size(_width, _height))));
            }


            DrawingImage di = new DrawingImage(dg);

            int oX, oY;
            // Plain sheets take the page drawing offset: (15,16) for portrait and (16,15) for
            // landscape.
            if (orientation == "Portrait")
            {
                oX = (int)offset_drawing_v.X;
                oY = (int)offset_drawing_v.Y;
            }
            else
            {
                oX = (int)offset_drawing_h.X;
                oY = (int)offset_drawing_h.Y;
            }

            // Booklet previews move the watermark into the page half beside the binding: (70,12)
            // for left binding, (12,70) for top binding, and (12,12) otherwise.
            if (booklet != "ns0000:Off")
            {
                oX = 12;
                oY = 12;
                if (binding == "psk:BindLeft")
                {
                    oX = 70;
                }
                else if (binding == "psk:BindTop")
                {
                    oY = 70;
                }
            }

            // The outer rectangle uses the DrawingImage's own size, so the canvas is placed
            // without scaling.
            return (new ImageDrawing(di, new Rect(new Point(oX, oY), new Size(di.Width, di.Height))));
        }

        /// <summary>
        /// 26色、通常色、濃度変更が選択された時のカラーの計算
        /// </summary>
        /// <param name="twoColor"></param>
        /// <returns> (R * 299 + G * 587 + B * 114) / 1000 の平均値を求める</returns>
        private Color getWatermarkColor(string color, string twoColor, string transparent, string fontColor, string colorR = "", string colorG = "", string colorB = "")
        {
            // Transparency On gives alpha 128; any other value gives an opaque 255.
            int trans = transparent == "ns0000:On" ? 128 : 255;

            Color fontColorData = GetFontColor(fontColor, colorR, colorG, colorB);

            // The printer type comes from the shared PrintHelper instance. For the first printer
            // type tested, and for Native output with psk:Grayscale, the font color becomes its
            // weighted gray level, using integer division. Example: red (255,0,0) gives 76245 /
            // 1000 = 76, so the result is (76,76,76) with the chosen alpha.
            if (V4DriverCommonLib.Util.PrintHelper.GetInstance().CurrentPrinterType == PrinterType.PaperCut
                || (V4DriverCommonLib.Util.PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Native
                   && color.Equals("psk:Grayscale", StringComparison.OrdinalIgnoreCase)))
            {
                int c = ((fontColorData.R * 299) + (fontColorData.G * 587) + (fontColorData.B * 114)) / 1000;

                return (Color.FromArgb(trans, c, c, c));
            }
            // 26
            else if (V4DriverCommonLib.Util.PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Native && color.Equals("ns0000:On", StringComparison.OrdinalIgnoreCase))
            {
                // Two-color mode on Native printers. Without a known twoColor tint the font color
                // is used unchanged.
                Color? tmp = getTwoColorCorrectionValue(twoColor);
                if (!tmp.HasValue)
                {
                    return (Color.FromArgb(trans, fontColorData));
                }
                int c = ((fontColorData.R * 299) + (fontColorData.G * 587) + (fontColorData.B * 114)) / 1000;

                int resultTwoColorR = fontColorData.R;
                int resultTwoColorG = fontColorData.G;
                int resultTwoColorB = fontColorData.B;

                // Channel differences test whether the color is saturated enough for two-color
                // conversion, using the same threshold as getTwoColorImage.
                int goodR = Math.Abs(fontColorData.R - fontColorData.B);
                int goodG = Math.Abs(fontColorData.R - fontColorData.G);
                int goodB = Math.Abs(fontColorData.B - fontColorData.G);

                // 色差がしきい値を超えるときのみドライバの2色変換を反映させる
                if (goodR >= TwoColorThreshold || goodG >= TwoColorThreshold || goodB >= TwoColorThreshold)
                {
                    // A saturated color becomes its gray level plus the tint, each channel clamped
                    // to 0..255. Example: red with ns0000:BlackR, tint (128,0,0), gives (128+76,
                    // 76, 76) = (204,76,76).
                    resultTwoColorR = Math.Max(0, Math.Min(255, tmp.Value.R + c));
                    resultTwoColorG = Math.Max(0, Math.Min(255, tmp.Value.G + c));
                    resultTwoColorB = Math.Max(0, Math.Min(255, tmp.Value.B + c));
                }

                // An unsaturated color keeps its own channels, since the result starts from the
                // font color.
                return (Color.FromArgb(trans, resultTwoColorR, resultTwoColorG, resultTwoColorB));
            }

            // All other printer and color combinations use the font color as it is, with the
            // chosen alpha.
            return (Color.FromArgb(trans, fontColorData));
        }

        private Color GetFontColor(string textColor, string colorR = "", string colorG = "", string colorB = "")
        {
            // Named colors map to fixed RGB values, and an unknown name falls back to red.
            switch (textColor)
            {
                case "ns0000:Red":
                    return (Color.FromArgb(255, 0, 0));

                case "ns0000:Yellow":
                    return (Color.FromArgb(255, 255, 0));
                case "ns0000:Blue":
                    return (Color.FromArgb(0, 0, 255));
                case "ns0000:Green":
                    return (Color.FromArgb(0, 255, 0));
                case "ns0000:Magenta":
                    return (Color.FromArgb(255, 0, 255));
                case "ns0000:Cyan":
                    return (Color.FromArgb(0, 255, 255));
                case "ns0000:Black":
                    return (Color.FromArgb(0, 0, 0));
                case "ns0000:Other":
                    // The three channel strings are parsed, and any that fails to parse becomes 0.
                    // A parsed value outside 0..255 makes Color.FromArgb throw ArgumentException.
                    int r = 0;
                    int g = 0;
                    int b = 0;

                    int.TryParse(colorR, out r);
                    int.TryParse(colorG, out g);
                    int.TryParse(colorB, out b);

                    return (Color.FromArgb(r, g, b));
                default:
                    return (Color.Red);
            }
        }

        /// <summary>
        /// オプションの変更に応じて中折りステープルの画像とその座標を変更する
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="booklet"></param>
        /// <param name="centerStapleFold"></param>
        /// <param name="color"></param>
        /// <param name="twoColor"></param>
        /// <returns></returns>
        private ImageDrawing getCenterStapleFold(string orientation, string booklet, string centerStapleFold, string color, string twoColor)
        {
            // Center-fold staples reuse the dual staple images, always drawn in full color, at the
            // center offsets. Booklet portrait and plain landscape draw staple_H_left at (61,6);
            // booklet landscape and plain portrait draw staple_V_top at (6,61). Any other
            // orientation or booklet value draws nothing.
            string imageName = "";
            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    imageName = "staple_H_left.png";
                    return getImage(imageName, offset_stable_center_h, "psk:Color", "ns0000:Off", true);
                }
                else if (booklet == "ns0000:Off")
                {
                    imageName = "staple_V_top.png";
                    return getImage(imageName, offset_stable_center_v, "psk:Color", "ns0000:Off", true);
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    imageName = "staple_V_top.png";
                    return getImage(imageName, offset_stable_center_v, "psk:Color", "ns0000:Off", true);
                }
                else if (booklet == "ns0000:Off")
                {
                    imageName = "staple_H_left.png";
                    return getImage(imageName, offset_stable_center_h, "psk:Color", "ns0000:Off", true);
                }
            }
            return null;
        }

        /// <summary>
        /// オプションの変更に応じて圧縮なしページ番号の画像とその座標を変更する
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="booklet"></param>
        /// <param name="binding"></param>
        /// <param name="bookletBinding"></param>
        /// <returns></returns>
        private ImageDrawing getNUpOffPageLabel1(string orientation, string booklet, string binding, string bookletBinding = "")
        {
            // Places the single page number for one-up output. Plain sheets use the fixed offset.
            // Booklets need a matching binding edge (left or right for portrait, top for
            // landscape); other edges return null.
            string imageName = "number_1.png";

            if (booklet == "ns0000:Off")
            {
                return getImage(imageName, offset_label1_nupoff_bookletoff);
            }
            else if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                if (orientation == "Portrait")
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
                else if (orientation == "Landscape")
                {
                    if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, offset_label1_nupoff_bookleton_top);
                    }
                }

            }
            return null;
        }

        private ImageDrawing getNUpPageLabel16(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            // Number 16 is drawn only for 16-up. The orders in each pair (RightBottom/BottomRight,
            // LeftBottom/BottomLeft) share a position. Booklet positions also depend on the
            // binding, and landscape booklets are placed only for top binding.
            string imageName = "number_16.png";

            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 60));
                        }
                    }
                    else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 60));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        // Example: a plain portrait sheet with RightBottom or BottomRight puts the
                        // 16 at (60,90).
                        return getImage(imageName, new Point(60, 90));
                    }
                    else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new Point(15, 90));
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 100));
                        }
                    }
                    else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 100));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        // On plain landscape sheets the right-hand orders use (90,60) and the
                        // left-hand ones (15,60).
                        return getImage(imageName, new Point(90, 60));
                    }
                    else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new Point(15, 60));
                    }
                }
            }

            return null;
        }

        private ImageDrawing getNUpPageLabel13(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            // Number 13 is also drawn only for 16-up, but each of the four orders has its own
            // position. For example, a plain portrait sheet uses (15,90) for RightBottom and
            // (60,15) for BottomRight.
            string imageName = "number_13.png";

            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    // Booklet portrait: each order has a pair of positions, and left binding
                    // shifts x by 58 or 60 relative to right binding, e.g. (70,60) against
                    // (12,60).
                    if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 60));
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 12));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 12));
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 60));
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 12));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 12));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                    {
                        return getImage(imageName, new Point(15, 90));
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new Point(60, 15));
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new Point(60, 90));
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    // Landscape booklets place the 13 only with top binding; other bindings fall
                    // through to null.
                    if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 100));
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 70));
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 100));
                        }
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 70));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape positions: RightBottom (15,60), BottomRight (90,15),
                    // LeftBottom (90,60), BottomLeft (15,15).
                    if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                    {
                        return getImage(imageName, new Point(15, 60));
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new Point(90, 15));
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new Point(90, 60));
                    }
                    else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                }
            }

            return null;
        }

        private ImageDrawing getNUpPageLabel9(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            // Number 9 is drawn only for 9-up, with the same pairing of orders and the same
            // positions that number 16 uses for 16-up.
            string imageName = "number_9.png";

            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 60));
                        }
                    }
                    else if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 60));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        // Example: a plain portrait sheet with RightBottom or BottomRight puts the
                        // 9 at (60,90).
                        return getImage(imageName, new Point(60, 90));
                    }
                    else if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new Point(15, 90));
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 100));
                        }
                    }
                    else if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 100));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new Point(90, 60));
                    }
                    else if ((nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new Point(15, 60));
                    }
                }
            }

            return null;
        }

        private ImageDrawing getNUpPageLabel7(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            // Number 7 is drawn only for 9-up, with a separate position for each order; the
            // positions are the same as those of number 13 in 16-up.
            string imageName = "number_7.png";

            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 60));
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 12));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 12));
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 60));
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 12));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 12));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom")
                    {
                        return getImage(imageName, new Point(15, 90));
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new Point(60, 15));
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom")
                    {

                        // Example: a plain portrait sheet with LeftBottom puts the 7 at (60,90).
                        return getImage(imageName, new Point(60, 90));
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 100));
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 70));
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 100));
                        }
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 70));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom")
                    {
                        // Plain landscape: RightBottom (15,60), BottomRight (90,15), LeftBottom
                        // (90,60), BottomLeft (15,15).
                        return getImage(imageName, new Point(15, 60));
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new Point(90, 15));
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new Point(90, 60));
                    }
                    else if (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                }
            }


            return null;
        }

        private ImageDrawing getNUpPageLabel6(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            // Number 6 is drawn only for 6-up; the orders pair up as for numbers 9 and 16 and
            // share their positions.
            string imageName = "number_6.png";

            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 60));
                        }
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 60));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new Point(60, 90));
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new Point(15, 90));
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 100));
                        }
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 100));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new Point(90, 60));
                    }
                    else if ((nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new Point(15, 60));
                    }
                }
            }

            return null;
        }

        private ImageDrawing getNUpPageLabel5(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            // Number 5 is drawn for 6-up in only four cases: portrait with RightBottom or
            // LeftBottom, and landscape with BottomRight or BottomLeft. All other orders return
            // null.
            string imageName = "number_5.png";

            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 60));
                        }
                    }
                    else if (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 60));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom")
                    {
                        // Plain portrait RightBottom puts the 5 at (15,90), and LeftBottom at
                        // (60,90).
                        return getImage(imageName, new Point(15, 90));
                    }
                    else if (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new Point(60, 90));
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    if (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 70));
                        }
                    }
                    else if (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 70));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    if (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight")
                    {
                        // Plain landscape BottomRight puts the 5 at (90,15), and BottomLeft at
                        // (15,15).
                        return getImage(imageName, new Point(90, 15));
                    }
                    else if (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True for the three page-count and order pairs whose number 4 shares a portrait position:
        /// 4-up with RightBottom or BottomRight, and 16-up with BottomLeft. The ref arguments are
        /// only read.
        /// </summary>
        private bool getNUpPageLabel4PortrainCombination4To16PresentationDirectionRightBottom(ref string nup, ref string nupLayoutOrder)
        {
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomLeft"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True for the mirror group: 4-up with LeftBottom or BottomLeft, and 16-up with
        /// BottomRight.
        /// </summary>
        private bool getNUpPageLabel4PortrainCombination4To16PresentationDirectionLeftBottom(ref string nup, ref string nupLayoutOrder)
        {
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_16" && nupLayoutOrder == "psk:BottomRight"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Booklet portrait placement of number 4. The right-bottom group goes to (100,60) or
        /// (40,60), and the left-bottom group to (70,60) or (12,60). The 16-up RightBottom / 6-up
        /// BottomRight group and the 16-up LeftBottom / 6-up BottomLeft group go to the top row at
        /// y 12. Left binding takes the first x of each pair, right binding the second, and top
        /// binding returns null.
        /// </summary>
        private ImageDrawing getNUpPageLabel4PortraitBookletOn(ref string imageName,
            ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (getNUpPageLabel4PortrainCombination4To16PresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(100, 60));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(40, 60));
                }
            }
            else if (getNUpPageLabel4PortrainCombination4To16PresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(70, 60));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(12, 60));
                }
            }
            else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(100, 12));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(40, 12));
                }
            }
            else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(70, 12));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(12, 12));
                }
            }
            return null;
        }

        /// <summary>
        /// Chooses booklet or plain placement of number 4. Example on plain sheets: 4-up
        /// RightBottom goes to (60,90), and 16-up LeftBottom to (15,15).
        /// </summary>
        private ImageDrawing getNUpPageLabel4Portrait(ref string imageName,
            ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                return getNUpPageLabel4PortraitBookletOn(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (booklet == "ns0000:Off")
            {
                if (getNUpPageLabel4PortrainCombination4To16PresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(60, 90));
                }
                else if (getNUpPageLabel4PortrainCombination4To16PresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(15, 90));
                }
                else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                {
                    return getImage(imageName, new Point(60, 15));
                }
                else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                {
                    return getImage(imageName, new Point(15, 15));
                }
            }

            return null;
        }

        /// <summary>
        /// Landscape grouping for number 4. It differs from the portrait one by also including 6-up
        /// LeftBottom.
        /// </summary>
        private bool isCombination4to16AndPresentationDirectionRightBottom(ref string nup, ref string nupLayoutOrder)
        {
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
        /// Landscape mirror group, which also includes 6-up RightBottom.
        /// </summary>
        private bool isCombination4to16AndPresentationDirectionLeftBottom(ref string nup, ref string nupLayoutOrder)
        {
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
        /// Landscape booklets place number 4 only with top binding: (60,100), (12,100), (60,70) or
        /// (12,70) by group. Because 6-up RightBottom already matches the left-bottom predicate, it
        /// always takes (12,100) and never reaches the last branch.
        /// </summary>
        private ImageDrawing getNUpPageLabel4LandscapeBookletOn(ref string imageName,
            ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (isCombination4to16AndPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindTop")
                {
                    return getImage(imageName, new Point(60, 100));
                }
            }
            else if (isCombination4to16AndPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindTop")
                {
                    return getImage(imageName, new Point(12, 100));
                }
            }
            else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
            {
                if (binding == "psk:BindTop")
                {
                    return getImage(imageName, new Point(60, 70));
                }
            }
            else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
            {
                if (binding == "psk:BindTop")
                {
                    return getImage(imageName, new Point(12, 70));
                }
            }
            return null;
        }

        /// <summary>
        /// Plain landscape sheets use (90,60), (15,60), (90,15) and (15,15) for the same four
        /// groups, checked in the same order.
        /// </summary>
        private ImageDrawing getNUpPageLabel4Landscape(ref string imageName,
            ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                return getNUpPageLabel4LandscapeBookletOn(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (booklet == "ns0000:Off")
            {
                if (isCombination4to16AndPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(90, 60));
                }
                else if (isCombination4to16AndPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(15, 60));
                }
                else if (nup == "ns0000:_16" && nupLayoutOrder == "psk:RightBottom")
                {
                    return getImage(imageName, new Point(90, 15));
                }
                else if ((nup == "ns0000:_16" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
                {
                    return getImage(imageName, new Point(15, 15));
                }
            }
            return null;
        }

        /// <summary>
        /// Dispatches number 4 on orientation; an orientation that is neither Portrait nor
        /// Landscape draws nothing.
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
        /// Portrait group for number 3: 4-up RightBottom, and 6-up or 9-up BottomRight.
        /// </summary>
        private bool getNUpPageLabel3PortraitCombination4To9PresentationRightBottom(ref string nup, ref string nupLayoutOrder)
        {
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror group: 4-up LeftBottom, and 6-up or 9-up BottomLeft.
        /// </summary>
        private bool getNUpPageLabel3PortraitCombination4To9PresentationLeftBottom(ref string nup, ref string nupLayoutOrder)
        {
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Booklet portrait placement of number 3. Branches are tested in order, and the binding
        /// picks the x value: left (70 or 100) or right (12 or 40). Example: 9-up BottomRight with
        /// left binding goes to (70,60).
        /// </summary>
        private ImageDrawing getNUpPageLabel3PortraitBookletOn(ref string imageName,
            ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (getNUpPageLabel3PortraitCombination4To9PresentationRightBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(70, 60));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(12, 60));
                }
            }
            else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom"))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(100, 12));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(40, 12));
                }
            }
            else if (getNUpPageLabel3PortraitCombination4To9PresentationLeftBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(100, 60));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(40, 60));
                }
            }
            else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom"))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(70, 12));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(12, 12));
                }
            }
            return null;
        }

        /// <summary>
        /// Plain portrait example: 4-up RightBottom puts the 3 at (15,90), and 9-up LeftBottom at
        /// (15,15).
        /// </summary>
        private ImageDrawing getNUpPageLabel3Portrait(ref string imageName,
            ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                return getNUpPageLabel3PortraitBookletOn(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (booklet == "ns0000:Off")
            {
                if (getNUpPageLabel3PortraitCombination4To9PresentationRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(15, 90));
                }
                else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom"))
                {
                    return getImage(imageName, new Point(60, 15));
                }
                else if (getNUpPageLabel3PortraitCombination4To9PresentationLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(60, 90));
                }
                else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom"))
                {
                    return getImage(imageName, new Point(15, 15));
                }
            }
            return null;
        }

        /// <summary>
        /// Landscape group: 4-up BottomRight, and 6-up or 9-up RightBottom.
        /// </summary>
        private bool isCombination4to9AndPresentationDirectionBottomRight(ref string nup, ref string nupLayoutOrder)
        {
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:RightBottom"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Landscape mirror group: 4-up BottomLeft, and 6-up or 9-up LeftBottom.
        /// </summary>
        private bool isCombination4to9AndPresentationDirectionBottomLeft(ref string nup, ref string nupLayoutOrder)
        {
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:LeftBottom"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Landscape booklets place number 3 only with top binding. 4-up RightBottom and 9-up
        /// BottomRight go to (12,100), the BottomRight group to (60,70), 4-up LeftBottom and 9-up
        /// BottomLeft to (60,100), and the BottomLeft group to (12,70).
        /// </summary>
        private ImageDrawing getNUpPageLabel3LandscapeBookletOn(ref string imageName,
            ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
            {
                if (binding == "psk:BindTop")
                {
                    return getImage(imageName, new Point(12, 100));
                }
            }
            else if (isCombination4to9AndPresentationDirectionBottomRight(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindTop")
                {
                    return getImage(imageName, new Point(60, 70));
                }
            }
            else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
            {
                if (binding == "psk:BindTop")
                {
                    return getImage(imageName, new Point(60, 100));
                }
            }
            else if (isCombination4to9AndPresentationDirectionBottomLeft(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindTop")
                {
                    return getImage(imageName, new Point(12, 70));
                }
            }
            return null;
        }

        private ImageDrawing getNUpPageLabel3Landscape(ref string imageName,
            ref string booklet, ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                return getNUpPageLabel3LandscapeBookletOn(ref imageName, ref booklet, ref nup, ref nupLayoutOrder, ref binding);
            }
            else if (booklet == "ns0000:Off")
            {
                // Plain landscape sheets use (15,60), (90,15), (90,60) and (15,15) for the same
                // four cases.
                if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomRight"))
                {
                    return getImage(imageName, new Point(15, 60));
                }
                else if (isCombination4to9AndPresentationDirectionBottomRight(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(90, 15));
                }
                else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                    (nup == "ns0000:_9" && nupLayoutOrder == "psk:BottomLeft"))
                {
                    return getImage(imageName, new Point(90, 60));
                }
                else if (isCombination4to9AndPresentationDirectionBottomLeft(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(15, 15));
                }
            }
            return null;
        }

        /// <summary>
        /// Dispatches number 3 on orientation; other orientation values return null.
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

        private ImageDrawing getNUpPageLabel2(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            // Number 2 covers 2-up, 4-up and 6-up. 2-up uses ns0000:TopToBottom and BottomToTop in
            // portrait and LeftToRight and RightToLeft in landscape, not the psk corner orders, so
            // 2-up with a psk order draws no 2.
            string imageName = "number_2.png";

            if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    // Booklet portrait 2-up: TopToBottom puts the 2 in the lower half (y 50),
                    // BottomToTop in the upper half (y 12).
                    if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:TopToBottom")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 50));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 50));
                        }
                    }
                    else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:BottomToTop")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 12));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 12));
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 12));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 12));
                        }
                    }
                    else if (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 60));
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom"))
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(70, 12));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(12, 12));
                        }
                    }
                    else if (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        if (binding == "psk:BindLeft")
                        {
                            return getImage(imageName, new Point(100, 60));
                        }
                        else if (binding == "psk:BindRight")
                        {
                            return getImage(imageName, new Point(40, 60));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Example: plain portrait 2-up with TopToBottom puts the 2 at (15,65).
                    if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:TopToBottom")
                    {
                        return getImage(imageName, new Point(15, 65));
                    }
                    else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:BottomToTop")
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:RightBottom"))
                    {
                        return getImage(imageName, new Point(60, 15));
                    }
                    else if (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight")
                    {
                        return getImage(imageName, new Point(15, 90));
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:LeftBottom"))
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                    else if (nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft")
                    {
                        return getImage(imageName, new Point(60, 90));
                    }
                }
            }
            else if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    // Landscape booklets again need top binding; 2-up LeftToRight goes to (60,70).
                    if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:LeftToRight")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 70));
                        }
                    }
                    else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:RightToLeft")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 70));
                        }
                    }
                    else if (nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 70));
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 100));
                        }
                    }
                    else if (nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(12, 70));
                        }
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        if (binding == "psk:BindTop")
                        {
                            return getImage(imageName, new Point(60, 100));
                        }
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    // Plain landscape 2-up: LeftToRight puts the 2 at (65,15), RightToLeft at
                    // (15,15).
                    if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:LeftToRight")
                    {
                        return getImage(imageName, new Point(65, 15));
                    }
                    else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:RightToLeft")
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                    else if (nup == "ns0000:_4" && nupLayoutOrder == "psk:RightBottom")
                    {
                        return getImage(imageName, new Point(90, 15));
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomRight") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomRight"))
                    {
                        return getImage(imageName, new Point(15, 60));
                    }
                    else if (nup == "ns0000:_4" && nupLayoutOrder == "psk:LeftBottom")
                    {
                        return getImage(imageName, new Point(15, 15));
                    }
                    else if ((nup == "ns0000:_4" && nupLayoutOrder == "psk:BottomLeft") ||
                        (nup == "ns0000:_6" && nupLayoutOrder == "psk:BottomLeft"))
                    {
                        return getImage(imageName, new Point(90, 60));
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Booklet portrait placement of number 1. 2-up TopToBottom goes to the top (y 12) and
        /// BottomToTop to y 50. The right-order group goes to (70,12) or (12,12) and the left-order
        /// group to (100,12) or (40,12), chosen by left or right binding.
        /// </summary>
        private ImageDrawing getNUpPageLabel1PortraitBookletOn(ref string nup, ref string nupLayoutOrder,
                ref string binding, ref string imageName)
        {
            if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:TopToBottom")
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(70, 12));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(12, 12));
                }
            }
            else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:BottomToTop")
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(70, 50));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(12, 50));
                }
            }
            else if (isPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(70, 12));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(12, 12));
                }
            }
            else if (isPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
            {
                if (binding == "psk:BindLeft")
                {
                    return getImage(imageName, new Point(100, 12));
                }
                else if (binding == "psk:BindRight")
                {
                    return getImage(imageName, new Point(40, 12));
                }
            }

            return null;
        }

        /// <summary>
        /// Plain portrait: 2-up TopToBottom (15,15), BottomToTop (15,65), right orders (15,15),
        /// left orders (60,15).
        /// </summary>
        private ImageDrawing getNUpPageLabel1Portrait(ref string imageName, ref string booklet,
            ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                return getNUpPageLabel1PortraitBookletOn(ref nup, ref nupLayoutOrder, ref binding, ref imageName);
            }
            else if (booklet == "ns0000:Off")
            {
                if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:TopToBottom")
                {
                    return getImage(imageName, new Point(15, 15));
                }
                else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:BottomToTop")
                {
                    return getImage(imageName, new Point(15, 65));
                }
                else if (isPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(15, 15));
                }
                else if (isPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(60, 15));
                }
            }
            return null;
        }

        /// <summary>
        /// True for 4, 6, 9 or 16 pages per sheet with RightBottom or BottomRight; 2-up never
        /// matches.
        /// </summary>
        private bool isPresentationDirectionRightBottom(ref string nup, ref string nupLayoutOrder)
        {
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
        /// True for 4, 6, 9 or 16 pages per sheet with LeftBottom or BottomLeft.
        /// </summary>
        private bool isPresentationDirectionLeftBottom(ref string nup, ref string nupLayoutOrder)
        {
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
        /// Landscape number 1. Booklets need top binding and use (12,70) for LeftToRight and the
        /// right orders, and (60,70) for RightToLeft and the left orders. Plain sheets use (15,15),
        /// (65,15), (15,15) and (90,15) for the same cases.
        /// </summary>
        private ImageDrawing getNUpPageLabel1Landscape(ref string imageName, ref string booklet,
            ref string nup, ref string nupLayoutOrder, ref string binding)
        {
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:LeftToRight")
                {
                    if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, new Point(12, 70));
                    }
                }
                else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:RightToLeft")
                {
                    if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, new Point(60, 70));
                    }
                }
                else if (isPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, new Point(12, 70));
                    }
                }
                else if (isPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, new Point(60, 70));
                    }
                }
            }
            else if (booklet == "ns0000:Off")
            {
                if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:LeftToRight")
                {
                    return getImage(imageName, new Point(15, 15));
                }
                else if (nup == "ns0000:_2" && nupLayoutOrder == "ns0000:RightToLeft")
                {
                    return getImage(imageName, new Point(65, 15));
                }
                else if (isPresentationDirectionRightBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(15, 15));
                }
                else if (isPresentationDirectionLeftBottom(ref nup, ref nupLayoutOrder))
                {
                    return getImage(imageName, new Point(90, 15));
                }
            }

            return null;
        }

        /// <summary>
        /// オプションの変更に応じて印刷の並び順の画像とその座標を変更する
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="booklet"></param>
        /// <param name="nup"></param>
        /// <param name="nupLayoutOrder"></param>
        /// <param name="binding"></param>
        /// <returns></returns>
        private ImageDrawing getNUpPageLabel1(string orientation, string booklet, string nup, string nupLayoutOrder, string binding)
        {
            // Dispatches number 1 on orientation; other orientation values return null.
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
        /// 表示その他にあるレイアウト/ 枠線を指定した場合の枠線画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="nup"></param>
        /// <returns></returns>
        private ImageDrawing getNUpBorderLine(string orientation, string booklet, string nup, string binding)
        {
            string imageName = "";
            // Nup is the text after the underscore, so ns0000:_6 gives "6" and the name
            // line_V_6in1.png. A value without an underscore throws IndexOutOfRangeException.
            string Nup = nup.Split('_')[1];

            // Booklets swap orientation letters. A landscape sheet uses the V booklet lines and
            // places them only for top binding; a portrait sheet uses the H booklet lines at the
            // right or left booklet offset. Plain sheets use the page drawing offsets.
            if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    imageName = "line_booklet_V_" + Nup + "in1.png";
                    if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, offset_booklet_top);
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    imageName = "line_H_" + Nup + "in1.png";
                    return getImage(imageName, offset_drawing_h);
                }
            }
            else if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    imageName = "line_booklet_H_" + Nup + "in1.png";
                    if (binding == "psk:BindRight")
                    {
                        return getImage(imageName, offset_booklet_right);
                    }
                    else if (binding == "psk:BindLeft")
                    {
                        return getImage(imageName, offset_booklet_left);
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    imageName = "line_V_" + Nup + "in1.png";
                    return getImage(imageName, offset_drawing_v);
                }
            }
            return null;
        }
        /// <summary>
        /// 表示その他にあるレイアウト/ 枠線を指定した場合の枠線画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="booklet"></param>
        /// <param name="binding"></param>
        /// <returns></returns>
        private ImageDrawing getNUpBorderFrame(string orientation, string booklet, string binding)
        {
            // Same choice as getNUpBorderLine but with one frame image per sheet, and booklet
            // frames accept all three binding edges.
            string imageName = "";

            if (orientation == "Landscape")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    imageName = "frame_booklet_V.png";
                    if (binding == "psk:BindRight")
                    {
                        return getImage(imageName, offset_booklet_right);
                    }
                    else if (binding == "psk:BindLeft")
                    {
                        return getImage(imageName, offset_booklet_left);
                    }
                    else if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, offset_booklet_top);
                    }
                }
                else if (booklet == "ns0000:Off")
                {
                    imageName = "frame_H.png";
                    return getImage(imageName, offset_drawing_h);
                }
            }
            else if (orientation == "Portrait")
            {
                if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
                {
                    imageName = "frame_booklet_H.png";
                    if (binding == "psk:BindRight")
                    {
                        return getImage(imageName, offset_booklet_right);
                    }
                    else if (binding == "psk:BindLeft")
                    {
                        return getImage(imageName, offset_booklet_left);
                    }
                    else if (binding == "psk:BindTop")
                    {
                        return getImage(imageName, offset_booklet_top);
                    }

                }
                else if (booklet == "ns0000:Off")
                {
                    imageName = "frame_V.png";
                    return getImage(imageName, offset_drawing_v);
                }
            }
            return null;
        }

        /// <summary>
        /// オプションの変更に応じてステープル／針穿なし の画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="stapling"></param>
        /// <param name="color"></param>
        /// <param name="twoColor"></param>
        /// <returns></returns>
        private ImageDrawing getStapleImage(string orientation, string stapling, string color, string twoColor)
        {
            // Each staple value maps to one image per orientation, drawn at its IMAGE_DATA offset
            // with psk:Color, so grayscale and two-color processing never apply. The alpha flag
            // has no effect on that path. Example: portrait StapleTopRight gives
            // staple_V_oblique_right.png at (77,6).
            if (orientation == "Landscape")
            {
                if (stapling == "psk:StapleTopLeft")
                {
                    return getImage("staple_H_oblique_left.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "ns0000:StapleTopLeftZero")
                {
                    return getImage("staple_H_left_0degrees.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "psk:StapleTopRight")
                {
                    return getImage("staple_H_oblique_right.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "ns0000:StapleTopRightZero")
                {
                    return getImage("staple_H_right_0degrees.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "psk:StapleDualLeft")
                {
                    return getImage("staple_H_left.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "psk:StapleDualTop")
                {
                    return getImage("staple_H_top.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "psk:StapleDualRight")
                {
                    return getImage("staple_H_right.png", "psk:Color", "ns0000:Off", true);
                }
            }
            else if (orientation == "Portrait")
            {
                if (stapling == "psk:StapleTopLeft")
                {
                    return getImage("staple_V_oblique_left.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "ns0000:StapleTopLeftZero")
                {
                    return getImage("staple_V_left_0degrees.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "psk:StapleTopRight")
                {
                    return getImage("staple_V_oblique_right.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "ns0000:StapleTopRightZero")
                {
                    return getImage("staple_V_right_0degrees.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "psk:StapleDualLeft")
                {
                    return getImage("staple_V_left.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "psk:StapleDualTop")
                {
                    return getImage("staple_V_top.png", "psk:Color", "ns0000:Off", true);
                }
                else if (stapling == "psk:StapleDualRight")
                {
                    return getImage("staple_V_right.png", "psk:Color", "ns0000:Off", true);
                }
            }
            return null;
        }

        /// <summary>
        /// オプションの変更に応じてパンチ穴なし の画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="punch"></param>
        /// <returns></returns>
        private ImageDrawing getPunchImage(string orientation, string punch)
        {
            // Nine punch values per orientation map to fixed images drawn at their IMAGE_DATA
            // offsets without color processing. Example: portrait ThreeHolesRight gives
            // punch_V_right_3.png at (86,6). Unmatched values, null included, return null.
            if (orientation == "Landscape" && punch == "ns0000:TwoHolesLeft")
            {
                return getImage("punch_H_left_2.png");
            }
            else if (orientation == "Landscape" && punch == "ns0000:TwoHolesRight")
            {
                return getImage("punch_H_right_2.png");
            }
            else if (orientation == "Landscape" && punch == "ns0000:TwoHolesTop")
            {
                return getImage("punch_H_top_2.png");
            }
            else if (orientation == "Landscape" && punch == "ns0000:ThreeHolesLeft")
            {
                return getImage("punch_H_left_3.png");
            }
            else if (orientation == "Landscape" && punch == "ns0000:ThreeHolesRight")
            {
                return getImage("punch_H_right_3.png");
            }
            else if (orientation == "Landscape" && punch == "ns0000:ThreeHolesTop")
            {
                return getImage("punch_H_top_3.png");
            }
            else if (orientation == "Landscape" && punch == "ns0000:FourHolesLeft")
            {
                return getImage("punch_H_left_4.png");
            }
            else if (orientation == "Landscape" && punch == "ns0000:FourHolesRight")
            {
                return getImage("punch_H_right_4.png");
            }
            else if (orientation == "Landscape" && punch == "ns0000:FourHolesTop")
            {
                return getImage("punch_H_top_4.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:TwoHolesLeft")
            {
                return getImage("punch_V_left_2.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:TwoHolesRight")
            {
                return getImage("punch_V_right_2.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:TwoHolesTop")
            {
                return getImage("punch_V_top_2.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:ThreeHolesLeft")
            {
                return getImage("punch_V_left_3.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:ThreeHolesRight")
            {
                return getImage("punch_V_right_3.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:ThreeHolesTop")
            {
                return getImage("punch_V_top_3.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:FourHolesLeft")
            {
                return getImage("punch_V_left_4.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:FourHolesRight")
            {
                return getImage("punch_V_right_4.png");
            }
            else if (orientation == "Portrait" && punch == "ns0000:FourHolesTop")
            {
                return getImage("punch_V_top_4.png");
            }
            return null;
        }

        /// <summary>
        /// オプションの変更に応じて小冊子綴じるＯＦＦ の画像と座標の選択
        /// </summary>
        private ImageDrawing getBindingImageBooklet(string orientation, string binding, string bindingMargin, string color, string twoColor)
        {
            // Only exact On shows the booklet margin. Landscape draws Bind_ON_V_top at (5,61) and
            // portrait draws Bind_ON_H_left at (61,5), both in full color.
            if (bindingMargin != "ns0000:On")
            {
                return null;
            }
            string imageName = "";
            Point point = new Point(0d, 0d);

            if (orientation == "Landscape")
            {
                imageName = "Bind_ON_V_top.png";
                point = offset_bind_booklet_v;
            }
            else if (orientation == "Portrait")
            {
                imageName = "Bind_ON_H_left.png";
                point = offset_bind_booklet_h;
            }
            return getImage(imageName, point, "psk:Color", "ns0000:Off", true);
        }

        /// <summary>
        /// オプションの変更に応じて建て分けた判の画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="binding"></param>
        /// <param name="bindingMargin"></param>
        /// <param name="punch"></param>
        /// <param name="color"></param>
        /// <param name="twoColor"></param>
        /// <returns></returns>
        private ImageDrawing getBindingImage(string orientation, string binding, string bindingMargin, string punch, string color, string twoColor)
        {
            // The image name and the position key are built from the same pieces. Example:
            // portrait, BindLeft, margin Off gives Bind_V_left.png and key V_left, so the image is
            // drawn at (6,6).
            string imageName = "Bind_";
            string pointKey = "";

            // Any value other than exactly Off, null included, selects the ON_ variant of the
            // image.
            if (bindingMargin != "ns0000:Off")
            {
                imageName = imageName + "ON_";
            }
            if (orientation == "Landscape")
            {
                imageName = imageName + "H_";
                pointKey = pointKey + "H_";
            }
            else if (orientation == "Portrait")
            {
                imageName = imageName + "V_";
                pointKey = pointKey + "V_";
            }
            else
            {
                // Orientations other than Portrait and Landscape draw no binding image.
                return null;
            }
            if (binding == "psk:BindLeft")
            {
                imageName = imageName + "left";
                pointKey = pointKey + "left";
            }
            else if (binding == "psk:BindRight")
            {
                imageName = imageName + "right";
                pointKey = pointKey + "right";
            }
            else if (binding == "psk:BindTop")
            {
                imageName = imageName + "top";
                pointKey = pointKey + "top";
            }
            else
            {
                // Bindings other than left, right and top draw nothing.
                return null;
            }
            imageName = imageName + ".png";
            Point point;
            if (BindingImagePoints.ContainsKey(pointKey))
            {
                point = BindingImagePoints[pointKey];
            }
            else
            {
                return null;
            }

            // Drawn in full color whatever the output color mode.
            return getImage(imageName, point, "psk:Color", "ns0000:Off", true);
        }


        /// <summary>
        /// オプションの変更に応じて片面、ツメ位置 “短辺、長辺”、とじ方向 の画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="duplex"></param>
        /// <param name="binding"></param>
        /// <param name="color"></param>
        /// <param name="twoColor"></param>
        /// <returns></returns>
        private ImageDrawing getDuplexImage(string orientation, string duplex, string binding, string color, string twoColor, string booklet, string bookletBinding = "")
        {
            // Builds the back-sheet image name from layout, orientation and binding edge. Left
            // binding gives _right, right binding _left, and top binding _bottom. Example: plain
            // portrait with BindRight gives overleaf_V_left.png at (0,0).
            string imageName = "overleaf_";

            // Booklet names swap orientation letters like the booklet layout images do.
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                imageName = imageName + "booklet_";
                if (orientation == "Landscape")
                {
                    imageName = imageName + "V_";
                }
                else if (orientation == "Portrait")
                {
                    imageName = imageName + "H_";
                }
                if (binding == "psk:BindLeft")
                {
                    imageName = imageName + "right";
                }
                else if (binding == "psk:BindTop")
                {
                    imageName = imageName + "bottom";
                }
                else if (isBookletDriver && bookletBinding == "ns0000:BottomBind")
                {
                    imageName = imageName + "top";
                }
                else if (binding == "psk:BindRight")
                {
                    imageName = imageName + "left";
                }
            }
            else
            {
                if (orientation == "Landscape")
                {
                    imageName = imageName + "H_";
                }
                else if (orientation == "Portrait")
                {
                    imageName = imageName + "V_";
                }
                //"bottom"、"left"、"right"
                if (binding == "psk:BindLeft")
                {
                    imageName = imageName + "right";
                }
                else if (binding == "psk:BindTop")
                {
                    imageName = imageName + "bottom";
                }
                else if (binding == "psk:BindRight")
                {
                    imageName = imageName + "left";
                }
            }
            imageName = imageName + ".png";
            // The back sheet follows the output color mode, so grayscale and two-color previews
            // recolor it as well, with its transparency kept.
            return getImage(imageName, color, twoColor, true);
        }

        /// <summary>
        /// オプションの変更に応じて表示面右上 の画像と座標の選択
        /// </summary>
        /// <param name="colorSettings"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        private ImageDrawing getColorSettingsImage(string colorSettings, string color)
        {
            // Maps the color-matching mode to an icon drawn at its IMAGE_DATA offset (-25,4), left
            // of the sheet.
            string imageName = "07_Quality_";

            if (colorSettings == "ns0000:Document")
            {
                imageName = imageName + "text_01.png";
            }
            else if (colorSettings == "ns0000:Photo")
            {
                imageName = imageName + "photo_01.png";
            }
            else if (colorSettings == "ns0000:DTP")
            {
                imageName = imageName + "dtp_01.png";
            }
            else if (colorSettings == "ns0000:Web")
            {
                imageName = imageName + "web_01.png";
            }
            else if (colorSettings == "ns0000:CAD")
            {
                imageName = imageName + "cad_01.png";
            }
            else if (colorSettings == "ns0000:Auto")
            {
                imageName = imageName + "auto_01.png";
            }
            else if (colorSettings == "ns0000:Presentation")
            {
                imageName = imageName + "presen_01.png";
            }
            else if (colorSettings == "ns0000:Custom")
            {
                imageName = imageName + "custom_01.png";
            }
            else if (colorSettings == "ns0000:Disable")
            {
                imageName = imageName + "disable_01.png";
            }

            // The icon follows grayscale mode. twoColor is fixed to Off, which has no tint, so in
            // two-color mode the icon is drawn unchanged.
            return getImage(imageName, color, "ns0000:Off", true);
        }






        /// <summary>
        /// オプションの変更に応じて通常・ポスターレイアウト画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <returns></returns>
        private ImageDrawing getPaperImage(string orientation)
        {
            // The sheet is drawn at (0,0) and never recolored, because psk:Color bypasses the gray
            // and two-color paths.
            string imageName;
            if (orientation == "Portrait")
            {
                imageName = "paper_V.png";
            }
            else
            {
                imageName = "paper_H.png";
            }
            return getImage(imageName, "psk:Color", "ns0000:Off", false);
        }
        /// <summary>
        /// オプションの変更に応じて小冊子用紙画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <returns></returns>
        private ImageDrawing getBookletImage(string orientation)
        {
            // Booklet spreads lie across: a portrait page gives the H booklet sheet and a
            // landscape page the V one.
            string imageName;
            if (orientation == "Portrait")
            {
                imageName = "paper_booklet_H.png";
            }
            else
            {
                imageName = "paper_booklet_V.png";
            }
            return getImage(imageName, "psk:Color", "ns0000:Off", false);
        }
        /// <summary>
        /// オプションの変更に応じて小冊子用余白枠画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="bookletBinding"></param>
        /// <returns></returns>
        private ImageDrawing getBookletBorderImage(string orientation, string bookletBinding)
        {
            // The offset follows the booklet binding value: right (6,6), left (68,6), top (6,68),
            // bottom (12,12). An unmatched value keeps (0,0).
            Point offset;
            string imageName;

            if (orientation == "Portrait")
            {
                imageName = "frame_booklet_H.png";
            }
            else
            {
                imageName = "frame_booklet_V.png";
            }
            offset = new Point();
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

            return getImage(imageName, offset);
        }
        /// <summary>
        /// オプションの変更に応じて重ね刷り枠画像と座標の選択
        /// </summary>
        /// <param name="orientation"></param>
        /// <returns></returns>
        private ImageDrawing getOverlayImage(string orientation)
        {
            // Uses a fixed (14,14) offset instead of the (12,12) stored in IMAGE_DATA.
            string imageName;
            if (orientation == "Portrait")
            {
                imageName = "overlay_frame_V.png";
            }
            else
            {
                imageName = "overlay_frame_H.png";
            }

            Point offset = new Point(14, 14);

            return getImage(imageName, offset);
        }

        private ImageDrawing getColorImage(string orientation, string nup, string poster, string postermargin,
            string color, string twoColor, string booklet, string binding, string zoom, string zoomScale, string bookletBinding = "",
            string bookletBorder = "", int autoZoom = 100)
        {
            //画像の名前
            string imageName = "";
            //圧縮枚数
            string Nup = nup.Split('_')[1];
            // A zoomScale that fails to parse, null included, becomes 0 and therefore counts as
            // smaller than autoZoom.
            int zoomScaleValue = 0;
            int.TryParse(zoomScale, out zoomScaleValue);

            // Booklet pages use the H images for portrait and the V images for landscape. The _B
            // image is used when the manual scale exceeds autoZoom, _S when it is below, and the
            // plain image when they are equal or zoom is not Manual. Example: portrait 2-up,
            // Manual, scale 150, autoZoom 71 gives layout_booklet_H_2in1_B.png.
            if (booklet == "ns0000:Bl4in1" || booklet == "ns0000:On")
            {
                imageName = "layout_booklet";
                if (orientation == "Portrait")
                {
                    if (zoom.Equals("ns0000:Manual"))
                    {
                        if (zoomScaleValue > autoZoom)
                        {
                            imageName = imageName + "_H_" + Nup + "in1_B.png";
                        }
                        else if (zoomScaleValue < autoZoom)
                        {
                            imageName = imageName + "_H_" + Nup + "in1_S.png";
                        }
                        else
                        {
                            imageName = imageName + "_H_" + Nup + "in1.png";
                        }
                    }
                    else
                    {
                        imageName = imageName + "_H_" + Nup + "in1.png";
                    }
                }
                else if (orientation == "Landscape")
                {
                    if (zoom.Equals("ns0000:Manual"))
                    {
                        if (zoomScaleValue > autoZoom)
                        {
                            imageName = imageName + "_V_" + Nup + "in1_B.png";
                        }
                        else if (zoomScaleValue < autoZoom)
                        {
                            imageName = imageName + "_V_" + Nup + "in1_S.png";
                        }
                        else
                        {
                            imageName = imageName + "_V_" + Nup + "in1.png";
                        }
                    }
                    else
                    {
                        imageName = imageName + "_V_" + Nup + "in1.png";
                    }
                }
                Point Offset;
                Offset = new Point();
                // The position follows the binding edge; an unmatched binding leaves (0,0).
                if (binding == "psk:BindRight")
                {
                    Offset = offset_booklet_right;
                }
                else if (binding == "psk:BindLeft")
                {
                    Offset = offset_booklet_left;
                }
                else if (binding == "psk:BindTop")
                {
                    Offset = offset_booklet_top;
                }
                return getImage(imageName, Offset, color, twoColor, true);
            }
            else
            {
                // Poster splits _4, _9 and _16 map to 2x2, 3x3 and 4x4, and postermargin On picks
                // the _line variant. Example: portrait ns0000:_9 with margin On gives
                // poster_V_3x3_line.png at (0,0).
                if (poster != "ns0000:_1")
                {
                    string posterSize = "";
                    if (poster == "ns0000:_4")
                    {
                        posterSize = "2x2";
                    }
                    else if (poster == "ns0000:_9")
                    {
                        posterSize = "3x3";
                    }
                    else if (poster == "ns0000:_16")
                    {
                        posterSize = "4x4";
                    }

                    if (orientation == "Portrait")
                    {
                        imageName = "poster_V_" + posterSize;
                    }
                    else if (orientation == "Landscape")
                    {
                        imageName = "poster_H_" + posterSize;
                    }
                    if (postermargin == "ns0000:On")
                    {
                        imageName = imageName + "_line.png";
                    }
                    else
                    {
                        imageName = imageName + ".png";
                    }
                }
                else
                {
                    // Plain layouts use the same _B/_S/plain choice but the V image for portrait
                    // sheets. Example: landscape 4-up, Manual, scale 80, autoZoom 100 gives
                    // layout_H_4in1_S.png, drawn at (16,15).
                    if (orientation == "Portrait")
                    {
                        if (zoom.Equals("ns0000:Manual"))
                        {
                            if (zoomScaleValue > autoZoom)
                            {
                                imageName = "layout_V_" + Nup + "in1_B.png";
                            }
                            else if (zoomScaleValue < autoZoom)
                            {
                                imageName = "layout_V_" + Nup + "in1_S.png";
                            }
                            else
                            {
                                imageName = "layout_V_" + Nup + "in1.png";
                            }
                        }
                        else
                        {
                            imageName = "layout_V_" + Nup + "in1.png";
                        }
                    }
                    else if (orientation == "Landscape")
                    {
                        if (zoom.Equals("ns0000:Manual"))
                        {
                            if (zoomScaleValue > autoZoom)
                            {
                                imageName = "layout_H_" + Nup + "in1_B.png";
                            }
                            else if (zoomScaleValue < autoZoom)
                            {
                                imageName = "layout_H_" + Nup + "in1_S.png";
                            }
                            else
                            {
                                imageName = "layout_H_" + Nup + "in1.png";
                            }
                        }
                        else
                        {
                            imageName = "layout_H_" + Nup + "in1.png";
                        }
                    }
                }
                // Drawn at its IMAGE_DATA offset with the output color mode applied and
                // transparency kept.
                return getImage(imageName, color, twoColor, true);
            }
        }

        private int computeAutoZoom(V4DriverCommonLib.Model.Schema.Feature outputSizeFeature, V4DriverCommonLib.Model.Schema.Feature inputSizeFeature)
        {
            try
            {
                // Printing on the chosen paper size itself, or on the nearest size, means no
                // scaling: 100 percent.
                if (outputSizeFeature.CurrentlySelectedOption.OptionName ==
                    "ns0000:UsePaperSize" || outputSizeFeature.CurrentlySelectedOption.OptionName ==
                    "ns0000:NearestPaperSize")
                {
                    return 100; // 印刷する紙が指定した用紙
                }
                // The output option name is first mapped to an input size name through
                // PS_OutToInSize, so both sizes are looked up by the same functions. The sizes are
                // then converted from microns to inches to pixels.
                decimal OUT_width = (decimal)(ZoomSettingViewModel.getPaperSizeWidth(V4DriverCommonLib.Model.Schema.PrintSettingsCollection.PS_OutToInSize[outputSizeFeature.CurrentlySelectedOption.OptionName]));
                decimal OUT_height = (decimal)(ZoomSettingViewModel.getPaperSizeHeight(V4DriverCommonLib.Model.Schema.PrintSettingsCollection.PS_OutToInSize[outputSizeFeature.CurrentlySelectedOption.OptionName]));
                decimal IN_width = (decimal)(ZoomSettingViewModel.getPaperSizeWidth(inputSizeFeature.CurrentlySelectedOption.OptionName));
                decimal IN_height = (decimal)(ZoomSettingViewModel.getPaperSizeHeight(inputSizeFeature.CurrentlySelectedOption.OptionName));
                decimal out_width = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(OUT_width));
                decimal in_width = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(IN_width));
                decimal out_height = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(OUT_height));
                decimal in_height = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(IN_height));
                // The smaller ratio is the fit scale. Example: converted sizes of 600 by 900 out
                // and 800 by 1000 in give 0.75 and 0.9, so the result is round(75.0) = 75.
                decimal wratio = out_width / in_width;
                decimal hratio = out_height / in_height;
                return (int)Math.Round((wratio > hratio ? hratio : wratio) * 100, 0);
            }
            catch
            {
                // Any failure, such as a null feature or an unknown size name, gives 100.
                return 100;
            }
        }

        /// <summary>
        /// 編集した座標、画像を返す 
        /// </summary>
        /// <param name="imageName"></param>
        /// <returns></returns>
        private ImageDrawing getImage(string imageName)
        {
            // Draws at the IMAGE_DATA offset; a name missing from IMAGE_DATA throws
            // KeyNotFoundException.
            return (getImage(imageName, IMAGE_DATA[imageName].Position));
        }

        private ImageDrawing getImage(string imageName, Point position)
        {
            ImageDrawing imageDrawing = null;

            // The resource address is the base path, then the folder stored with the name in
            // IMAGE_DATA, then the file name, e.g. folder png/New_AfterSep2016/view/paper_v/ with
            // punch_V_left_2.png. BitmapManager supplies the BitmapImage.
            BitmapImage bitmapImage = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);
            // A null bitmap gives a null drawing; most callers in Convert skip null layers.
            if (bitmapImage != null)
            {
                // The rectangle uses the pixel size, so each image pixel maps to one drawing unit
                // whatever the file's DPI.
                imageDrawing = new ImageDrawing
                {
                    Rect = new Rect(position, new Size(bitmapImage.PixelWidth, bitmapImage.PixelHeight)),
                    ImageSource = bitmapImage
                };
            }

            return (imageDrawing);
        }

        private ImageDrawing getImage(string imageName, Point position, string color, string twoColor, bool alpha = false)
        {
            // 濃度変更 -> ドライバの処理は遅くハイコントラストモードを反映させたくないためこの場で全ての先処理を行う
            if (color.Equals("psk:Grayscale", StringComparison.OrdinalIgnoreCase))
            {
                return (getGrayScaleImage(imageName, position, color, alpha));
            }
            // 26色 -> さすがにこの場では無理なのでイメージ用の色を返す
            else if (color.Equals("ns0000:On", StringComparison.OrdinalIgnoreCase))
            {
                return (getTwoColorImage(imageName, position, twoColor, alpha));
            }

            return (getImage(imageName, position));
        }

        private ImageDrawing getImage(string imageName, string color, string twoColor, bool alpha = false)
        {
            // Same dispatch, using the IMAGE_DATA offset.
            return (getImage(imageName, IMAGE_DATA[imageName].Position, color, twoColor, alpha));
        }

        private ImageDrawing getGrayScaleImage(string imageName, Point position, string color, bool alpha = false)
        {
            BitmapImage bitmapImage = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);
            // Converting to Gray32Float gives a grayscale copy with no alpha channel.
            FormatConvertedBitmap bitmap = new FormatConvertedBitmap();

            bitmap.BeginInit();
            bitmap.Source = bitmapImage;
            bitmap.DestinationFormat = PixelFormats.Gray32Float;
            bitmap.EndInit();

            ImageDrawing imageDrawing = new ImageDrawing
            {
                Rect = new Rect(position, new Size(bitmap.PixelWidth, bitmap.PixelHeight)),
                ImageSource = bitmap
            };

            // With alpha, the original image becomes the opacity mask, bringing its transparent
            // areas back onto the gray copy. Without alpha the gray copy is drawn as it is.
            if (alpha)
            {
                ImageBrush brush = new ImageBrush();
                brush.ImageSource = bitmapImage;

                DrawingGroup dg = new DrawingGroup { Children = { imageDrawing }, OpacityMask = brush };
                DrawingImage drawingImage = new DrawingImage(dg);

                // The masked group is wrapped in a DrawingImage so it can be returned as one
                // ImageDrawing at the same position.
                return (new ImageDrawing(drawingImage, new Rect(position, new Size(drawingImage.Width, drawingImage.Height))));
            }

            return (imageDrawing);
        }

        private Color? getTwoColorCorrectionValue(string twoColor)
        {
            Color? retColor;
            // Fixed tints, added to a pixel's gray level, for the seven two-color choices, matched
            // without regard to case. Any other value, Off included, returns null, which callers
            // treat as no conversion.
            if (twoColor.Equals("ns0000:BlackR", StringComparison.OrdinalIgnoreCase))
            {
                retColor = Color.FromArgb(128, 0, 0);
            }
            else if (twoColor.Equals("ns0000:BlackG", StringComparison.OrdinalIgnoreCase))
            {
                retColor = Color.FromArgb(0, 64, 0);
            }
            else if (twoColor.Equals("ns0000:BlackB", StringComparison.OrdinalIgnoreCase))
            {
                retColor = Color.FromArgb(0, 0, 128);
            }
            else if (twoColor.Equals("ns0000:BlackC", StringComparison.OrdinalIgnoreCase))
            {
                retColor = Color.FromArgb(0, 96, 96);
            }
            else if (twoColor.Equals("ns0000:BlackM", StringComparison.OrdinalIgnoreCase))
            {
                retColor = Color.FromArgb(128, 0, 128);
            }
            else if (twoColor.Equals("ns0000:BlackY", StringComparison.OrdinalIgnoreCase))
            {
                retColor = Color.FromArgb(96, 96, 0);
            }
            else if (twoColor.Equals("ns0000:BlackCR", StringComparison.OrdinalIgnoreCase))
            {
                retColor = Color.FromArgb(126, 45, 26);
            }
            else
            {
                retColor = null;
            }
            return retColor;
        }

        private ImageDrawing getTwoColorImage(string imageName, Point position, string twoColor, bool alpha = false)
        {
            // Recolors a bitmap for two-color mode. Original colors come from a System.Drawing
            // copy of the source, gray levels from a Gray32Float copy, and the output overwrites
            // the gray copy. Any unsupported pixel format or bottom-up layout draws the image
            // unconverted instead.
            BitmapImage bitmapImage = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);

            int resultTwoColorR = 0;
            int resultTwoColorG = 0;
            int resultTwoColorB = 0;

            Color? tmp = getTwoColorCorrectionValue(twoColor);
            if (tmp.HasValue)
            {
                resultTwoColorR = tmp.Value.R;
                resultTwoColorG = tmp.Value.G;
                resultTwoColorB = tmp.Value.B;
            }
            else
            {
                // Without a tint there is nothing to convert.
                return getImage(imageName, position);
            }

            Bitmap tmp1 = BitmapImageToBitmap(bitmapImage);
            // Only 3 or 4 bytes per pixel are handled; other formats draw the image unconverted.
            int tmp1BytesCount = System.Drawing.Image.GetPixelFormatSize(tmp1.PixelFormat) / 8;
            if (tmp1BytesCount < 3 || 4 < tmp1BytesCount)
            {
                return getImage(imageName, position);
            }
            System.Drawing.Imaging.BitmapData tmp1Mem = tmp1.LockBits(new Rectangle(0, 0, tmp1.Width, tmp1.Height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite, tmp1.PixelFormat);
            // A negative stride means rows are stored bottom-up. In that case the bits are
            // unlocked and the image is drawn unconverted.
            if (tmp1Mem.Stride < 0)
            {
                // とりあえず、ここの対応なし
                // http://msdn.microsoft.com/ja-jp/library/system.drawing.imaging.bitmapdata.stride.aspx
                tmp1.UnlockBits(tmp1Mem);
                return getImage(imageName, position);
            }
            // The whole locked buffer, stride times height, is copied out so the bits can be
            // unlocked before the pixel loop.
            byte[] tmp1rgb = new byte[tmp1Mem.Stride * tmp1Mem.Height];
            System.Runtime.InteropServices.Marshal.Copy(tmp1Mem.Scan0, tmp1rgb, 0, tmp1rgb.Length);
            tmp1.UnlockBits(tmp1Mem);

            // The gray copy goes through Bgra32 into a 32bpp ARGB bitmap and receives the output
            // pixels.
            FormatConvertedBitmap bitmap2 = new FormatConvertedBitmap();
            bitmap2.BeginInit();
            bitmap2.Source = bitmapImage;
            bitmap2.DestinationFormat = PixelFormats.Gray32Float;
            bitmap2.EndInit();
            Bitmap tmp2 = FormatConvertedBitmapToBitmap(bitmap2);
            int tmp2bytesCount = System.Drawing.Image.GetPixelFormatSize(tmp2.PixelFormat) / 8;
            if (tmp2bytesCount < 3 || 4 < tmp2bytesCount)
            {
                return getImage(imageName, position);
            }

            System.Drawing.Imaging.BitmapData tmp2Mem = tmp2.LockBits(new Rectangle(0, 0, tmp2.Width, tmp2.Height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite, tmp2.PixelFormat);
            if (tmp2Mem.Stride < 0)
            {
                // とりあえず、ここの対応なし
                // http://msdn.microsoft.com/ja-jp/library/system.drawing.imaging.bitmapdata.stride.aspx
                tmp2.UnlockBits(tmp2Mem);
                return getImage(imageName, position);
            }
            // The gray buffer stays locked during the loop and is written back before unlocking.
            byte[] tmp2rgb = new byte[tmp2Mem.Stride * tmp2.Height];
            System.Runtime.InteropServices.Marshal.Copy(tmp2Mem.Scan0, tmp2rgb, 0, tmp2rgb.Length);
            for (int y = 0; y < tmp2Mem.Height; y++)
            {
                for (int x = 0; x < tmp2Mem.Width; x++)
                {
                    // p2 addresses the pixel in tmp2's layout (B, G, R in memory), and the same
                    // offset is read from tmp1rgb. A pixel whose channel differences all stay
                    // below TwoColorThreshold keeps its original color; a saturated pixel becomes
                    // gray plus tint. Example with BlackB (0,0,128): original (40,200,90) on a
                    // gray of 140 gives (140, 140, 255), the blue channel clamped from 268.
                    int p2 = (y * tmp2Mem.Stride) + (x * tmp2bytesCount);
                    int rr = tmp1rgb[p2 + 2];
                    int gg = tmp1rgb[p2 + 1];
                    int bb = tmp1rgb[p2];
                    int tmpR = Math.Abs(rr - bb);
                    int tmpG = Math.Abs(rr - gg);
                    int tmpB = Math.Abs(bb - gg);
                    if (tmpR >= TwoColorThreshold || tmpG >= TwoColorThreshold || tmpB >= TwoColorThreshold)
                    {
                        rr = Math.Max(0, Math.Min(255, resultTwoColorR + tmp2rgb[p2 + 2]));
                        gg = Math.Max(0, Math.Min(255, resultTwoColorG + tmp2rgb[p2 + 1]));
                        bb = Math.Max(0, Math.Min(255, resultTwoColorB + tmp2rgb[p2]));
                    }
                    // The alpha byte at p2 + 3 is left as the gray conversion set it; the opacity
                    // mask below restores transparency.
                    tmp2rgb[p2 + 2] = (byte)rr;
                    tmp2rgb[p2 + 1] = (byte)gg;
                    tmp2rgb[p2] = (byte)bb;
                }
            }
            // The results are copied back before unlocking, then the bitmap goes through PNG into
            // a BitmapImage.
            System.Runtime.InteropServices.Marshal.Copy(tmp2rgb, 0, tmp2Mem.Scan0, tmp2rgb.Length);
            tmp2.UnlockBits(tmp2Mem);
            BitmapImage newBitmap = ImageToBitmapImage(tmp2);
            ImageDrawing imageDrawing = new ImageDrawing
            {
                Rect = new Rect(position, new Size(newBitmap.PixelWidth, newBitmap.PixelHeight)),
                ImageSource = newBitmap
            };

            // As in getGrayScaleImage, the original image serves as the opacity mask.
            if (alpha)
            {
                ImageBrush brush = new ImageBrush();
                brush.ImageSource = bitmapImage;

                DrawingGroup dg = new DrawingGroup { Children = { imageDrawing }, OpacityMask = brush };
                DrawingImage drawingImage = new DrawingImage(dg);

                return (new ImageDrawing(drawingImage, new Rect(position, new Size(drawingImage.Width, drawingImage.Height))));
            }

            return (imageDrawing);
        }

        public Bitmap BitmapImageToBitmap(System.Windows.Media.Imaging.BitmapImage src)
        {
            Bitmap bitmap = null;
            // Round-trips the WPF image through an in-memory PNG.
            var enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(src));

            MemoryStream memStream = null;
            try
            {
                memStream = new MemoryStream();
                enc.Save(memStream);
                using (var tmpBmp = new System.Drawing.Bitmap(memStream))
                {
                    memStream = null;
                    // The stream-backed Bitmap is copied into a new Bitmap, so the returned image
                    // does not depend on the temporary that the using block disposes.
                    bitmap = new System.Drawing.Bitmap(tmpBmp);
                }
            }
            finally
            {
                if (memStream != null)
                {
                    memStream.Dispose();
                }
            }

            return bitmap;
        }
        public BitmapImage ImageToBitmapImage(System.Drawing.Image src)
        {
            // OnLoad caching reads the whole stream during EndInit, so the stream can be closed
            // when the using block ends. The PNG keeps the alpha channel.
            BitmapImage dest = new BitmapImage();
            using (MemoryStream mem = new MemoryStream())
            {
                src.Save(mem, ImageFormat.Png); //元の画像をストリームに保存
                mem.Position = 0;
                dest.BeginInit();
                dest.StreamSource = mem; //指定されたストリームのみ読み込む
                dest.CacheOption = BitmapCacheOption.OnLoad; //コンストラクタ時に読み込むように
                dest.EndInit();
            }
            return dest;
        }

        /// <summary>
        /// FormatConvertedBitmap を Bgra32 に変換したうえで System.Drawing.Bitmap にする
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public Bitmap FormatConvertedBitmapToBitmap(System.Windows.Media.Imaging.FormatConvertedBitmap src)
        {
            BitmapSource bitmapSource = src;

            // A source not already in Bgra32 is converted and frozen first.
            if (bitmapSource.Format != PixelFormats.Bgra32)
            {
                bitmapSource = new FormatConvertedBitmap(bitmapSource, PixelFormats.Bgra32, null, 0);
                bitmapSource.Freeze();
            }

            int width = bitmapSource.PixelWidth;
            int height = bitmapSource.PixelHeight;
            // Holds the row stride in bytes, width times 4 for Bgra32, e.g. 276 for a
            // 69-pixel-wide image.
            int bytesPerPixel = width * bitmapSource.Format.BitsPerPixel / 8;
            // 4はRGBAで、この場合Bgra32なので決め打ち
            byte[] dstBytes = new byte[width * height * 4];
            bitmapSource.CopyPixels(dstBytes, bytesPerPixel, 0);

            // Format32bppArgb uses the same B, G, R, A byte order and a stride of exactly width
            // times 4, so the packed buffer can be copied in one block.
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData bitmapData = null;
            try
            {
                bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Runtime.InteropServices.Marshal.Copy(dstBytes, 0, bitmapData.Scan0, dstBytes.Length);
            }
            catch
            {
                // On failure the bitmap is disposed and the exception rethrown; the finally block
                // then skips unlocking because bitmap is null.
                bitmap.Dispose();
                bitmap = null;
                throw;
            }
            finally
            {
                if (bitmap != null && bitmapData != null)
                {
                    bitmap.UnlockBits(bitmapData);
                }
            }

            return bitmap;
        }

        private DrawingGroup getDrawingGroupWithOpacityMask(string orientation, string binding, DrawingGroup currentDrawingGroup)
        {
            // Picks the alpha mask for the binding edge with the same mapping as the back-sheet
            // image. Example: portrait with left binding gives mask_V_right.png.
            string imageName = "mask_";
            if (orientation == "Landscape")
            {
                imageName = imageName + "H_";
            }
            else if (orientation == "Portrait")
            {
                imageName = imageName + "V_";
            }
            if (binding == "psk:BindLeft")
            {
                imageName = imageName + "right";
            }
            else if (binding == "psk:BindTop")
            {
                imageName = imageName + "bottom";
            }
            else if (binding == "psk:BindRight")
            {
                imageName = imageName + "left";
            }

            imageName = imageName + ".png";

            BitmapImage bitmapImage = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);

            ImageBrush brush = new ImageBrush();
            brush.ImageSource = bitmapImage;

            // The mask is set on the incoming group, which is modified in place, and that group is
            // wrapped in a new one. Children added to the wrapper later, such as the back sheet,
            // are drawn without the mask.
            currentDrawingGroup.OpacityMask = brush;
            return new DrawingGroup { Children = { currentDrawingGroup } };
        }



    } //変換クラス
} //名前空間
