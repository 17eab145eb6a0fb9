/*
 * A WPF user control that shows four dice and the roll and stop buttons for a snakes-and-ladders
 * game. The host supplies two callbacks through Init and a window through SetWindow; the roll
 * button runs the first callback, and the other button resets the dice and runs the second.
 * Set4Dice gives each die with a positive value one of six preloaded face bitmaps and starts a
 * blink animation on it. Any other value shows a drawn placeholder instead. SetButtons maps a
 * GameState to the buttons' label and visibility and to the dice's visibility.
 */
using NLog;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using Brushes = System.Windows.Media.Brushes;
using Point = System.Windows.Point;
using Utility;

namespace SnakeLadders
{
    /// <summary>
    /// Interaction logic for DieRollerUc.xaml
    /// </summary>
    public partial class DieRollerUc : System.Windows.Controls.UserControl
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The roll button invokes this without a null check, so Init must run before the first
        /// roll click.
        /// </summary>
        private Action mSetCmd;
        private Action mResetCmd;

        /// <summary>
        /// The six face bitmaps are loaded once by the constructor, and GetDieImg picks among them.
        /// </summary>
        BitmapImage mDieImg1;
        BitmapImage mDieImg2;
        BitmapImage mDieImg3;
        BitmapImage mDieImg4;
        BitmapImage mDieImg5;
        BitmapImage mDieImg6;

        /// <summary>
        /// Only this image's Source is used, as the placeholder for die 1.
        /// </summary>
        private System.Windows.Controls.Image mWpfImage;
        private DrawingImage mWpfDrawingImage;

        /// <summary>
        /// This window is passed to every Animations.BlinkImage call, so SetWindow should run
        /// before dice are rolled.
        /// </summary>
        private System.Windows.Window mWindow;

        public DieRollerUc()
        {
            InitializeComponent();
            InitImages();
        }

        public void SetWindow(System.Windows.Window aWindow)
        {
            mWindow = aWindow;
        }
        /// <summary>
        /// In NotStarted the label becomes "Start Game" but the button stays hidden. JustRolled
        /// hides both buttons but keeps the dice visible, so the rolled faces stay on screen.
        /// </summary>
        public void SetButtons(GameState aState)
        {
            switch (aState) {
                case GameState.NotStarted:
                    RollButton.Content = "Start Game";
                    RollButton.Visibility = Visibility.Hidden;
                    StopButton.Visibility = Visibility.Hidden;
                    SetDiceVisibility(Visibility.Hidden);
                    break;
                case GameState.Started:
                    RollButton.Content = "Roll Dice";
                    RollButton.Visibility = Visibility.Visible;
                    StopButton.Visibility = Visibility.Visible;
                    SetDiceVisibility(Visibility.Visible);
                    break;
                case GameState.JustRolled:
                    RollButton.Content = "Error";
                    SetButtonVisibility(Visibility.Hidden);
                    SetDiceVisibility(Visibility.Visible);
                    break;
                default:
                    RollButton.Content = "Error";
                    RollButton.Visibility = Visibility.Hidden;
                    StopButton.Visibility = Visibility.Hidden;
                    SetDiceVisibility(Visibility.Hidden);
                    break;
            }
        }
        private void SetDiceVisibility(Visibility aVis)
        {
            image1.Visibility = aVis;
            image2.Visibility = aVis;
            image3.Visibility = aVis;
            image4.Visibility = aVis;
        }

        private void InitImages()
        {
            // These are relative URIs, so each path is resolved against the application's base
            // location.
            mDieImg1 = BitmapImageFromSource("/Images/ds1.png");
            mDieImg2 = BitmapImageFromSource("/Images/ds2.png");
            mDieImg3 = BitmapImageFromSource("/Images/ds3.png");
            mDieImg4 = BitmapImageFromSource("/Images/ds4.png");
            mDieImg5 = BitmapImageFromSource("/Images/ds5.png");
            mDieImg6 = BitmapImageFromSource("/Images/ds6.png");

            mWpfImage = CreateWpfImage();
            mWpfDrawingImage = CreateWpfDrawingImage();
        }

        internal void Init(Action setAction, Action resetAction)
        {
            mSetCmd = setAction;
            mResetCmd = resetAction;
        }

        /// <summary>
        /// This forwards the roll click to the set callback supplied through Init.
        /// </summary>
        private void btnAddUser_Click(object sender, RoutedEventArgs e)
        {
            mSetCmd();
        }

        private void btnChangeUser_Click(object sender, RoutedEventArgs e)
        {
            // This puts all four dice back to placeholders and then runs the reset callback.
            ResetDiceAndSelection();
        }

        public void ResetDiceAndSelection()
        {
            Set4Dice();
            // The null-conditional call lets a reset run even before Init has supplied callbacks.
            mResetCmd?.Invoke();
        }

