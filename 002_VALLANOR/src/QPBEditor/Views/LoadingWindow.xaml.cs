/*
 * A window that refuses to close until IsReadyToClose is set, and that centers itself on a point
 * given as two strings. Setting PETopMid or PELeftMid, and the Loaded handler, each call
 * adjustWindowCenter. That method moves the window only while the application's main window is not
 * yet loaded and both strings are non-empty. A string that does not parse as a double falls back
 * to centering on the primary screen along that axis.
 */
using QPBEditor.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views
{
    /// <summary>
    /// LoadingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class LoadingWindow : ViewModelCancellableWindowQPB
    {
        private string _PETopMid;
        private string _PELeftMid;
        public LoadingWindow() {
            InitializeComponent();
            // The handler blocks closing until the flag below is set, so the window cannot be
            // dismissed by the user mid-load.
            Closing += LoadingWindow_Closing;

            IsReadyToClose = false;
        }


        public bool IsReadyToClose { get; set; }

        /// <summary>
        /// Cancels every close request while IsReadyToClose is false, so whoever owns the window
        /// must set it to true before calling Close, or the window stays open.
        /// </summary>
        void LoadingWindow_Closing(object sender, CancelEventArgs e) {
            if (IsReadyToClose) {
                e.Cancel = false;
            }
            else {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The getter is private, so callers can only push a value in; each assignment re-runs the
        /// centering with the current pair.
        /// </summary>
        public string PETopMid {
            private get { 
                return this._PETopMid;
            }
            set {
                this._PETopMid = value;
                this.adjustWindowCenter();
            }
        }

        public string PELeftMid {
            private get { 
                return this._PELeftMid; 
            }
            set {
                this._PELeftMid = value;
                this.adjustWindowCenter();
            }
        }

        private void adjustWindowCenter()
        {
            if(Application.Current.MainWindow.IsLoaded)
            {
                // ローディング中はこのアプリケーションをアクティブにしているので、MainWindowが立ち上がっている場合、
                // このウインドウの中央値の計算には、画面解像度の半分を使用する事がでいる
                return; 
            }
            else
            {
                // If either string is null or empty nothing moves, so setting the first value is a
                // no-op until the second arrives.
                if (!string.IsNullOrEmpty(this.PETopMid) && !string.IsNullOrEmpty(this.PELeftMid))
                {
                    double topPositionApp;
                    if (double.TryParse(this.PETopMid, out topPositionApp))
                    {
                        // Subtracting half the height puts the window's middle on the point; for
                        // example PETopMid "500" with Height 200 gives Top 400.
                        topPositionApp = topPositionApp - (this.Height / 2);
                    }
                    else
                    {
                        topPositionApp = SystemParameters.PrimaryScreenHeight / 2 - this.Height / 2;
                    }

                    double leftPositionApp;
                    if (double.TryParse(this.PELeftMid, out leftPositionApp))
                    {
                        leftPositionApp = leftPositionApp - (this.Width / 2);
                    }
                    else
                    {
                        leftPositionApp = SystemParameters.PrimaryScreenWidth / 2 - this.Width / 2;
                    }

                    this.Top = topPositionApp;
                    this.Left = leftPositionApp;
                }

            }
        }

        /// <summary>
        /// Re-runs the centering at load time, covering values that were assigned before the window
        /// had loaded.
        /// </summary>
        private void ViewModelCancellableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.adjustWindowCenter();
        }
    }
}