        // Create an image to show on the die
        public System.Windows.Controls.Image CreateWpfImage()
        {
            // Create the source.
            var dGroup = new GeometryDrawing()
            {
                Geometry = new EllipseGeometry(new Point(50, 50), 50, 50),
                Pen = new Pen(Brushes.Red, 10),
                Brush = Brushes.Blue
            };
            // The ellipse is centred at (50,50) with radius 50, so it fills a 100×100 box, with a
            // blue fill and a 10-unit red outline.
            var dImg = new DrawingImage(dGroup);

            // Create the image element.
            return new System.Windows.Controls.Image()
            {
                Source = dImg,
            };
        }

        // Create an image to show on the die
        public DrawingImage CreateWpfDrawingImage()
        {
            // Create the source.
            var dGroup = new GeometryDrawing()
            {
                Geometry = new EllipseGeometry(new Point(50, 50), 50, 50),
                Pen = new Pen(Brushes.Red, 10),
                Brush = Brushes.Blue
            };
            // This builds the same drawing as CreateWpfImage but returns the DrawingImage itself
            // rather than wrapping it in an Image element.
            var dImg = new DrawingImage(dGroup);

            return dImg;
        }

        // Create an image to show on the die
        private System.Windows.Controls.Image ImageFromBitmap(BitmapImage aBi)
        {
            // Stretch.None shows the bitmap at its native size.
            return new System.Windows.Controls.Image()
            {
                Source = aBi,
                Stretch = Stretch.None,
            };
        }

        private System.Windows.Controls.Image ImageFromSource(String aRelPath)
        {
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new Uri(aRelPath, UriKind.Relative);
            src.EndInit();

            // Fill stretches the bitmap to the element's size without keeping its aspect ratio.
            image.Stretch = Stretch.Fill;
            image.Source = src;
            return image;
        }

        private BitmapImage BitmapImageFromSource(String aRelPath)
        {
            var src = new BitmapImage();
            // UriSource must be set between BeginInit and EndInit, and the bitmap is initialised
            // when EndInit runs.
            src.BeginInit();
            src.UriSource = new Uri(aRelPath, UriKind.Relative);
            src.EndInit();

            return src;
        }

        public void SetButtonVisibility(Visibility aVis)
        {
            RollButton.Visibility = aVis;
            StopButton.Visibility = aVis;
        }
        /**
         * Set 4 Dice images.
         *
         * If a -1 no blinking taking place, so use the solid dice
         *
         **/
        internal void Set4Dice()
        {
            // Passing -1 for every die with no callback shows four placeholders and starts no
            // animation.
            Set4Dice(-1, -1, -1, -1, null);
        }
        public void Set4Dice(int v1, int v2, int v3, int v4, Action<object> aEndDie1)
        {
            // This tuple and aEndDie1 go only to die 1's animation. The other dice blink with null
            // arguments, so die 1 alone carries the roll values and the completion callback.
            var dice = new Tuple<int, int, int, int>(v1, v2, v3, v4);

            // Values of zero or less select the placeholder. For example, Set4Dice(3, 0, 6, -1,
            // cb) shows a blinking face 3 with cb attached, a placeholder, a blinking face 6, and
            // another placeholder.
            if (v1 > 0) {
                image1.Source = GetDieImg(v1);
                Animations.BlinkImage(mWindow, image1, "image1", 5, dice, aEndDie1);
            } else {
                // Die 1 takes its placeholder from mWpfImage while the other dice use
                // mWpfDrawingImage, but both hold the same ellipse drawing.
                image1.Source = mWpfImage.Source;
            }
            if (v2 > 0) {
                image2.Source = GetDieImg(v2);
                Animations.BlinkImage(mWindow, image2, "image2", 5, null, null);
            } else {
                image2.Source = mWpfDrawingImage;
            }
            if (v3 > 0) {
                image3.Source = GetDieImg(v3);
                Animations.BlinkImage(mWindow, image3, "image3", 5, null, null);
            } else {
                image3.Source = mWpfDrawingImage;
            }
            if (v4 > 0) {
                image4.Source = GetDieImg(v4);
                Animations.BlinkImage(mWindow, image4, "image4", 5, null, null);
            } else {
                image4.Source = mWpfDrawingImage;
            }
        }

        /// <summary>
        /// This method and BlinkDieFinal only write a log entry.
        /// </summary>
        public void BlinkDieCompleted()
        {
            logger.Info("DieRoller.BlinkDieCompleted: 1:");
        }
        public void BlinkDieFinal()
        {
            logger.Info("DieRoller.BlinkDieFinal: 1:");
        }
        /// <summary>
        /// Values 1 to 6 map to their own faces, and any other value falls back to the six face.
        /// Set4Dice passes only positive values here, so a value of 9 would show a six.
        /// </summary>
        private BitmapImage GetDieImg(int aValue)
        {
            switch (aValue) {
                case 1:
                    return mDieImg1;
                case 2:
                    return mDieImg2;
                case 3:
                    return mDieImg3;
                case 4:
                    return mDieImg4;
                case 5:
                    return mDieImg5;
                case 6:
                    return mDieImg6;
                default:
                    return mDieImg6;
            }
        }
    }
}
